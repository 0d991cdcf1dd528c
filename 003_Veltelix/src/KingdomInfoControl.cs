/*
 * Fills a dialog about one kingdom, read from the "KingdomData" panel entry: name and id,
 * population, creation date, wonder icon, king, alliance with crest, competition marker, throne
 * dignity and elder teleport state. CreateControls sets these once and subscribes to kingdom and
 * throne-winner changes, which refresh only the dignity fields. The teleport state is computed
 * from FrameUpdate, or from castle updates while the user's castle is too low. Clean removes all
 * three subscriptions. GoClick moves the kingdom view there, and the other clicks open the dignity
 * picker or the world throne panel.
 */
using System;
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;

[MixInformation("Kingdoms/KingdomInfo")]
public class KingdomInfoControl : DialogControl
{
	protected KingdomData _data;

	/// <summary>
	/// The order of members matters: FrameUpdate keeps recomputing while the state is Undefined or
	/// KingdomYoung, the two lowest values. It stops once the state reaches UserYoung, Base, Full
	/// or Available.
	/// </summary>
	public enum KingdomElderTeleportState
	{
		Undefined,
		KingdomYoung,
		UserYoung,
		Base,
		Full,
		Available,
	}

	public Property<Texture2D> IconProperty { get { return _privateIconProperty; } }
	private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
	public Texture2D Icon
	{
		get { return IconProperty.GetValue(); }
		set { IconProperty.SetValue(value); }
	}

	public Property<string> KingdomNameProperty { get { return _privateKingdomNameProperty; } }
	private readonly Property<string> _privateKingdomNameProperty = new Property<string>();
	public string KingdomName
	{
		get { return KingdomNameProperty.GetValue(); }
		set { KingdomNameProperty.SetValue(value); }
	}

	public Property<string> PopulationProperty { get { return _privatePopulationProperty; } }
	private readonly Property<string> _privatePopulationProperty = new Property<string>();
	public string Population
	{
		get { return PopulationProperty.GetValue(); }
		set { PopulationProperty.SetValue(value); }
	}

	public Property<string> CreationDateProperty { get { return _privateCreationDateProperty; } }
	private readonly Property<string> _privateCreationDateProperty = new Property<string>();
	public string CreationDate
	{
		get { return CreationDateProperty.GetValue(); }
		set { CreationDateProperty.SetValue(value); }
	}

	public Property<string> KingProperty { get { return _privateKingProperty; } }
	private readonly Property<string> _privateKingProperty = new Property<string>();
	public string King
	{
		get { return KingProperty.GetValue(); }
		set { KingProperty.SetValue(value); }
	}

	public Property<string> AllyProperty { get { return _privateAllyProperty; } }
	private readonly Property<string> _privateAllyProperty = new Property<string>();
	public string Ally
	{
		get { return AllyProperty.GetValue(); }
		set { AllyProperty.SetValue(value); }
	}

	public Property<bool> MarkerIsEnabledProperty { get { return _privateMarkerIsEnabledProperty; } }
	private readonly Property<bool> _privateMarkerIsEnabledProperty = new Property<bool>();
	public bool MarkerIsEnabled
	{
		get { return MarkerIsEnabledProperty.GetValue(); }
		set { MarkerIsEnabledProperty.SetValue(value); }
	}

	public Property<bool> CrestIsEnabledProperty { get { return _privateCrestIsEnabledProperty; } }
	private readonly Property<bool> _privateCrestIsEnabledProperty = new Property<bool>();
	public bool CrestIsEnabled
	{
		get { return CrestIsEnabledProperty.GetValue(); }
		set { CrestIsEnabledProperty.SetValue(value); }
	}

	public Property<Texture2D> FormTextureProperty { get { return _privateFormTextureProperty; } }
	private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();
	public Texture2D FormTexture
	{
		get { return FormTextureProperty.GetValue(); }
		set { FormTextureProperty.SetValue(value); }
	}

	public Property<Texture2D> IconTextureProperty { get { return _privateIconTextureProperty; } }
	private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();
	public Texture2D IconTexture
	{
		get { return IconTextureProperty.GetValue(); }
		set { IconTextureProperty.SetValue(value); }
	}

	/// <summary>
	/// The enum is stored as an int in the bound property, and the wrapper casts both ways.
	/// </summary>
	public Property<int> ElderTeleportStateProperty { get { return _privateElderTeleportStateProperty; } }
	private readonly Property<int> _privateElderTeleportStateProperty = new Property<int>();
	public KingdomElderTeleportState ElderTeleportState
	{
		get { return (KingdomElderTeleportState)ElderTeleportStateProperty.GetValue(); }
		set { ElderTeleportStateProperty.SetValue((int)value); }
	}

