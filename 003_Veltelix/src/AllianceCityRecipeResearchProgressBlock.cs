/*
 * Shows a recipe under research as a progress block. It sets the armor's name and icon when
 * created and refreshes the remaining time and progress on each UpdateProgressTime. The arrow
 * opens the recipe panel, cancel and boost do nothing here, and pressing toggles the click effect.
 */
using Data;
using UnityEngine;

public class AllianceCityRecipeResearchProgressBlock : ProgressBlock
{
	private readonly AllianceCityRecipeResearchData _data;
	private readonly EZData.Property<string> _privateArmorNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<Vector3> _privateTimePositionProperty = new EZData.Property<Vector3>();
	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

	public AllianceCityRecipeResearchProgressBlock(AllianceCityRecipeResearchData data)
		: base("BuildingsPanel/AllianceCity/Forge/AllianceCityRecipeResearchProgressBlock")
	{
		_data = data;
	}

	public EZData.Property<string> ArmorNameProperty
	{
		get { return _privateArmorNameProperty; }
	}
	public string ArmorName
	{
		get { return ArmorNameProperty.GetValue(); }
		set { ArmorNameProperty.SetValue(value); }
	}

	public EZData.Property<Vector3> TimePositionProperty
	{
		get { return _privateTimePositionProperty; }
	}
	public Vector3 TimePosition
	{
		get { return TimePositionProperty.GetValue(); }
		set { TimePositionProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> ImageProperty
	{
		get { return _privateImageProperty; }
	}
	public Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}

	protected override void UpdateProgressTime()
	{
		base.UpdateProgressTime();
		// Remaining seconds are turned into display text by Helper.SecondsToString on every
		// progress tick.
		TimeLeft = Helper.SecondsToString(_data.RemainingTime);
		// The elapsed share of TotalTime, which reaches 1 when RemainingTime is 0.
		ScrollValue = (_data.TotalTime - _data.RemainingTime) / _data.TotalTime;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Name and icon come from the research data's recipe armor and are set once, when the
		// controls are created.
		ArmorName = _data.Recipe.Armor.Name;
		SetImage(ImageProperty, _data.Recipe.Armor.IconURL);
	}

	/// <summary>
	/// Empty override, so the base cancel action does not run from this block.
	/// </summary>
	public override void CancelClick()
	{
	}

	public void ArrowClick()
	{
		PanelManager.OpenRecipePanel(_data.RecipeId); // View recipe panel
	}

	/// <summary>
	/// Empty override, so boosting from this block does nothing, while FreeBoostClick below still
	/// uses the base behavior.
	/// </summary>
	public override void BoostClick()
	{
		
	}

	public override void FreeBoostClick()
	{
		base.FreeBoostClick();
	}

	public EZData.Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}
	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	public void OnPressStart()
	{
		// Set while the block is held down and cleared again by OnPressEnd.
		ClickEffectEnable = true;
	}

	public void OnPressEnd()
	{
		ClickEffectEnable = false;
	}
}
