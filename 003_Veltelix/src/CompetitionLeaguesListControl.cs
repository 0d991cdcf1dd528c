/*
 * Shows one competition league at a time. The selected league's number and localized name go into
 * bound properties, and the player's avatar is loaded beside it. SelectLeague pins a requested
 * number into the League1 to League6 range and ignores a repeat of the current league. Otherwise
 * it plays a click, redraws the league and raises LeagueSelected.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

/// <summary>
/// The leagues of a competition, the selected one marked, with the player's avatar beside his
/// own; choosing a league raises LeagueSelected.
/// </summary>
public class CompetitionLeaguesListControl : DynamicControl
{
	private CompetitionLeagueType _selectedLeague;
	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
	private readonly Property<string> _privateLeagueNameProperty = new Property<string>();
	private readonly Property<int> _privateSelectedIndexProperty = new Property<int>();

	public event ParameterHandler<CompetitionLeagueType> LeagueSelected;

	public CompetitionLeaguesListControl(CompetitionLeagueType selectedLeague) : base("Competitions/CompetitionLeaguesListControl")
	{
		// The selection is kept apart from SelectedIndex so that SelectLeague can compare against
		// it before anything is redrawn.
		_selectedLeague = selectedLeague;
	}

	public Property<Texture2D> AvatarProperty { get { return _privateAvatarProperty; } }
	public Texture2D Avatar { get { return AvatarProperty.GetValue(); } set { AvatarProperty.SetValue(value); } }

	public Property<string> LeagueNameProperty { get { return _privateLeagueNameProperty; } }
	public string LeagueName { get { return LeagueNameProperty.GetValue(); } set { LeagueNameProperty.SetValue(value); } }

	/// <summary>
	/// The selected league's number, 1 to 6.
	/// </summary>
	public Property<int> SelectedIndexProperty { get { return _privateSelectedIndexProperty; } }
	public int SelectedIndex { get { return SelectedIndexProperty.GetValue(); } set { SelectedIndexProperty.SetValue(value); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		SetPlayerAvatar();
		ShowLeague();
	}

	protected virtual void SetPlayerAvatar()
	{
		Helper.LoadUserAvatar(CoreBase.Game.User, AvatarProperty);
	}

	/// <summary>
	/// Selects the league with the given number, 1 to 6.
	/// </summary>
	public void SelectLeague(int number)
	{
		// Numbers outside the League1..League6 values are pinned to the nearest end, so a stray
		// number still selects a real league.
		var league = (CompetitionLeagueType)Math.Max((int)CompetitionLeagueType.League1, Math.Min((int)CompetitionLeagueType.League6, number));
		// Choosing the league that is already selected does nothing: no sound, no redraw and no
		// event.
		if (league == _selectedLeague)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		_selectedLeague = league;
		ShowLeague();
		if (LeagueSelected != null)
		{
			LeagueSelected(league);
		}
	}

	private void ShowLeague()
	{
		SelectedIndex = (int)_selectedLeague;
		var names = Language.DailyCompetitions_Dialog.LeagueName;
		// League names are looked up by the league's value minus one. When that index falls
		// outside the localized list, the enum name is shown instead.
		int index = (int)_selectedLeague - 1;
		LeagueName = index >= 0 && index < names.Count ? (string)names[index] : _selectedLeague.ToString();
	}
}
