using Braredex.Vikings.Server.API.Dictionary;
using DictionaryInfo;

/// <summary>
/// A quest (QuestKey of the panel data): its description, and once it is done the button that
/// takes its reward.
/// </summary>
public class QuestPanel : CaptionPanel
{
	private QuestBase _quest;

	public QuestPanel() : base("QuestPanel")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;
		CoreBase.Game.Dictionary.Quests.TryGetValue(Data.QuestKey, out _quest);
		Caption = _quest != null ? _quest.Name : string.Empty;
		var helper = IoCSetup.Resolve<IQuestPanelHelper>();
		BackgroundControl bg = AddChild(new BackgroundControl());
		helper.AddTopBorder(bg);
		helper.AddDescription(bg);
		helper.AddSpacing(bg);
		helper.AddBottomBorder(bg);
		CoreBase.Game.QuestManager.Changed += QuestManagerOnChanged;
	}

	public override void Clean()
	{
		CoreBase.Game.QuestManager.Changed -= QuestManagerOnChanged;
		base.Clean();
	}

	/// <summary>
	/// The quest is done and its reward not yet taken.
	/// </summary>
	public bool CanTakeAward
	{
		get { return _quest != null && CoreBase.Game.User.Quests.GetQuestStatus(_quest.Id) == QuestStatus.Completed; }
	}

	public void TakeAwardClick()
	{
		if (!CanTakeAward)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		CoreBase.Server.Quest.ClientClose(_quest.Id);
	}

	private void QuestManagerOnChanged(Data.QuestEventData data, QuestChangedType type)
	{
		// A rewarded quest closes its panel.
		if (_quest != null && type == QuestChangedType.ClosedAdded && data.QuestIds.Contains(_quest.Id))
		{
			PanelManager.Back();
		}
	}
}
