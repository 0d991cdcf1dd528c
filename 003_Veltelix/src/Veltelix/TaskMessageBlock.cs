/*
 * Sets the info title to the localized refresh hint in one color tag, with the item's localized
 * name in a second tag. The name is looked up by _dictionaryItem.Id, and the hint is joined into
 * the format string, so any brace in it is parsed as a placeholder.
 */
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
	public class TaskMessageBlock : global::TaskMessageBlock
	{
        public TaskMessageBlock(TaskClass taskClass, string text, string prefabName, bool simple, string buttonText, bool isVip = false) : base(taskClass, text, prefabName, simple, buttonText, isVip)
		{
		}

		protected override void FillInfo()
		{
            InfoBlockTitle = string.Format("[dca563]" + Language.Tasks_Dialog.YouCanRefreshListOfAvailableTasksUsingItemN + " {0}[-]", "[fff5bb]" + Language.Items.Name[_dictionaryItem.Id] + "[-]");
		}
	}
}
