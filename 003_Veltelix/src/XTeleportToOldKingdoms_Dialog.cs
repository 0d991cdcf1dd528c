/// <summary>
/// Exposes the teleport dialog's text as read-only string properties. Each property looks up one
/// fixed key in Language.listId and casts the stored value to string. The class holds no fields and
/// keeps no cache, so every read performs a fresh lookup and returns whatever Language.listId holds
/// at that moment. The properties are ordered alphabetically by name rather than by key, so related
/// keys are spread through the class.
/// </summary>
public class XTeleportToOldKingdoms_Dialog
{
	public string AfterUpPalaceLeveYouCanMoveAnotherKingdomWithHelpItem
	{
		get
		{
			return (string)Language.listId["id15638"];
		}
	}

	/// <summary>
	/// This key, id16580, lies outside the id15612 to id15715 range that every other property in
	/// the class reads from.
	/// </summary>
	public string AttackFailReasonsInfoDialogCity
	{
		get
		{
			return (string)Language.listId["id16580"];
		}
	}

	public string CityWillMovedKingdomSureWantChangeKingdom
	{
		get
		{
			return (string)Language.listId["id15612"];
		}
	}

	/// <summary>
	/// The _Question variant reads id15615, three above its base property's id15612; keys id15613
	/// and id15614 are not referenced anywhere in this class.
	/// </summary>
	public string CityWillMovedKingdomSureWantChangeKingdom_Question
	{
		get
		{
			return (string)Language.listId["id15615"];
		}
	}

	public string ConditionsResettlement
	{
		get
		{
			return (string)Language.listId["id15635"];
		}
	}

	public string ConditionsResettlementCaption
	{
		get
		{
			return (string)Language.listId["id15617"];
		}
	}

	/// <summary>
	/// Paragraph1 through Paragraph8 read the consecutive keys id15619 to id15626 in order,
	/// directly after the caption (id15617) and its _Possible line (id15618). A ninth paragraph
	/// cannot take id15627 because MoveCitiesAndChangeKingdom already reads that key.
	/// </summary>
	public string ConditionsResettlementCaption_Paragraph1
	{
		get
		{
			return (string)Language.listId["id15619"];
		}
	}

	public string ConditionsResettlementCaption_Paragraph2
	{
		get
		{
			return (string)Language.listId["id15620"];
		}
	}

	public string ConditionsResettlementCaption_Paragraph3
	{
		get
		{
			return (string)Language.listId["id15621"];
		}
	}

	public string ConditionsResettlementCaption_Paragraph4
	{
		get
		{
			return (string)Language.listId["id15622"];
		}
	}

	public string ConditionsResettlementCaption_Paragraph5
	{
		get
		{
			return (string)Language.listId["id15623"];
		}
	}

	public string ConditionsResettlementCaption_Paragraph6
	{
		get
		{
			return (string)Language.listId["id15624"];
		}
	}

	public string ConditionsResettlementCaption_Paragraph7
	{
		get
		{
			return (string)Language.listId["id15625"];
		}
	}

	public string ConditionsResettlementCaption_Paragraph8
	{
		get
		{
			return (string)Language.listId["id15626"];
		}
	}

	public string ConditionsResettlementCaption_Possible
	{
		get
		{
			return (string)Language.listId["id15618"];
		}
	}

	public string ConditionsUnderWhichCityCanNotTransferred
	{
		get
		{
			return (string)Language.listId["id15636"];
		}
	}

	public string CostRelocationCaption
	{
		get
		{
			return (string)Language.listId["id15628"];
		}
	}

	public string CostRelocationCaption_Text
	{
		get
		{
			return (string)Language.listId["id15629"];
		}
	}

	/// <summary>
	/// This property, its _Question variant and DoNotShowThisMessage read the adjacent keys
	/// id15682, id15683 and id15684.
	/// </summary>
	public string DoesNotBattleMovedAfterAnnouncCompetitionAttackNotGivePoints
	{
		get
		{
			return (string)Language.listId["id15682"];
		}
	}

	public string DoesNotBattleMovedAfterAnnouncCompetitionAttackNotGivePoints_Question
	{
		get
		{
			return (string)Language.listId["id15683"];
		}
	}

	public string DoNotShowThisMessage
	{
		get
		{
			return (string)Language.listId["id15684"];
		}
	}

	public string InThisKingdomYourCity
	{
		get
		{
			return (string)Language.listId["id15653"];
		}
	}

	public string ItemAllowsYouMoveAnotherKingdom
	{
		get
		{
			return (string)Language.listId["id15630"];
		}
	}

	/// <summary>
	/// The _Way and _Text1 lines read id15631 and id15632, right after their base key id15630, even
	/// though the class lists _Text1 first.
	/// </summary>
	public string ItemAllowsYouMoveAnotherKingdom_Text1
	{
		get
		{
			return (string)Language.listId["id15632"];
		}
	}

	public string ItemAllowsYouMoveAnotherKingdom_Way
	{
		get
		{
			return (string)Language.listId["id15631"];
		}
	}

	public string ItemNotAvailableNoEmptyPlaceinKingdom
	{
		get
		{
			return (string)Language.listId["id15641"];
		}
	}

	public string MoveBtn
	{
		get
		{
			return (string)Language.listId["id15616"];
		}
	}

	public string MoveCitiesAndChangeKingdom
	{
		get
		{
			return (string)Language.listId["id15627"];
		}
	}

	public string NotEnoughSpace
	{
		get
		{
			return (string)Language.listId["id15633"];
		}
	}

	public string NotEnoughSpace_Text
	{
		get
		{
			return (string)Language.listId["id15634"];
		}
	}

	/// <summary>
	/// The _Text and _Question variants read id15714 and id15715, so the base, text and question
	/// keys are consecutive even though the properties are listed alphabetically.
	/// </summary>
	public string YouAreGoingMoveIntoThisKingdom
	{
		get
		{
			return (string)Language.listId["id15713"];
		}
	}

	public string YouAreGoingMoveIntoThisKingdom_Question
	{
		get
		{
			return (string)Language.listId["id15715"];
		}
	}

	public string YouAreGoingMoveIntoThisKingdom_Text
	{
		get
		{
			return (string)Language.listId["id15714"];
		}
	}

	public string YouCanMoveThisKingdomWithHelpItem
	{
		get
		{
			return (string)Language.listId["id15639"];
		}
	}

	public string YouCanUseItemInThisKingdomThrough
	{
		get
		{
			return (string)Language.listId["id15640"];
		}
	}

	public string YouMovedKingdomAnnouncementCompetition
	{
		get
		{
			return (string)Language.listId["id15666"];
		}
	}

	public string YouMovedThisKingdomAfterAnnouncCompetitionPersonalPointwilNotAccrued
	{
		get
		{
			return (string)Language.listId["id15681"];
		}
	}

	public string YouWillAbleMoveAnotherKingdomWithHelpItem
	{
		get
		{
			return (string)Language.listId["id15637"];
		}
	}
}
