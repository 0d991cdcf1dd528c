using Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// The head of a tab of tasks: a message (no tasks, a clan or VIP status is needed, or the tasks
/// are done) and the item that refreshes the list, with its button.
/// </summary>
public class TaskMessageBlock : DynamicControl
{
	protected readonly TaskClass _taskClass;
	protected readonly DictionaryInfo.Item _dictionaryItem;
	private readonly bool _isVip;
	private readonly Property<string> _privateTextProperty = new Property<string>();
	private readonly Property<string> _privateInfoBlockTitleProperty = new Property<string>();
	private readonly Property<string> _privateButtonTextProperty = new Property<string>();
	private readonly Property<bool> _privateSimpleProperty = new Property<bool>();

	public TaskMessageBlock(TaskClass taskClass, string text, string prefabName, bool simple, string buttonText, bool isVip = false) : base(prefabName)
	{
		_taskClass = taskClass;
		_isVip = isVip;
		Text = text;
		Simple = simple;
		ButtonText = buttonText;
		_dictionaryItem = DataHelper.GetItemInfo(GetRefreshItemType(taskClass));
	}

	public Property<string> TextProperty { get { return _privateTextProperty; } }
	public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

	public Property<string> InfoBlockTitleProperty { get { return _privateInfoBlockTitleProperty; } }
	public string InfoBlockTitle { get { return InfoBlockTitleProperty.GetValue(); } set { InfoBlockTitleProperty.SetValue(value); } }

	public Property<string> ButtonTextProperty { get { return _privateButtonTextProperty; } }
	public string ButtonText { get { return ButtonTextProperty.GetValue(); } set { ButtonTextProperty.SetValue(value); } }

	/// <summary>
	/// A plain message, without the refresh item.
	/// </summary>
	public Property<bool> SimpleProperty { get { return _privateSimpleProperty; } }
	public bool Simple { get { return SimpleProperty.GetValue(); } set { SimpleProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		if (!Simple && _dictionaryItem != null)
		{
			FillInfo();
		}
	}

	protected virtual void FillInfo()
	{
		InfoBlockTitle = Language.Tasks_Dialog.YouCanRefreshListOfAvailableTasksUsingItemN + " " + _dictionaryItem.Name;
	}

	/// <summary>
	/// The VIP tab's button buys VIP status; the others open the shop at the refresh item.
	/// </summary>
	public void ButtonClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (_isVip)
		{
			PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<VipAccountPanel>());
			return;
		}
		if (_dictionaryItem != null)
		{
			PanelManager.OpenRequirementItemShop(_dictionaryItem, 1);
		}
	}

	private static ItemType GetRefreshItemType(TaskClass taskClass)
	{
		switch (taskClass)
		{
			case TaskClass.Alliance:
				return ItemType.RefreshAllianceTask;
			case TaskClass.Vip:
				return ItemType.RefreshVipTask;
			default:
				return ItemType.RefreshRegularTask;
		}
	}
}
