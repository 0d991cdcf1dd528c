/// <summary>
/// Supplies the text for the hero dialog: tabs, equipment slot names, energy and level messages,
/// naming prompts and skill-tab captions. Each property reads Language.listId under a fixed key at
/// the moment it is accessed and casts the entry to string. The class keeps no fields, so its
/// output always matches the table's current contents. Similar-looking names are backed by distinct
/// keys.
/// </summary>
public class XPalaceWarrior_Dialog
{
	public string ChangeHeroAppearance
	{
		get
		{
			return (string)Language.listId["id2595"];
		}
	}

	public string ChangeHeroName
	{
		get
		{
			return (string)Language.listId["id2588"];
		}
	}

	public string Connected_Win_Name
	{
		get
		{
			return (string)Language.listId["id2600"];
		}
	}

	/// <summary>
	/// This caption uses its own key, separate from Connected_Win_Name, so renaming and the general
	/// connected window can show different titles.
	/// </summary>
	public string Connected_Win_Name_ChangeName
	{
		get
		{
			return (string)Language.listId["id3331"];
		}
	}

	public string EmptyHeroSkillsStats
	{
		get
		{
			return (string)Language.listId["id11877"];
		}
	}

	public string EnergyOfHero
	{
		get
		{
			return (string)Language.listId["id2596"];
		}
	}

	public string EnterHeroNameOrUseExist
	{
		get
		{
			return (string)Language.listId["id11879"];
		}
	}

	public string HeroHaveMaxEnergy
	{
		get
		{
			return (string)Language.listId["id12610"];
		}
	}

	public string HeroNameNoMoreText
	{
		get
		{
			return (string)Language.listId["id11880"];
		}
	}

	public string HeroReachMaxLevel
	{
		get
		{
			return (string)Language.listId["id8110"];
		}
	}

	/// <summary>
	/// This is a separate entry from HeroReachMaxLevel, so the two variants are translated
	/// independently.
	/// </summary>
	public string HeroReachMaxLevelWithWosklZnak
	{
		get
		{
			return (string)Language.listId["id8115"];
		}
	}

	/// <summary>
	/// These three tab captions use keys that differ from TabMainSkills and TabInvadersSkills on
	/// the hero skills screen. Editing one set leaves the other unchanged.
	/// </summary>
	public string HerosSkillsTab
	{
		get
		{
			return (string)Language.listId["id12593"];
		}
	}

	public string InvadersTabSkills
	{
		get
		{
			return (string)Language.listId["id12592"];
		}
	}

	public string MainTabSkills
	{
		get
		{
			return (string)Language.listId["id12591"];
		}
	}

	public string MaxHeroEnergy
	{
		get
		{
			return (string)Language.listId["id8109"];
		}
	}

	/// <summary>
	/// Only the prompt text is returned. No limit on the length of a name is enforced here.
	/// </summary>
	public string NameOfHeroUpTo20Symbols
	{
		get
		{
			return (string)Language.listId["id2601"];
		}
	}

	public string PlayerHas
	{
		get
		{
			return (string)Language.listId["id2602"];
		}
	}

	public string PointsOfSkills
	{
		get
		{
			return (string)Language.listId["id2599"];
		}
	}

	public string ResetSkills
	{
		get
		{
			return (string)Language.listId["id12611"];
		}
	}

	/// <summary>
	/// Each equipment slot has its own key. Decoration1 and Decoration2 are distinct entries and
	/// are not one shared label.
	/// </summary>
	public string Slot_Armor
	{
		get
		{
			return (string)Language.listId["id2592"];
		}
	}

	public string Slot_Boots
	{
		get
		{
			return (string)Language.listId["id2591"];
		}
	}

	public string Slot_Decoration1
	{
		get
		{
			return (string)Language.listId["id2593"];
		}
	}

	public string Slot_Decoration2
	{
		get
		{
			return (string)Language.listId["id2594"];
		}
	}

	public string Slot_Helmet
	{
		get
		{
			return (string)Language.listId["id2590"];
		}
	}

	public string Slot_Weapon
	{
		get
		{
			return (string)Language.listId["id2589"];
		}
	}

	public string Tab_Hero
	{
		get
		{
			return (string)Language.listId["id2587"];
		}
	}

	public string Tab_Info
	{
		get
		{
			return (string)Language.listId["id2586"];
		}
	}

	public string TextForSkillPoints
	{
		get
		{
			return (string)Language.listId["id11878"];
		}
	}

	public string WillBeAvailableOnReachingLevel
	{
		get
		{
			return (string)Language.listId["id11881"];
		}
	}

	public string WithHelpOfItemRenamingHeroYouCanAtAnyMomentChangeNameOfYourHero
	{
		get
		{
			return (string)Language.listId["id2603"];
		}
	}

	/// <summary>
	/// This message has a key of its own, separate from HeroHaveMaxEnergy, so the stamina and
	/// energy messages can be worded differently.
	/// </summary>
	public string YourHeroStaminaReachedMaximum
	{
		get
		{
			return (string)Language.listId["id12609"];
		}
	}
}
