using Data;
using DictionaryInfo;

/// <summary>
/// The building hub: the information and upgrade tab of a building, then the tabs of what the
/// building does (profile and statistics in the castle, training in the barracks, healing in the
/// hospital…). PanelData carries "buildingData" (a built building) or "building" (one being
/// placed), and "tabIndex" selects the opened tab.
/// </summary>
public class BuildingPanel : CaptionPanel
{
	protected TabControl _tabControl;

	public BuildingData BuildingData { get; private set; }

	public Building Building { get; private set; }

	public BuildingType GetBuildingType()
	{
		return Building != null ? Building.Type : BuildingType.None;
	}

	/// <summary>
	/// Selects a tab; an index out of range is ignored.
	/// </summary>
	public void SetTab(int index)
	{
		if (_tabControl != null)
		{
			_tabControl.SetSelectedIndex(index, false);
		}
	}

	/// <summary>
	/// Puts the building's name back in the caption after an inner view changed it.
	/// </summary>
	public void SetToDefaultCaption()
	{
		if (Building != null)
		{
			Caption = BuildingData != null ? DataHelper.GetBuildingName(BuildingData) : DataHelper.GetBuildingName(Building);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		BuildingData = Data.Get<BuildingData>("buildingData");
		Building = BuildingData != null ? BuildingData.Building : Data.Get<Building>("building");
		SetToDefaultCaption();

		_tabControl = new TabControl();
		AddChild(_tabControl);

		AddTab(BuildingData != null && Building.Type == BuildingType.Watchtower ? new SentinelInfo() : new CommonBuildingContent(), TabButtonIcons.Info, Language.Common.Info);
		// A building still being placed has only its information tab.
		if (BuildingData != null && !Data.Get<bool>("isBuilding"))
		{
			AddBuildingTabs(Building.Type);
		}

		if (Data.Contain("tabIndex"))
		{
			SetTab(Data.Get<int>("tabIndex"));
		}
	}

	/// <summary>
	/// The tabs that follow the information tab, in the order the openers' tab indexes count them.
	/// </summary>
	protected virtual void AddBuildingTabs(BuildingType type)
	{
		switch (type)
		{
			case BuildingType.Castle:
				AddTab(new CastleProfileContent(), TabButtonIcons.Profile, Language.Information_AboutOtherPlayers_Dialog.Tab_Player);
				AddTab(IoCSetup.Resolve<CastleStatisticsContent>(_tabControl), TabButtonIcons.StatisticsСity, Language.AnotherAlliance_Information_Dialog.Tab_Statistics);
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
				AddTab(IoCSetup.Resolve<EmbassyContent>(_tabControl, false, "EmptyControlWithBackground"), TabButtonIcons.Reinforcements, Language.Embassy_Dialog.Tab_Reinforcements);
				break;
			case BuildingType.MilitaryBlock:
				AddTab(IoCSetup.Resolve<EmbassyAssaultContent>(_tabControl, "EmptyControlWithBackground"), TabButtonIcons.Assault, Language.Embassy_Dialog.Tab_ReadyForOnslaught);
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
		TabButton button = _tabControl.AddTab(content, icon);
		button.Text = text;
		return button;
	}

	/// <summary>
	/// The selected tab's content handles Back first (a detail view closes back to its list).
	/// </summary>
	public override bool Back()
	{
		if (_tabControl != null)
		{
			foreach (DynamicControl content in _tabControl.GetChilds<DynamicControl>())
			{
				var requireBack = content as IRequireBack;
				if (content.Visible && requireBack != null && requireBack.Back())
				{
					return true;
				}
			}
		}
		return base.Back();
	}

	public override void Clean()
	{
		_tabControl = null;
		BuildingData = null;
		Building = null;
		base.Clean();
	}
}