	public Property<string> ElderTeleportTimeProperty { get { return _privateElderTeleportTimeProperty; } }
	private readonly Property<string> _privateElderTeleportTimeProperty = new Property<string>();
	public string ElderTeleportTime
	{
		get { return ElderTeleportTimeProperty.GetValue(); }
		set { ElderTeleportTimeProperty.SetValue(value); }
	}

	public Property<bool> CanSetDignityProperty { get { return _privateCanSetDignityProperty; } }
	private readonly Property<bool> _privateCanSetDignityProperty = new Property<bool>();
	public bool CanSetDignity
	{
		get { return CanSetDignityProperty.GetValue(); }
		set { CanSetDignityProperty.SetValue(value); }
	}

	public Property<bool> HasDignityProperty { get { return _privateHasDignityProperty; } }
	private readonly Property<bool> _privateHasDignityProperty = new Property<bool>();
	public bool HasDignity
	{
		get { return HasDignityProperty.GetValue(); }
		set { HasDignityProperty.SetValue(value); }
	}

	public Property<string> DignityNameProperty { get { return _privateDignityNameProperty; } }
	private readonly Property<string> _privateDignityNameProperty = new Property<string>();
	public string DignityName
	{
		get { return DignityNameProperty.GetValue(); }
		set { DignityNameProperty.SetValue(value); }
	}


	public Property<Texture2D> DignityImageProperty { get { return _privateDignityImageProperty; } }
	private readonly Property<Texture2D> _privateDignityImageProperty = new Property<Texture2D>();
	public Texture2D DignityImage
	{
		get { return DignityImageProperty.GetValue(); }
		set { DignityImageProperty.SetValue(value); }
	}

	public KingdomInfoControl() : base("Kingdoms/KingdomInfo") {}
	public KingdomInfoControl(string prefabName) : base(prefabName) {}

	public void GoClick()
	{
		PanelManager.CloseAll();

		// Panels are closed before the null check, so the dialog goes away even when no kingdom
		// data was loaded.
		if (_data == null)
		{
			return;
		}

		// The point's Z is compared with the kingdom id, so it carries the kingdom. When the
		// user's phantom city sits in this kingdom, the view centres on it; otherwise it centres
		// on a fixed point in the kingdom.
		if (CoreBase.Game.User.CurrentCity.CityPhantom != null && _data.KingdomId == CoreBase.Game.User.CurrentCity.CityPhantom.Point.Z)
		{
			KingdomView_v2.ShowLocation(CoreBase.Game.User.CurrentCity.CityPhantom.Point);
		}
		else
		{
			KingdomView_v2.ShowLocation(new Point(256, 512, _data.KingdomId));
		}
	}

	public void SetDignityClick()
	{
		PanelManager.ShowThroneDignitySelectPanel(new EffectDignityTarget(_data.KingdomId));
	}

	public override void Clean()
	{
		base.Clean();
		// The building handler is only attached while the state is UserYoung, but it is removed
		// here in every case.
		CoreBase.Game.BuildingManager.Changed -= BuildingChangedHandler;
		CoreBase.Game.KingdomManager.KingdomsChanged -= KingdomsChangedHandler;
		CoreBase.Game.KingdomManager.ThroneWinnersChanged -= ThroneWinnersChangedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_data = Data.Get<KingdomData>("KingdomData");
		// Shown as the name, a space, a hash sign and the id; a kingdom named North with id 12
		// reads "North #12".
		KingdomName = _data.Name + " #" + _data.KingdomId;
		Population = Helper.FormatNumberWithSeparator(_data.LocationsCount, ",", false);
		// Day, month and two-digit year, each zero-padded, joined by slashes.
		CreationDate = string.Format("{0:dd}/{0:MM}/{0:yy}", _data.Registered);
		SetImage(IconProperty, DataHelper.GetWonderById(_data.WonderType).WonderMapIcon, false);

		var king = _data.King;
		// A missing king, or one with an id below 1, counts as none, and then no alliance is shown
		// either.
		if (king == null || king.Id < 1)
		{
			King = Language.Bookmarks_Dialog.ThereIsNot;
			Ally = Language.Bookmarks_Dialog.ThereIsNot;
		}
		else
		{
			var alliance = king.Alliance;
			King = king.Name;
			if (alliance == null || alliance.Id < 1)
			{
				Ally = Language.Bookmarks_Dialog.ThereIsNot;
			}
			else
			{
				Ally = string.Format("[{0}] {1}", alliance.Tag, alliance.Name);
			}
				
			// The crest only needs a non-null alliance, while the Ally text above also needs an id
			// of 1 or more.
			if (alliance != null)
			{
				CrestIsEnabled = true;
				InitCrest(alliance.Gerb, IconTextureProperty, FormTextureProperty);
			}
		}

		// The marker shows only while a kingdom competition is running and this kingdom is the
		// competition's enemy kingdom.
		MarkerIsEnabled = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive()
							&& _data.KingdomId == CoreBase.Game.CompetitionsManager.EnemyKingdomId;

		UpdateCanSetDignity();
		UpdateDignity();

		CoreBase.Game.KingdomManager.KingdomsChanged += KingdomsChangedHandler;
		CoreBase.Game.KingdomManager.ThroneWinnersChanged += ThroneWinnersChangedHandler;
	}

