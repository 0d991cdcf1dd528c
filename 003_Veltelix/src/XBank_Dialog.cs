/// <summary>
/// Supplies read-only labels for a bank and offers dialog, each property fetching one entry from
/// Language.listId by a fixed key and casting it to string. Nothing is cached or stored on the
/// instance, so the getters depend only on the shared table holding these keys by the time they are
/// read, and each call reflects the table's current contents.
/// </summary>
public class XBank_Dialog{
    public string BestOfferForWiseJarl{
        get{
            return (string)Language.listId["id3452"];
        }
    }

    public string BonusGold{
        get{
            return (string)Language.listId["id7837"];
        }
    }

    /// <summary>
    /// Connected_Win_Name_Items and Connected_Win_Name_LucrativeOffer use separate keys, so each
    /// title can differ from Win_Name and from the other.
    /// </summary>
    public string Connected_Win_Name_Items{
        get{
            return (string)Language.listId["id3455"];
        }
    }

    public string Connected_Win_Name_LucrativeOffer{
        get{
            return (string)Language.listId["id5864"];
        }
    }

    public string ConnectingToThePaymentServer{
        get{
            return (string)Language.listId["id11363"];
        }
    }

    public string ForFree{
        get{
            return (string)Language.listId["id3461"];
        }
    }

    /// <summary>
    /// A null entry comes back as null through the cast, and a non-string entry makes it throw
    /// InvalidCastException, so every getter in this class fails the same way on a bad entry.
    /// </summary>
    public string ForYouOnlyJarlN{
        get{
            return (string)Language.listId["id5868"];
        }
    }

    public string Gold{
        get{
            return (string)Language.listId["id13343"];
        }
    }

    public string GoldAndItems{
        get{
            return (string)Language.listId["id13345"];
        }
    }

    public string Items{
        get{
            return (string)Language.listId["id13344"];
        }
    }

    public string MoreInfoOnItemBonuses{
        get{
            return (string)Language.listId["id11437"];
        }
    }

    public string Offer{
        get{
            return (string)Language.listId["id15710"];
        }
    }

    public string OfferListCanRefreshOver{
        get{
            return (string)Language.listId["id8085"];
        }
    }

    public string OldPrice{
        get{
            return (string)Language.listId["id3456"];
        }
    }

    public string PleaseChoosePreferredPaymentMethod{
        get{
            return (string)Language.listId["id13336"];
        }
    }

    public string Power{
        get{
            return (string)Language.listId["id224"];
        }
    }

    public string Profit{
        get{
            return (string)Language.listId["id13359"];
        }
    }

    public string RefreshListForNewOffers{
        get{
            return (string)Language.listId["id8084"];
        }
    }

    /// <summary>
    /// RefreshListForNewOffers_Refresh has its own key, id12028, separate from
    /// RefreshListForNewOffers at id8084, so changing one text in the table leaves the other
    /// untouched.
    /// </summary>
    public string RefreshListForNewOffers_Refresh{
        get{
            return (string)Language.listId["id12028"];
        }
    }

    public string Remained{
        get{
            return (string)Language.listId["id3451"];
        }
    }

    public string ShowAllItems{
        get{
            return (string)Language.listId["id5805"];
        }
    }

    public string SpecialBonus{
        get{
            return (string)Language.listId["id5804"];
        }
    }

    public string SpecialOffer{
        get{
            return (string)Language.listId["id3450"];
        }
    }

    public string ThisOfferContains{
        get{
            return (string)Language.listId["id13337"];
        }
    }

    /// <summary>
    /// ThisOfferContains_Gold reads its own key, id13338, rather than building on ThisOfferContains
    /// at id13337, so the two texts are edited separately and no getter composes text from another.
    /// </summary>
    public string ThisOfferContains_Gold{
        get{
            return (string)Language.listId["id13338"];
        }
    }

    public string ThisOfferOnlyConsistsOfGold{
        get{
            return (string)Language.listId["id8161"];
        }
    }

    public string VikingsCofferGold{
        get{
            return (string)Language.listId["id13346"];
        }
    }

    public string VipPoints{
        get{
            return (string)Language.listId["id223"];
        }
    }

    public string Win_Name{
        get{
            return (string)Language.listId["id3449"];
        }
    }

    public string YouAlsoGet{
        get{
            return (string)Language.listId["id12029"];
        }
    }
}
