/*
 * Supplies the clan store dialog's display text. Each property reads a fixed key from the shared
 * Language.listId table and casts the result to string. Nothing is cached, so every read does a
 * fresh lookup and reflects whatever the table holds at that moment.
 */
using UnityEngine;

/// <summary>
/// Holds no fields and no state. Instances are interchangeable, and correct output depends only on
/// Language.listId being filled before any getter runs.
/// </summary>
public class XClanStore_Dialog
{
	/// <summary>
	/// Every getter follows one pattern: index by a literal key, then cast. A stored value that is
	/// not a string makes the cast throw instead of returning text.
	/// </summary>
	public string Action
	{
		get
		{
			return (string)Language.listId["id5857"];
		}
	}

	public string Added
	{
		get
		{
			return (string)Language.listId["id12587"];
		}
	}

	public string AtTheMomentThereAreNoAvailableItemsButYouCanProcureThemFromTheItemCatalogue
	{
		get
		{
			return (string)Language.listId["id5850"];
		}
	}

	public string ClanPurchaseHistory
	{
		get
		{
			return (string)Language.listId["id5839"];
		}
	}

	public string ClanStore
	{
		get
		{
			return (string)Language.listId["id5836"];
		}
	}

	public string Cost
	{
		get
		{
			return (string)Language.listId["id5846"];
		}
	}

	public string Date
	{
		get
		{
			return (string)Language.listId["id5855"];
		}
	}

	/// <summary>
	/// These long property names are the identifiers callers bind to. Renaming one breaks those
	/// callers, while the text itself changes only through the language table.
	/// </summary>
	public string InTheClanStoreAnyMemberOfTheClanCanUseTheirProwessPointsToPurchaseItemsProcuredForThemFromTheItemCatalogueByTheClanChiefOrElders
	{
		get
		{
			return (string)Language.listId["id5860"];
		}
	}

	public string InTheStore
	{
		get
		{
			return (string)Language.listId["id5843"];
		}
	}

	public string InThisSectionThe4thAnd5thRankPlayersClanChiefAndEldersCanProcureItemsUsingLoyaltyPointsAfterWhichOtherClanMembersCanPurchaseTheseItemsInTheClanStoreForProwessPoints
	{
		get
		{
			return (string)Language.listId["id5858"];
		}
	}

	public string ItemAddedToStore
	{
		get
		{
			return (string)Language.listId["id5853"];
		}
	}

	public string ItemCatalogue
	{
		get
		{
			return (string)Language.listId["id5840"];
		}
	}

	public string ItemPurchasedFromStore
	{
		get
		{
			return (string)Language.listId["id5854"];
		}
	}

	public string NewItemsAreAddedToTheClanStoreFromTheCatalogueByTheDecisionOf4thAnd5thRankPlayersInExchangeForLoyaltyPoints_OnceAddedThoseItemsMayBePurchasedWithProwessPointsByAllClanMembers
	{
		get
		{
			return (string)Language.listId["id5837"];
		}
	}

	public string NoItemsAvailableAtTheMoment
	{
		get
		{
			return (string)Language.listId["id5849"];
		}
	}

	public string Number
	{
		get
		{
			return (string)Language.listId["id5845"];
		}
	}

	public string PlayerName
	{
		get
		{
			return (string)Language.listId["id5856"];
		}
	}

	public string Procurement
	{
		get
		{
			return (string)Language.listId["id5844"];
		}
	}

	/// <summary>
	/// Added and Purchased use keys from a different numeric range than their neighbours. Check
	/// them against the language table when editing.
	/// </summary>
	public string Purchased
	{
		get
		{
			return (string)Language.listId["id12588"];
		}
	}

	public string PurchaseItem
	{
		get
		{
			return (string)Language.listId["id5851"];
		}
	}

	public string Store
	{
		get
		{
			return (string)Language.listId["id5838"];
		}
	}

	public string ThisSectionDisplaysItemsProcuredForTheClanStoreAsWellAsItemsPurchasedByJarls
	{
		get
		{
			return (string)Language.listId["id5852"];
		}
	}

	public string WhatsThis
	{
		get
		{
			return (string)Language.listId["id5842"];
		}
	}

	public string YetWasntMadeAnyPurchase
	{
		get
		{
			return (string)Language.listId["id6291"];
		}
	}

	public string YouCanAddToLoyaltyPointsByCompletingClanTasksAndByHelpingYourFellowClansmen
	{
		get
		{
			return (string)Language.listId["id5859"];
		}
	}

	public string YouCanGetProwessPointsByCompletingClanTasksAndByHelpingYourFellowClansmen
	{
		get
		{
			return (string)Language.listId["id5861"];
		}
	}

	/// <summary>
	/// This getter uses the same lookup as the rest, so a key missing from the table fails here
	/// just as it would in any other getter.
	/// </summary>
	public string YouHave
	{
		get
		{
			return (string)Language.listId["id5848"];
		}
	}
}