	private void UpdateCanSetDignity()
	{
		CanSetDignity = DataHelper.IsMeEmperor;
	}

	private void UpdateDignity()
	{
		// With no dignity the method returns early and leaves the image and name from any earlier
		// call.
		HasDignity = DataHelper.HasDignity(_data); 
		if (!HasDignity)
		{
			return;
		}

		// Both the image and the localized title are looked up by the dignity's id.
		SetImage(DignityImageProperty, CoreBase.Game.Dictionary.EffectDignities[_data.Dignity.Id].Image);
		DignityName = "[u]" + (string)Language.EmperorKingdom.Titles_Name[_data.Dignity.Id] + "[-]";
	}

	public void DignityClick()
	{
		PanelManager.ShowWorldThronePanel(Data.WorldLocation);
	}

	protected void InitCrest(string crest, Property<Texture2D> iconTexture, Property<Texture2D> formTexture)
	{
		DataHelper.InitAllianceCrest(crest,
			iconTexture,
			formTexture,
			SetImage);
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// Undefined on the first frame starts the computation. KingdomYoung keeps it running, so
		// the countdown text refreshes each frame until the timer ends and the state turns
		// Available.
		if (ElderTeleportState <= KingdomElderTeleportState.KingdomYoung)
		{
			UpdateElderTeleportState();
		}
	}

	private void UpdateElderTeleportState()
	{
		// Detached first so that each pass leaves at most one subscription; it is attached again
		// only in the UserYoung branch.
		CoreBase.Game.BuildingManager.Changed -= BuildingChangedHandler;
		// Checks run in a fixed order: the user's own base kingdom wins over castle level,
		// capacity and timer.
		if (_data.KingdomId == CoreBase.Game.User.GetBaseKingdomId())
		{
			ElderTeleportState = KingdomElderTeleportState.Base;
			return;
		}

		// With the castle below level 6, the state waits on building updates rather than on
		// frames, because UserYoung is above the FrameUpdate threshold.
		if (CoreBase.Game.User.CurrentCity.Castle.Level < 6)
		{
			ElderTeleportState = KingdomElderTeleportState.UserYoung;
			CoreBase.Game.BuildingManager.Changed += BuildingChangedHandler;
			return;
		}

		// A kingdom counts as full once its location count reaches the dictionary's per-kingdom
		// maximum.
		if (_data.LocationsCount >= CoreBase.Game.Dictionary.GetConstant(Braredex.Vikings.Server.API.Dictionary.CommonConstants.MaxPlacesPerKingdom))
		{
			ElderTeleportState = KingdomElderTeleportState.Full;
			return;
		}

		var seconds = DataHelper.GetKingdomRemainingSecondsToElderTeleport(_data);
		if (seconds > 0)
		{
			ElderTeleportState = KingdomElderTeleportState.KingdomYoung;
			ElderTeleportTime = Helper.SecondsToString(seconds, " ");
		}
		else
		{
			ElderTeleportState = KingdomElderTeleportState.Available;
		}
	}

	private void BuildingChangedHandler(UpdateTypes updateType, int cityId, System.Collections.Generic.List<string> ids)
	{
		// Only updates are considered, and the first castle among the changed ids triggers a
		// single recompute.
		if (updateType != UpdateTypes.Update)
		{
			return;
		}

		// The city is looked up by the event's city id, not by the current city that the state
		// check uses.
		var city = CoreBase.Game.User.GetCity(cityId);
		for (var i = 0; i < ids.Count; i++)
		{
			if (city.Buildings[ids[i]].Building.Type != BuildingType.Castle)
			{
				continue;
			}

			UpdateElderTeleportState();
			break;
		}
	}

	/// <summary>
	/// Kingdom changes refresh the same two dignity fields as throne-winner changes; the teleport
	/// state is not recomputed here.
	/// </summary>
	private void KingdomsChangedHandler()
	{
		UpdateDignity();
		UpdateCanSetDignity();
	}

	private void ThroneWinnersChangedHandler()
	{
		UpdateDignity();
		UpdateCanSetDignity();
	}
}
