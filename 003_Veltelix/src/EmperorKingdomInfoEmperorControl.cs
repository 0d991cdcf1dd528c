/*
 * Shows who rules the throne kingdom: the emperor's name, alliance line and crest, or a no-emperor
 * block. All of the work is done in UpdateEmperorData. It runs once at creation and again, through
 * UpdateCompetition, on each competition change and each throne winners change. Clean removes both
 * subscriptions. The emperor block is visible only while an emperor exists and no throne battle
 * has the Started status.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class EmperorKingdomInfoEmperorControl : DynamicControl
{
	private readonly Property<string> _privateKingProperty = new Property<string>();

	private readonly Property<string> _privateAllyProperty = new Property<string>();

	private readonly Property<bool> _privateCrestIsEnabledProperty = new Property<bool>();

	private readonly Property<UnityEngine.Texture2D> _privateFormTextureProperty = new Property<UnityEngine.Texture2D>();

	private readonly Property<UnityEngine.Texture2D> _privateIconTextureProperty = new Property<UnityEngine.Texture2D>();

	private readonly Property<bool> _privateEmperorBlockVisibleProperty = new Property<bool>();

	private readonly Property<string> _privateNoEmperorTextProperty = new Property<string>();

	public Property<string> KingProperty => _privateKingProperty;

	public string King
	{
		get
		{
			return KingProperty.GetValue();
		}
		set
		{
			KingProperty.SetValue(value);
		}
	}

	public Property<string> AllyProperty => _privateAllyProperty;

	public string Ally
	{
		get
		{
			return AllyProperty.GetValue();
		}
		set
		{
			AllyProperty.SetValue(value);
		}
	}

	public Property<bool> CrestIsEnabledProperty => _privateCrestIsEnabledProperty;

	public bool CrestIsEnabled
	{
		get
		{
			return CrestIsEnabledProperty.GetValue();
		}
		set
		{
			CrestIsEnabledProperty.SetValue(value);
		}
	}

	public Property<UnityEngine.Texture2D> FormTextureProperty => _privateFormTextureProperty;

	public UnityEngine.Texture2D FormTexture
	{
		get
		{
			return FormTextureProperty.GetValue();
		}
		set
		{
			FormTextureProperty.SetValue(value);
		}
	}

	public Property<UnityEngine.Texture2D> IconTextureProperty => _privateIconTextureProperty;

	public UnityEngine.Texture2D IconTexture
	{
		get
		{
			return IconTextureProperty.GetValue();
		}
		set
		{
			IconTextureProperty.SetValue(value);
		}
	}

	public Property<bool> EmperorBlockVisibleProperty => _privateEmperorBlockVisibleProperty;

	public bool EmperorBlockVisible
	{
		get
		{
			return EmperorBlockVisibleProperty.GetValue();
		}
		set
		{
			EmperorBlockVisibleProperty.SetValue(value);
		}
	}

	public Property<string> NoEmperorTextProperty => _privateNoEmperorTextProperty;

	public string NoEmperorText
	{
		get
		{
			return NoEmperorTextProperty.GetValue();
		}
		set
		{
			NoEmperorTextProperty.SetValue(value);
		}
	}

	public EmperorKingdomInfoEmperorControl()
		: base("Kingdoms/Emperor/EmperorKingdomInfoEmperorControl")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Data is filled before the subscriptions are added, so the first display does not wait
		// for an event.
		UpdateEmperorData();
		CoreBase.Game.CompetitionsManager.Changed += UpdateCompetition;
		CoreBase.Game.KingdomManager.ThroneWinnersChanged += UpdateCompetition;
	}

	private void UpdateEmperorData()
	{
		Data.IUser emperorUser = DataHelper.EmperorUser;
		CompetitionData throneBattleCompetition = CoreBase.Game.CompetitionsManager.ThroneBattleCompetition;
		// A started throne battle hides an existing emperor; a missing competition does not, so
		// with no competition the emperor is still shown.
		if (emperorUser != null && (throneBattleCompetition == null || throneBattleCompetition.CompetitionStatus != CompetitionStatus.Started))
		{
			King = emperorUser.Name;
			EmperorBlockVisible = true;
			Data.AllianceData alliance = emperorUser.Alliance;
			// A non-null alliance with an id of 0 or less is handled the same as no alliance: the
			// none text and no crest.
			if (alliance != null && alliance.Id > 0)
			{
				// E.g. tag "ABC" and name "North" give "[ABC] North".
				Ally = "[" + alliance.Tag + "] " + alliance.Name;
				CrestIsEnabled = true;
				InitCrest(alliance.Gerb, IconTextureProperty, FormTextureProperty);
			}
			else
			{
				Ally = Language.Bookmarks_Dialog.ThereIsNot;
				// Only the crest flag is cleared here; textures loaded for an earlier alliance
				// stay in their properties.
				CrestIsEnabled = false;
			}
		}
		else
		{
			// While hidden, King and Ally keep whatever values they last had.
			EmperorBlockVisible = false;
		}
		// Set in both branches, on every update.
		NoEmperorText = Language.EmperorKingdom.RulerJotunheimWillDeterminedByResultsEndBT;
	}

	protected void InitCrest(string crest, Property<UnityEngine.Texture2D> iconTexture, Property<UnityEngine.Texture2D> formTexture)
	{
		// The callback forwards whatever property, image name and flag the helper passes straight
		// to SetImage on this control.
		DataHelper.InitAllianceCrest(crest, iconTexture, formTexture, delegate(Property property, string gerb, bool flag)
		{
			SetImage(property, gerb, flag);
		});
	}

	public override void Clean()
	{
		base.Clean();
		// Must mirror the two subscriptions in CreateControls; otherwise the managers keep a
		// reference to this control and go on calling it after cleanup.
		CoreBase.Game.CompetitionsManager.Changed -= UpdateCompetition;
		CoreBase.Game.KingdomManager.ThroneWinnersChanged -= UpdateCompetition;
	}

	/// <summary>
	/// Parameterless adapter, so one method serves both events.
	/// </summary>
	private void UpdateCompetition()
	{
		UpdateEmperorData();
	}
}
