using EZData;
using UnityEngine;

/// <summary>
/// The bar at the bottom of the city and map views. Its buttons' objects are bound from the scene,
/// so the tutorial can point at the city/world switch. Its buttons (the texts of XBottomPanel): the
/// Map/City switch, the main menu, the clan, the mail, the barracks' training and the item shop.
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

	/// <summary>
	/// The Map/City switch: from the world map back to the city, from elsewhere to the world map.
	/// </summary>
	public void CityWorldClick()
	{
		CoreBase.GuiManager.ChangeLocation(ViewSwitcher.Instance.CurrentViewType == GUILocationType.World ? GUILocationType.City : GUILocationType.World);
	}

	public void AllianceClick()
	{
		PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<AlliancePanel>(), null, -1f);
	}

	public void MailClick()
	{
		PanelManager.OpenMails();
	}

	/// <summary>
	/// The city's barracks at their training tab (the one after the information tab); a city
	/// without barracks opens nothing.
	/// </summary>
	public void ForcesTrainingClick()
	{
		Data.BuildingData barracks = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Barracks, CoreBase.Game.User.CurrentCityId);
		if (barracks != null)
			PanelManager.OpenBuildingPanel(barracks, 1);
	}

	public void ItemsClick()
	{
		PanelManager.OpenItemShop();
	}
}
