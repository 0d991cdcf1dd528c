using EZData;
using UnityEngine;

/// <summary>
/// The two buttons of a location's dialog with a third in the middle (and its disabled look), and
/// the title button where the location's player can be given a title.
/// </summary>
public class ThreeButtonBlock : TwoButtonBlock
{
	private readonly Property<bool> _privateCenterButtonVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateCenterDisabledButtonVisibleProperty = new Property<bool>();
	private readonly Property<string> _privateCenterTextProperty = new Property<string>();
	private readonly Property<bool> _privateDignityVisibleProperty = new Property<bool>();
	private readonly Property<bool> _privateDignityButtonEnabledProperty = new Property<bool>();
	private readonly Property<Vector3> _privateCenterBtnPositionProperty = new Property<Vector3>();

	public ThreeButtonBlock(string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "World/ThreeButtonBlock" : prefabName)
	{
		CenterButtonVisible = true;
	}

	public Property<bool> CenterButtonVisibleProperty { get { return _privateCenterButtonVisibleProperty; } }
	public bool CenterButtonVisible { get { return CenterButtonVisibleProperty.GetValue(); } set { CenterButtonVisibleProperty.SetValue(value); } }

	public Property<bool> CenterDisabledButtonVisibleProperty { get { return _privateCenterDisabledButtonVisibleProperty; } }
	public bool CenterDisabledButtonVisible { get { return CenterDisabledButtonVisibleProperty.GetValue(); } set { CenterDisabledButtonVisibleProperty.SetValue(value); } }

	public Property<string> CenterTextProperty { get { return _privateCenterTextProperty; } }
	public string CenterText { get { return CenterTextProperty.GetValue(); } set { CenterTextProperty.SetValue(value); } }

	public Property<bool> DignityVisibleProperty { get { return _privateDignityVisibleProperty; } }
	public bool DignityVisible { get { return DignityVisibleProperty.GetValue(); } set { DignityVisibleProperty.SetValue(value); } }

	public Property<bool> DignityButtonEnabledProperty { get { return _privateDignityButtonEnabledProperty; } }
	public bool DignityButtonEnabled { get { return DignityButtonEnabledProperty.GetValue(); } set { DignityButtonEnabledProperty.SetValue(value); } }

	public Property<Vector3> CenterBtnPositionProperty { get { return _privateCenterBtnPositionProperty; } }
	public Vector3 CenterBtnPosition { get { return CenterBtnPositionProperty.GetValue(); } set { CenterBtnPositionProperty.SetValue(value); } }

	/// <summary>
	/// Whether the location's player can be given a title from here.
	/// </summary>
	protected virtual bool HasDignityMechanics
	{
		get { return false; }
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();
		DignityVisible = HasDignityMechanics;
		SetCenterButtonsPosition();
	}

	protected virtual void SetCenterButtonsPosition()
	{
		CenterBtnPosition = Vector3.zero;
	}

	public virtual void CenterClick()
	{
	}

	/// <summary>
	/// Opens the titles that can be given to the location's player.
	/// </summary>
	public virtual void DignityClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowDignitySelectPanel(Data.WorldLocation);
	}
}
