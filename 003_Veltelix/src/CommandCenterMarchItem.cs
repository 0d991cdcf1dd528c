using Data;
using EZData;
using UnityEngine;

/// <summary>
/// A march in the command center's marches tab; pressing it opens the march's details.
/// </summary>
public class CommandCenterMarchItem : MarchInfoBase
{
	private readonly Property<Vector3> _privateProgressPositionProperty = new Property<Vector3>();

	public ParameterHandler<MarchBaseData> Clicked;

	public CommandCenterMarchItem(MarchBaseData march) : base(march, "BuildingsPanel/CommandCenter/Marches/MarchItem")
	{
	}

	public Property<Vector3> ProgressPositionProperty { get { return _privateProgressPositionProperty; } }
	public Vector3 ProgressPosition { get { return ProgressPositionProperty.GetValue(); } set { ProgressPositionProperty.SetValue(value); } }

	protected override void UpdateData()
	{
		base.UpdateData();
		UpdateProgressPosition();
	}

	/// <summary>
	/// Where the progress bar stands; subclasses place it for their layout.
	/// </summary>
	protected virtual void UpdateProgressPosition()
	{
	}

	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		if (Clicked != null)
		{
			Clicked(MarchBase);
		}
	}
}
