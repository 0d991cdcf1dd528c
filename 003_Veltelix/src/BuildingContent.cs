/*
 * CreateControls reads "buildingData", a placed building, or falls back to "building", a
 * dictionary entry. It always adds the information tab first, then lets a parent BuildingPanel
 * fill the other tabs, or else adds the defaults. _tabs mirrors the order of AddTab calls, so
 * GetTab(i) returns the content of tab i. Back asks the visible IRequireBack content to close an
 * inner view.
 */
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

	/// <summary>
	/// Index 0 is the information tab. An index only matches a tab position when the tab was added
	/// through AddTab.
	/// </summary>
	private readonly System.Collections.Generic.List<DynamicControl> _tabs = new System.Collections.Generic.List<DynamicControl>();

	public TabControl TabControl { get; private set; }

	/// <summary>
	/// The content of a tab, or null for an index out of range.
	/// </summary>
	public DynamicControl GetTab(int index)
	{
		return index >= 0 && index < _tabs.Count ? _tabs[index] : null;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		BuildingData buildingData = Data.Get<BuildingData>("buildingData");
		// Without buildingData only the dictionary entry is known, and the tab condition below
		// then leaves the information tab alone.
		Building building = buildingData != null ? buildingData.Building : Data.Get<Building>("building");

		// Cleared so that re-creating the controls restarts the indexes at 0 instead of appending
		// to old contents.
		_tabs.Clear();
		TabControl = new TabControl();
		AddChild(TabControl);

		// Only a placed Watchtower gets SentinelInfo; a dictionary-only Watchtower gets the common
		// content.
		AddTab(buildingData != null && building.Type == BuildingType.Watchtower ? new SentinelInfo() : new CommonBuildingContent(), TabButtonIcons.Info, Language.Common.Info);
		// A building still being placed has only its information tab.
		if (buildingData != null && !Data.Get<bool>("isBuilding"))
		{
			// When the parent is a BuildingPanel, the panel decides the remaining tabs. Otherwise
			// the defaults below are used.
			var panel = ParentPanel as BuildingPanel;
			if (panel != null)
				panel.FillBuildingTabs(building.Type);
			else
				AddDefaultBuildingTabs(building.Type);
		}
	}

	public virtual void AddDefaultBuildingTabs(BuildingType type)
	{
		// A type without a case gets only the information tab. For Barracks, tab 1 is training and
		// tab 2 is the forces, which is why BottomPanel opens the barracks at index 1.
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
				AddTab(IoCSetup.Resolve<HospitalContent>(), TabButtonIcons.Infirmary, Language.Lazaret_Dialog.Tab_Healing);
				AddTab(IoCSetup.Resolve<HospitalContentResurrection>(), TabButtonIcons.Resurrection, Language.Lazaret_Dialog.Tab_Resurrection);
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
			case BuildingType.Market:
				AddTab(IoCSetup.Resolve<MarketContent>(), TabButtonIcons.HelpResources, Language.Market_Dialog.Tab_ResoursesHelp);
				break;
			case BuildingType.CommandCenter:
				AddTab(IoCSetup.Resolve<CommandCenterUnitsContent>(), TabButtonIcons.ArmyInTown, Language.CommandCenter_Dialog.Tab_ForcesInCity);
				AddTab(IoCSetup.Resolve<CommandCenterMarchesContent>(), TabButtonIcons.Marches, Language.CommandCenter_Dialog.Tab_Marches);
				AddTab(IoCSetup.Resolve<CommandCenterGarrisonContent>(), TabButtonIcons.Garrison, Language.CommandCenter_Dialog.Tab_Garrisons);
				break;
			case BuildingType.Council:
				var council = IoCSetup.Resolve<CouncilContent>();
				// The council keeps its tab button so it can update the counter, and it sets the
				// counter straight after the tab exists.
				council.TabButton = AddTab(council, TabButtonIcons.Player, Language.Advisor.Advisers_Tab);
				council.UpdateTabCounter();
				break;
			case BuildingType.Jewelry:
				AddStoneTabs(new JewelProvider(), Language.Jewellery_Dialog.TabName_Cache, Language.Jewellery_Dialog.TabName_Combine);
				break;
			case BuildingType.RuneShop:
				AddStoneTabs(new RuneProvider(), Language.Runes_Dialog.Collection_Tab, Language.Jewellery_Dialog.TabName_Combine);
				AddTab(IoCSetup.Resolve<FragmentCombintionContent>(), TabButtonIcons.RuneFragments, Language.Runes_Dialog.Fragments_Tab);
				break;
			case BuildingType.UnitsImprover:
				AddTab(IoCSetup.Resolve<GymContent>(), TabButtonIcons.Research, Language.ValkyriesCitadel_Dialog.Tab_ImprovedTroops);
				break;
			case BuildingType.Forge:
				AddTab(IoCSetup.Resolve<StorehouseArmorsBlock>(UserHeroDataProvider.Instance.ArmorCategories), TabButtonIcons.Storage, Language.Forge_Dialog.Tab_Storage);
				AddTab(IoCSetup.Resolve<CraftContent>(), TabButtonIcons.Craft, Language.Forge_Dialog.Tab_Items);
				AddTab(IoCSetup.Resolve<StorehouseMaterialsBlock>(), TabButtonIcons.Combine, Language.Forge_Dialog.Tab_Materials);
				break;
			case BuildingType.PalaceWarrior:
				AddTab(IoCSetup.Resolve<HeroContent>(), TabButtonIcons.Hero, Language.PalaceWarrior_Dialog.Tab_Hero);
				break;
			case BuildingType.Pantheon:
				AddTab(IoCSetup.Resolve<AcesListContent>(), TabButtonIcons.Hero, Language.PantheonAes.Aes_Tab);
				break;
		}
	}

	/// <summary>
	/// The stash and combination tabs of the workshop (jewels) or the rune shop; the combination
	/// tab takes the provider's CombineTabIndex place. Data "stoneProvider" is the provider.
	/// </summary>
	private void AddStoneTabs(StoneProvider provider, string stashText, string combineText)
	{
		// Stored in Data before any stone tab content is resolved.
		Data.Set("stoneProvider", provider);
		// When CombineTabIndex is 1, the order is combine at 1 and stash at 2. Any other value
		// gives stash at 1 and combine at 2, counting the information tab as 0.
		if (provider.CombineTabIndex == 1)
			AddTab(IoCSetup.Resolve<JewelryCombintionContent>(provider, null), TabButtonIcons.Combine, combineText);
		AddTab(IoCSetup.Resolve<JewelryStashContent>(), TabButtonIcons.Storage, stashText);
		if (provider.CombineTabIndex != 1)
			AddTab(IoCSetup.Resolve<JewelryCombintionContent>(provider, null), TabButtonIcons.Combine, combineText);
	}

	public TabButton AddTab(DynamicControl content, string icon, string text)
	{
		// Added before the button is created, so the list index and the tab position stay in step.
		_tabs.Add(content);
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
			// Hidden tabs are skipped. The first visible IRequireBack whose Back returns true
			// consumes the key. A false result overall leaves the back key to the caller.
			if (content.Visible && requireBack != null && requireBack.Back())
			{
				return true;
			}
		}
		return false;
	}
}
