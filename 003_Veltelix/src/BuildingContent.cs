using Data;
using DictionaryInfo;

/// <summary>
/// The tabs of the building panel: the information and upgrade tab, then the tabs of what the
/// building does (profile and statistics in the castle, training in the barracks, healing in the
/// hospital…), in the order the openers' tab indexes count them.
/// </summary>
public class BuildingContent : DynamicControl
{
	public BuildingContent()
		: base("EmptyControl")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	public TabControl TabControl { get; private set; }

	protected override void CreateControls()
	{
		base.CreateControls();
		BuildingData buildingData = Data.Get<BuildingData>("buildingData");
		Building building = buildingData != null ? buildingData.Building : Data.Get<Building>("building");

		TabControl = new TabControl();
		AddChild(TabControl);

		AddTab(buildingData != null && building.Type == BuildingType.Watchtower ? new SentinelInfo() : new CommonBuildingContent(), TabButtonIcons.Info, Language.Common.Info);
		// A building still being placed has only its information tab.
		if (buildingData != null && !Data.Get<bool>("isBuilding"))
		{
			AddBuildingTabs(building.Type);
		}
	}

	protected virtual void AddBuildingTabs(BuildingType type)
	{
		switch (type)
		{
			case BuildingType.Castle:
				AddTab(new CastleProfileContent(), TabButtonIcons.Profile, Language.Information_AboutOtherPlayers_Dialog.Tab_Player);
				AddTab(IoCSetup.Resolve<CastleStatisticsContent>(TabControl), TabButtonIcons.StatisticsСity, Language.AnotherAlliance_Information_Dialog.Tab_Statistics);
				break;
			case BuildingType.Barracks:
				AddTab(IoCSetup.Resolve<BarrackTrainContent>(), TabButtonIcons.Training, Language.Barracks_Dialog.Tab_Training);
				AddTab(IoCSetup.Resolve<BarrackUnitListContent>(), TabButtonIcons.Army, Language.CommandCenter_Dialog.Tab_ForcesInCity);
				break;
			case BuildingType.Hospital:
				AddTab(IoCSetup.Resolve<HospitalContent>(), TabButtonIcons.Infirmary, null);
				AddTab(IoCSetup.Resolve<HospitalContentResurrection>(), TabButtonIcons.Resurrection, null);
				break;
			case BuildingType.Academy:
				AddTab(IoCSetup.Resolve<ResearchContent>(), TabButtonIcons.Research, Language.Researches_Dialog.Tab_Research);
				break;
			case BuildingType.Embassy:
				AddTab(IoCSetup.Resolve<EmbassyContent>(TabControl, false, "EmptyControlWithBackground"), TabButtonIcons.Reinforcements, Language.Embassy_Dialog.Tab_Reinforcements);
				break;
			case BuildingType.MilitaryBlock:
				AddTab(IoCSetup.Resolve<EmbassyAssaultContent>(TabControl, "EmptyControlWithBackground"), TabButtonIcons.Assault, Language.Embassy_Dialog.Tab_ReadyForOnslaught);
				break;
			case BuildingType.Watchtower:
				AddTab(IoCSetup.Resolve<SentinelContent>(), TabButtonIcons.Sentinel, Language.WatchTower_Dialog.Tab_Navigator);
				break;
			case BuildingType.CommandCenter:
				AddTab(IoCSetup.Resolve<CommandCenterUnitsContent>(), TabButtonIcons.ArmyInTown, Language.CommandCenter_Dialog.Tab_ForcesInCity);
				AddTab(IoCSetup.Resolve<CommandCenterMarchesContent>(), TabButtonIcons.Marches, Language.CommandCenter_Dialog.Tab_Marches);
				AddTab(IoCSetup.Resolve<CommandCenterGarrisonContent>(), TabButtonIcons.Garrison, Language.CommandCenter_Dialog.Tab_Garrisons);
				break;
			case BuildingType.Council:
				AddTab(IoCSetup.Resolve<CouncilContent>(), TabButtonIcons.Player, Language.Advisor.Advisers_Tab);
				break;
			case BuildingType.Jewelry:
				AddTab(IoCSetup.Resolve<JewelryStashContent>(), TabButtonIcons.Storage, Language.Jewellery_Dialog.TabName_Cache);
				break;
			case BuildingType.Pantheon:
				AddTab(IoCSetup.Resolve<AcesListContent>(), TabButtonIcons.Hero, Language.PantheonAes.Aes_Tab);
				break;
		}
	}

	protected TabButton AddTab(DynamicControl content, string icon, string text)
	{
		TabButton button = TabControl.AddTab(content, icon);
		button.Text = text;
		return button;
	}

	/// <summary>
	/// The visible tab's content may close an inner view first.
	/// </summary>
	public bool Back()
	{
		foreach (DynamicControl content in TabControl.GetChilds<DynamicControl>())
		{
			var requireBack = content as IRequireBack;
			if (content.Visible && requireBack != null && requireBack.Back())
			{
				return true;
			}
		}
		return false;
	}
}
