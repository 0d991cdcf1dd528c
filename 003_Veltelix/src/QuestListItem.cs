/*
 * Holds one quest with the name, icon and two state flags that the item's prefab binds to. Whoever
 * builds the list passes in the flags instead of them being read from the quest, so they stay as
 * given until a new item is made. Click plays the base click sound and opens the quest's panel.
 */
using DictionaryInfo;
using EZData;

/// <summary>
/// A quest in the quest list; pressing it opens the quest.
/// </summary>
public class QuestListItem : DynamicControl
{
	/// <summary>
	/// Kept so that Click can open this quest.
	/// </summary>
	private readonly QuestBase _quest;
	private readonly Property<string> _privateNameProperty = new Property<string>();
	private readonly Property<string> _privateIconProperty = new Property<string>();
	private readonly Property<bool> _privateIsCompletedProperty = new Property<bool>();
	private readonly Property<bool> _privateIsClosedProperty = new Property<bool>();

	public QuestListItem(QuestBase quest, bool isCompleted, bool isClosed, string iconName) : base("Quest/QuestListItem")
	{
		_quest = quest;
		// The name is copied once here, so a later change to quest.Name does not show on this
		// item.
		Name = quest.Name;
		Icon = iconName;
		IsCompleted = isCompleted;
		IsClosed = isClosed;
	}

	public QuestBase Quest
	{
		get { return _quest; }
	}

	public Property<string> NameProperty { get { return _privateNameProperty; } }
	public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

	public Property<string> IconProperty { get { return _privateIconProperty; } }
	public string Icon { get { return IconProperty.GetValue(); } set { IconProperty.SetValue(value); } }

	/// <summary>
	/// Done, with the reward still to take.
	/// </summary>
	public Property<bool> IsCompletedProperty { get { return _privateIsCompletedProperty; } }
	public bool IsCompleted { get { return IsCompletedProperty.GetValue(); } set { IsCompletedProperty.SetValue(value); } }

	/// <summary>
	/// Done and rewarded.
	/// </summary>
	public Property<bool> IsClosedProperty { get { return _privateIsClosedProperty; } }
	public bool IsClosed { get { return IsClosedProperty.GetValue(); } set { IsClosedProperty.SetValue(value); } }

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.OpenQuest(_quest);
	}
}
