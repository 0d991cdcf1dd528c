using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using DictionaryInfo;

/// <summary>
/// The quests: the recommended one, those with a reward to take, the active ones of each
/// category, then the done ones. Rebuilt when quests are done or rewarded.
/// </summary>
public class QuestListPanel : CaptionPanel
{
	protected Scroll _scroll;
	protected IQuestListPanelHelper _helper;

	/// <summary>
	/// The items of the done quests in the list.
	/// </summary>
	protected readonly List<QuestListItem> _completedItems = new List<QuestListItem>();

	protected override void CreateControls()
	{
		DontCleanPanel = true;
		base.CreateControls();
		Caption = Language.Quests_Dialog.Recommended;
		IsFlexibleWidth = IsFlexibleHeight = true;
		_helper = IoCSetup.Resolve<IQuestListPanelHelper>();
		BackgroundControl bg = AddChild(new BackgroundControl());
		_helper.AddTopBorder(bg);
		_scroll = bg.AddChild(new Scroll());
		_helper.AddBottomBorder(bg);
		FillQuests();
		CoreBase.Game.QuestManager.Changed += QuestManagerOnChanged;
	}

	public override void Clean()
	{
		CoreBase.Game.QuestManager.Changed -= QuestManagerOnChanged;
		_completedItems.Clear();
		base.Clean();
	}

	private void FillQuests()
	{
		_scroll.CleanChilds();
		_completedItems.Clear();
		var quests = CoreBase.Game.User.Quests;
		_helper.AddRecommendedQuest(_scroll);
		if (quests.Recommended != null)
		{
			_scroll.AddChild(IoCSetup.Resolve<QuestListItem>(quests.Recommended, false, false, string.Empty));
			_helper.AddRecommendedSeparator(_scroll);
		}
		foreach (QuestCategory category in System.Enum.GetValues(typeof(QuestCategory)))
		{
			var categoryQuests = quests[category];
			if (category == QuestCategory.Undefined || categoryQuests.Count == 0)
			{
				continue;
			}
			string icon = _helper.categoryIconNames[category];
			_scroll.AddChild(new QuestListCategory(category.ToString(), icon));
			foreach (QuestBase quest in categoryQuests)
			{
				bool completed = quests.GetQuestStatus(quest.Id) == QuestStatus.Completed;
				_scroll.AddChild(IoCSetup.Resolve<QuestListItem>(quest, completed, false, icon));
				AddLastSpacing(true);
			}
		}
		AddCompletedQuests(new List<QuestBase>(quests.Completed));
		Update();
	}

	/// <summary>
	/// The done quests under a "done" heading.
	/// </summary>
	protected virtual void AddCompletedQuests(List<QuestBase> completedQuests)
	{
		if (completedQuests.Count == 0)
		{
			return;
		}
		_scroll.AddChild(new QuestListCategory(Language.Quests_Dialog.Done, _helper.completedIconName, true));
		_scroll.AddChild(new VBorderSpacingControl(_helper.spaceBetweenItems));
		foreach (QuestBase quest in completedQuests)
		{
			var item = IoCSetup.Resolve<QuestListItem>(quest, true, true, _helper.completedIconName);
			AddcompletedQuestToList(item);
			_scroll.AddChild(item);
			AddLastSpacing(false);
		}
	}

	protected void AddcompletedQuestToList(QuestListItem item)
	{
		_completedItems.Add(item);
	}

	/// <summary>
	/// The space after an item; none after a done quest of the last group.
	/// </summary>
	protected void AddLastSpacing(bool isActive)
	{
		_scroll.AddChild(new VBorderSpacingControl(isActive ? _helper.spaceBetweenItems : _helper.spaceBetweenItems / 2));
	}

	protected virtual void QuestManagerOnChanged(QuestEventData data, QuestChangedType type)
	{
		Helper.StopWait("QuestListPanel.QuestManagerOnChanged");
		Helper.Wait1Frame(FillQuests, "QuestListPanel.QuestManagerOnChanged");
	}
}
