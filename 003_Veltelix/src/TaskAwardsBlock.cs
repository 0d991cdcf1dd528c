/*
 * Lists the presents of one task as child blocks, one for each present, created in CreateControls
 * after the base controls.
 */
using System.Collections.Generic;
using Data;
using EZData;

/// <summary>
/// The presents of a task under a "reward" heading; subclasses choose the block of a present.
/// </summary>
public class TaskAwardsBlock : DynamicControl
{
	private readonly string _taskId;
	private readonly List<PresentData> _presents;
	private readonly Property<string> _privateTitleProperty = new Property<string>();

	public TaskAwardsBlock(string taskId, List<PresentData> presents) : base("Tasks/TaskAwardsBlock")
	{
		_taskId = taskId;
		_presents = presents;
		// The heading is set at construction and is the same text TaskListItem uses for the
		// take-reward button.
		Title = Language.Tasks_Dialog.Reward;
	}

	public string TaskId
	{
		get { return _taskId; }
	}

	public Property<string> TitleProperty { get { return _privateTitleProperty; } }
	public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		// A null list leaves only the heading; an empty list gives the same result.
		if (_presents == null)
		{
			return;
		}
		foreach (var present in _presents)
		{
			AddAwardBonusBlock(present);
		}
	}

	/// <summary>
	/// The only place a present's block is made, so a subclass overriding it changes every present
	/// row.
	/// </summary>
	protected virtual void AddAwardBonusBlock(PresentData data)
	{
		AddChild(new TaskAwardBonusBlock(data));
	}
}
