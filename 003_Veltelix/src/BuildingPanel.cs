using Data;
using DictionaryInfo;

/// <summary>
/// The building hub: the building's tabs (BuildingContent). PanelData carries "buildingData" (a
/// built building) or "building" (one being placed), and "tabIndex" selects the opened tab.
/// </summary>
public class BuildingPanel : CaptionPanel
{
	protected BuildingContent _content;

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
		if (_content != null)
		{
			_content.TabControl.SetSelectedIndex(index, false);
		}
	}

	/// <summary>
	/// Selects a tab, then runs selected (the tab's content is built by then).
	/// </summary>
	public void SetTab(int index, System.Action selected)
	{
		SetTab(index);
		if (selected != null)
		{
			selected();
		}
	}

	/// <summary>
	/// The content of a tab, or null.
	/// </summary>
	public DynamicControl GetTabByIndex(int index)
	{
		return _content != null ? _content.GetTab(index) : null;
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

		// Set before it is added: the content asks this panel for its tabs while it is built.
		_content = IoCSetup.Resolve<BuildingContent>();
		AddChild(_content);
		if (Data.Contain("tabIndex"))
		{
			SetTab(Data.Get<int>("tabIndex"));
		}
		_content.TabControl.Changed += TabChangedHandler;
		CoreBase.Game.BuildingManager.Changed += BuildingsChangedHandler;
	}

	/// <summary>
	/// The tab chosen is kept in the panel data, so a rebuild of the panel (back from a shop) opens it again.
	/// </summary>
	private void TabChangedHandler()
	{
		Data.Set("tabIndex", _content.TabControl.SelectedIndex);
	}

	/// <summary>
	/// A building pulled down (by a torch, or at the end of its demolition) takes its panel with it.
	/// </summary>
	private void BuildingsChangedHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<string> keys)
	{
		if (type == UpdateTypes.Remove && BuildingData != null && cityId == BuildingData.CityId && keys.Contains(BuildingData.Key))
		{
			PanelManager.Close(this);
		}
	}

	/// <summary>
	/// The tabs after the information tab; the alliance city's panel gives its own.
	/// </summary>
	protected virtual void AddBuildingTabs(BuildingType type)
	{
		_content.AddDefaultBuildingTabs(type);
	}

	internal void FillBuildingTabs(BuildingType type)
	{
		AddBuildingTabs(type);
	}

	protected TabButton AddTab(DynamicControl content, string icon, string text)
	{
		return _content.AddTab(content, icon, text);
	}

	/// <summary>
	/// The selected tab's content handles Back first (a detail view closes back to its list).
	/// </summary>
	public override bool Back()
	{
		if (_content != null && _content.Back())
		{
			return true;
		}
		return base.Back();
	}

	public override void Clean()
	{
		CoreBase.Game.BuildingManager.Changed -= BuildingsChangedHandler;
		if (_content != null)
			_content.TabControl.Changed -= TabChangedHandler;
		_content = null;
		BuildingData = null;
		Building = null;
		base.Clean();
	}
}
