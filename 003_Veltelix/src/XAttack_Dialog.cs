/// <summary>
/// Exposes read-only text for an attack dialog: every property indexes the shared Language.listId
/// table with a fixed key and casts the entry to string. The class keeps no state of its own, so
/// any instance returns the same text, and each read looks the key up again, so an entry changed in
/// the table shows up on the next read.
/// </summary>
public class XAttack_Dialog{
    public string Amount{
        get{
            // A null entry comes back as null from the cast, and an entry that is not a string
            // makes the cast throw InvalidCastException; every getter in this class shares that
            // behaviour.
            return (string)Language.listId["id1304"];
        }
    }

    public string ArmyLedByHeroReceivesAdditionalBonuses{
        get{
            return (string)Language.listId["id1303"];
        }
    }

    public string Capacity{
        get{
            return (string)Language.listId["id1305"];
        }
    }

    public string FantomItemActivated{
        get{
            return (string)Language.listId["id8092"];
        }
    }

    public string FormationOfTroop{
        get{
            return (string)Language.listId["id2317"];
        }
    }

    public string GoldCapacity{
        get{
            return (string)Language.listId["id7541"];
        }
    }

    public string HeroOrDoubleOnMarch{
        get{
            return (string)Language.listId["id15401"];
        }
    }

    public string HeroOrFantomNotInTown{
        get{
            return (string)Language.listId["id8091"];
        }
    }

    public string Level{
        get{
            return (string)Language.listId["id1302"];
        }
    }

    public string LevelOfHero{
        get{
            return (string)Language.listId["id2741"];
        }
    }

    public string Number{
        get{
            return (string)Language.listId["id2744"];
        }
    }

    public string Troop{
        get{
            return (string)Language.listId["id2743"];
        }
    }

    public string TroopLedByHeroGetsAdditionalBonusesToCharacteristics{
        get{
            return (string)Language.listId["id2742"];
        }
    }

    /// <summary>
    /// Win_Name here reads key id1301, while XBank_Dialog.Win_Name reads id3449, so the same member
    /// name yields different text depending on which dialog class is used.
    /// </summary>
    public string Win_Name{
        get{
            return (string)Language.listId["id1301"];
        }
    }

    public string Win_Name_Espionage{
        get{
            return (string)Language.listId["id7538"];
        }
    }

    public string YourHeroIsOnMarchAndCantLeadThisTroop{
        get{
            return (string)Language.listId["id2745"];
        }
    }

    public string YourHeroIsOnTheMarch{
        get{
            return (string)Language.listId["id1306"];
        }
    }
}
