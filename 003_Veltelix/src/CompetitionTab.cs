/*
 * Builds a scrolling list of the user's competitions for one tab kind, grouped under captioned
 * separators, and rebuilds it whenever the competitions manager reports additions, deletions or
 * status changes. The constructor stores the tab kind, CreateControls does the first build through
 * UpdateEvents and subscribes the three handlers, and Clean unsubscribes them. UpdateEvents first
 * counts the viewable entries. A zero count shows a no-quests message; otherwise the Special tab
 * fills a scroll with bonus, monster and spirit groups plus throne-battle rows, and other tabs
 * group by active, upcoming and ended status. _events maps each listed competition's timer id to
 * its row, which lets deletions of unlisted competitions be ignored.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionTab : DynamicControl
{
	/// <summary>
	/// Collects competitions under one caption before their rows are built, so a group can be
	/// sorted and skipped when empty.
	/// </summary>
	protected class CompetitionGroup
	{
		public string Caption;

		public readonly List<CompetitionData> Competitions = new List<CompetitionData>();
	}

	protected enum SpecialGroupType
	{
		Undefined,
		Bonuses,
		Monsters,
		Spirits
	}

	/// <summary>
	/// Compares the enum keys directly and hashes each key by its underlying integer value.
	/// </summary>
	protected class SpecialGroupTypeComparer : IEqualityComparer<SpecialGroupType>
	{
		public bool Equals(SpecialGroupType x, SpecialGroupType y)
		{
			return x == y;
		}

		public int GetHashCode(SpecialGroupType x)
		{
			return (int)x;
		}
	}

	protected static readonly SpecialGroupTypeComparer SpecialGroupTypeComparerInstance = new SpecialGroupTypeComparer();

	private CompetitionTabType _type;

	/// <summary>
	/// Keyed by CompetitionData.TimerId, holding the row control added for that competition;
	/// cleared and refilled on every rebuild and read by EventDeleteHandler.
	/// </summary>
	private Dictionary<int, DynamicControl> _events = new Dictionary<int, DynamicControl>();

	/// <summary>
	/// Set only when the count is above zero; ScrollSpacing and both add methods use it.
	/// </summary>
	protected Scroll _scroll;

	private DynamicControl _messageBlock;

	public CompetitionTab(CompetitionTabType type)
		: base("EmptyControlWithBackground")
	{
		_type = type;
		_events = new Dictionary<int, DynamicControl>();
	}

	public override void Clean()
	{
		base.Clean();
		CoreBase.Game.CompetitionsManager.Added -= EventsAddedHandler;
		CoreBase.Game.CompetitionsManager.Deleted -= EventDeleteHandler;
		CoreBase.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.IsFlexibleHeight = (base.IsFlexibleWidth = true);
		UpdateEvents();
		CoreBase.Game.CompetitionsManager.Added += EventsAddedHandler;
		CoreBase.Game.CompetitionsManager.Deleted += EventDeleteHandler;
		CoreBase.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
	}

	protected virtual void TopBackgroundSpacing()
	{
		AddChild(new VBorderSpacingControl(26));
	}

	protected virtual void TopBorderSpacing()
	{
		AddChild(new VBorderSpacingControl(16));
	}

	protected virtual void BottomBorderSpacing()
	{
		AddChild(new VBorderSpacingControl(16));
	}

	protected virtual void ScrollSpacing()
	{
		_scroll.AddChild(new VBorderSpacingControl(6));
	}

	/// <summary>
	/// Empty hook for subclasses, called right after the scroll is created.
	/// </summary>
	protected virtual void TopScrollBorder()
	{
	}

	/// <summary>
	/// Empty hook for subclasses, called after each special item with its index within the group
	/// and the group size.
	/// </summary>
	protected virtual void TopItemsBorder(int index, int total)
	{
	}

	/// <summary>
	/// Rebuilds from scratch: all children are removed and the map cleared, so no row from an
	/// earlier build survives.
	/// </summary>
	private void UpdateEvents()
	{
		CleanChilds();
		TopBorderSpacing();
		_events.Clear();
		int competitionsCount = GetCompetitionsCount();
		// The count includes entries of any status except Closed.
		if (competitionsCount > 0)
		{
			_scroll = AddChild<Scroll>();
			_scroll.Sticked = false;
			// Items hidden by scrolling are reported to ItemVisibleChangedHandler, and rendering
			// is disabled for invisible items.
			_scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
			_scroll.DisableInvisibleItems = true;
			TopScrollBorder();
			if (_type == CompetitionTabType.Special)
			{
				AddSpecialEvents();
			}
			else
			{
				AddCompetitionEvents();
			}
		}
		else
		{
			_messageBlock = AddChild(new MessageBlock(Language.DailyCompetitions_Dialog.NoDailyQuests));
			_messageBlock.IsFlexibleHeight = true;
		}
		BottomBorderSpacing();
		Update();
	}

	/// <summary>
	/// Example on the Special tab: two active Invaders entries, one Closed SkirmishDmg entry, an
	/// emperor present and no kingdom dignity give 2 + 1 = 3.
	/// </summary>
	private int GetCompetitionsCount()
	{
		int num = 0;
		foreach (KeyValuePair<int, CompetitionData> competition in CoreBase.Game.User.Competitions)
		{
			if (competition.Value.CompetitionStatus == CompetitionStatus.Closed)
			{
				continue;
			}
			if (_type == CompetitionTabType.Special)
			{
				if (IsSpecialViewableType(competition.Value.CompetitionsType))
				{
					num++;
				}
			}
			else if (IsCompetitionViewableType(competition.Value.CompetitionsType))
			{
				num++;
			}
		}
		if (_type == CompetitionTabType.Special)
		{
			IUser emperorUser = DataHelper.EmperorUser;
			if (emperorUser != null)
			{
				num++;
			}
			int kingdomDignityId = GetKingdomDignityId();
			if (kingdomDignityId != 0)
			{
				num++;
			}
		}
		return num;
	}

	private void AddSpecialEvents()
	{
		Dictionary<SpecialGroupType, CompetitionGroup> dictionary = new Dictionary<SpecialGroupType, CompetitionGroup>(SpecialGroupTypeComparerInstance)
		{
			{
				SpecialGroupType.Bonuses,
				new CompetitionGroup
				{
					Caption = Language.Common.Bonuses
				}
			},
			{
				SpecialGroupType.Monsters,
				new CompetitionGroup
				{
					Caption = Language.InvadersReport_Dialog.InvadersCaption
				}
			},
			{
				SpecialGroupType.Spirits,
				new CompetitionGroup
				{
					Caption = Language.Advisor.Spirit
				}
			}
		};
		foreach (KeyValuePair<int, CompetitionData> competition in CoreBase.Game.User.Competitions)
		{
			CompetitionData value = competition.Value;
			if (!IsSpecialViewableType(value.CompetitionsType))
			{
				continue;
			}
			SpecialGroupType specialGroupType = SpecialGroupType.Undefined;
			bool flag = false;
			switch (value.CompetitionsType)
			{
			// Construction-time and invader entries appear only while Active; the three types
			// below appear in any status.
			case CompetitionsType.BuildingConstructionTime:
				if (value.CompetitionStatus != CompetitionStatus.Active)
				{
					continue;
				}
				specialGroupType = SpecialGroupType.Bonuses;
				break;
			case CompetitionsType.Invaders:
				if (value.CompetitionStatus != CompetitionStatus.Active)
				{
					continue;
				}
				// Invaders at AncientRuins are grouped as Spirits, and invaders elsewhere are
				// grouped as Monsters.
				if (value.MonsterLocationKind == LocationKind.AncientRuins)
				{
					specialGroupType = SpecialGroupType.Spirits;
				}
				else
				{
					specialGroupType = SpecialGroupType.Monsters;
				}
				break;
			case CompetitionsType.SearchOutlaw:
			case CompetitionsType.SkirmishUnits:
			case CompetitionsType.SkirmishDmg:
				specialGroupType = SpecialGroupType.Bonuses;
				// Flagged entries are inserted at the front of the group list, and the group is
				// then sorted by remaining time.
				flag = true;
				break;
			default:
				continue;
			}
			if (dictionary.ContainsKey(specialGroupType))
			{
				if (flag)
				{
					dictionary[specialGroupType].Competitions.Insert(0, value);
				}
				else
				{
					dictionary[specialGroupType].Competitions.Add(value);
				}
			}
		}
		// Adding the emperor row before the group loop places it above every section.
		TryAddThroneBattleItem();
		foreach (KeyValuePair<SpecialGroupType, CompetitionGroup> item2 in dictionary)
		{
			CompetitionGroup value2 = item2.Value;
			DynamicControl dynamicControl = null;
			// The Bonuses section also carries the kingdom-dignity row, which alone is enough to
			// show the section when it has no competitions.
			if (item2.Key == SpecialGroupType.Bonuses)
			{
				dynamicControl = TryGetKingdomDignityControl();
			}
			if (dynamicControl == null && value2.Competitions.Count == 0)
			{
				continue;
			}
			_scroll.AddChild(IoCSetup.Resolve<CompetitionListSeparator>(value2.Caption, true));
			ScrollSpacing();
			if (dynamicControl != null)
			{
				_scroll.AddChild(dynamicControl);
			}
			// Ascending order puts the entry with the least remaining time first.
			value2.Competitions.Sort((CompetitionData a, CompetitionData b) => a.RemainingTime.CompareTo(b.RemainingTime));
			for (int i = 0; i < value2.Competitions.Count; i++)
			{
				CompetitionData competitionData = value2.Competitions[i];
				// Assigning through the indexer overwrites an earlier row with the same TimerId
				// instead of throwing.
				_events[competitionData.TimerId] = _scroll.AddChild(IoCSetup.Resolve<SpecialCompetitionListItemContainer>(competitionData));
				TopItemsBorder(i, value2.Competitions.Count);
			}
		}
	}

	private void TryAddThroneBattleItem()
	{
		IUser emperorUser = DataHelper.EmperorUser;
		if (emperorUser != null)
		{
			_scroll.AddChild<ThroneBattleSpecialEmperorItem>();
		}
	}

	/// <summary>
	/// Returns null when the user holds no kingdom dignity, which lets the caller skip the row.
	/// </summary>
	private DynamicControl TryGetKingdomDignityControl()
	{
		int kingdomDignityId = GetKingdomDignityId();
		if (kingdomDignityId == 0)
		{
			return null;
		}
		return new ThroneBattleKingdomDignityItem(kingdomDignityId);
	}

	/// <summary>
	/// Returns the first dignity id whose effect entry targets Kingdom. Ids missing from the
	/// dictionary are skipped, and 0 means none was found.
	/// </summary>
	private int GetKingdomDignityId()
	{
		foreach (int dignityId in CoreBase.Game.User.DignityIds)
		{
			CoreBase.Game.Dictionary.EffectDignities.TryGetValue(dignityId, out var value);
			if (value != null && value.TargetType == DignityTargetType.Kingdom)
			{
				return dignityId;
			}
		}
		return 0;
	}

	private void AddCompetitionEvents()
	{
		Dictionary<CompetitionStatus, CompetitionGroup> dictionary = new Dictionary<CompetitionStatus, CompetitionGroup>(EnumComparer.CompetitionStatus)
		{
			{
				CompetitionStatus.Active,
				new CompetitionGroup
				{
					Caption = Language.DailyCompetitions_Dialog.Active
				}
			},
			{
				CompetitionStatus.Announced,
				new CompetitionGroup
				{
					Caption = Language.DailyCompetitions_Dialog.Upcoming
				}
			},
			{
				CompetitionStatus.Done,
				new CompetitionGroup
				{
					Caption = Language.DailyCompetitions_Dialog.Ended
				}
			}
		};
		foreach (KeyValuePair<int, CompetitionData> competition in CoreBase.Game.User.Competitions)
		{
			CompetitionData value = competition.Value;
			CompetitionStatus competitionStatus = value.CompetitionStatus;
			// Only statuses with a group (Active, Announced, Done) are kept, so Closed entries are
			// dropped here.
			if (IsCompetitionViewableType(value.CompetitionsType) && (competitionStatus != CompetitionStatus.Done || value.CompetitionsType != CompetitionsType.BuildingConstructionTime) && dictionary.ContainsKey(competitionStatus))
			{
				dictionary[competitionStatus].Competitions.Add(value);
			}
		}
		foreach (KeyValuePair<CompetitionStatus, CompetitionGroup> item in dictionary)
		{
			CompetitionGroup value2 = item.Value;
			if (value2.Competitions.Count != 0)
			{
				// Sorts before rows are added, so each section lists the shortest remaining time
				// first.
				value2.Competitions.Sort((CompetitionData x, CompetitionData y) => x.RemainingTime.CompareTo(y.RemainingTime));
				_scroll.AddChild(IoCSetup.Resolve<CompetitionListSeparator>(value2.Caption, true));
				ScrollSpacing();
				foreach (CompetitionData competition2 in value2.Competitions)
				{
					CompetitionListItemContainer competitionListItemContainer = IoCSetup.Resolve<CompetitionListItemContainer>(competition2);
					_events[competition2.TimerId] = _scroll.AddChild(competitionListItemContainer);
				}
			}
		}
	}

	/// <summary>
	/// Accepts exactly the seven listed types; the special-tab types return false here.
	/// </summary>
	private bool IsCompetitionViewableType(CompetitionsType type)
	{
		if (type != CompetitionsType.Raid && type != CompetitionsType.ArtifactHunting && type != CompetitionsType.NewLocationsBattles && type != CompetitionsType.BoostPower && type != CompetitionsType.CreateTransport && type != CompetitionsType.ResearchAcademy && type != CompetitionsType.KillKopka)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Matches the five types handled by the switch in AddSpecialEvents.
	/// </summary>
	private bool IsSpecialViewableType(CompetitionsType type)
	{
		if (type != CompetitionsType.BuildingConstructionTime && type != CompetitionsType.Invaders && type != CompetitionsType.SearchOutlaw && type != CompetitionsType.SkirmishUnits && type != CompetitionsType.SkirmishDmg)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Any addition triggers a full rebuild; the added keys are not examined.
	/// </summary>
	private void EventsAddedHandler(List<int> keys)
	{
		UpdateEvents();
	}

	/// <summary>
	/// Rebuilds only if the deleted competition has a row on this tab.
	/// </summary>
	private void EventDeleteHandler(CompetitionData competitionData)
	{
		if (_events.ContainsKey(competitionData.TimerId))
		{
			UpdateEvents();
		}
	}

	/// <summary>
	/// Any status change triggers a full rebuild, because status decides both grouping and
	/// visibility.
	/// </summary>
	private void EventUpdateStatusHandler(CompetitionData competitionData)
	{
		UpdateEvents();
	}

	private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
	{
		// Only item containers react to visibility changes; other scroll children such as
		// separators are ignored.
		if (control is Assets.Core.Scripts.NGUIScripts.Dynamic.Panels.CompetitionsPanel.Controls.ICompetitionItemContainer competitionItemContainer)
		{
			if (isVisible)
			{
				competitionItemContainer.Enable();
			}
			else
			{
				competitionItemContainer.Disable();
			}
		}
	}
}
