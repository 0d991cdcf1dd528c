using EZData;
using UnityEngine;

/// <summary>
/// The bar at the bottom of the city and map views. Its buttons' objects are bound from the scene,
/// so the tutorial can point at the city/world switch; its menu button opens the main menu.
/// </summary>
public class BottomPanel : PanelControl
{
	private readonly Property<GameObject> _privateCityWorldBtnGameObjectProperty = new Property<GameObject>();
	private readonly Property<GameObject> _privateTutorialRectMapButtonGameObjectProperty = new Property<GameObject>();
	private readonly Property<bool> _privateUseWideSwitchIconProperty = new Property<bool>();

	public Property<GameObject> CityWorldBtnGameObjectProperty { get { return _privateCityWorldBtnGameObjectProperty; } }

	public GameObject CityWorldBtnGameObject
	{
		get { return CityWorldBtnGameObjectProperty.GetValue(); }
		set { CityWorldBtnGameObjectProperty.SetValue(value); }
	}

	public Property<GameObject> TutorialRectMapButtonGameObjectProperty { get { return _privateTutorialRectMapButtonGameObjectProperty; } }

	public GameObject TutorialRectMapButtonGameObject
	{
		get { return TutorialRectMapButtonGameObjectProperty.GetValue(); }
		set { TutorialRectMapButtonGameObjectProperty.SetValue(value); }
	}

	public Property<bool> UseWideSwitchIconProperty { get { return _privateUseWideSwitchIconProperty; } }

	public bool UseWideSwitchIcon
	{
		get { return UseWideSwitchIconProperty.GetValue(); }
		set { UseWideSwitchIconProperty.SetValue(value); }
	}

	public void MenuClick()
	{
		PanelManager.ShowMainMenu();
	}
}
