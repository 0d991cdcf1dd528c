/// <summary>
/// Provides read-only strings for clan battle screens and messages, each getter looking up a fixed
/// key in Language.listId and casting the result to string. The class has no fields, so instances
/// are interchangeable, and since the lookup runs on every read, the table must hold these keys by
/// the time any property is used.
/// </summary>
public class XBattleOfClans{
    public string AllJarlsYourClanGetBonuses{
        get{
            return (string)Language.listId["id13367"];
        }
    }

    public string BattleOfClans_GlobalMap{
        get{
            return (string)Language.listId["id13371"];
        }
    }

    /// <summary>
    /// The _Chief and _Text variants for the victory competitions use neighbouring keys id13383 and
    /// id13382 but are read separately, so a screen needing both makes two lookups.
    /// </summary>
    public string BattleOfClansVictoryCompetitions_Chief{
        get{
            return (string)Language.listId["id13383"];
        }
    }

    public string BattleOfClansVictoryCompetitions_Text{
        get{
            return (string)Language.listId["id13382"];
        }
    }

    /// <summary>
    /// BattleOfOtherClans uses id16237, the highest key in this class; like the others, a null
    /// entry returns null and a non-string entry throws InvalidCastException on the cast.
    /// </summary>
    public string BattleOfOtherClans{
        get{
            return (string)Language.listId["id16237"];
        }
    }

    public string ClanBattleWillEndIn{
        get{
            return (string)Language.listId["id13366"];
        }
    }

    public string ClanOpponent{
        get{
            return (string)Language.listId["id13369"];
        }
    }

    public string ClanRivalWasDisbanded{
        get{
            return (string)Language.listId["id13434"];
        }
    }

    public string ClansBattleOverYouCannotRelocateYourTownHere{
        get{
            return (string)Language.listId["id13554"];
        }
    }

    public string CompetitionEndEarlReturnedHisKingdomUpNavigator{
        get{
            return (string)Language.listId["id13374"];
        }
    }

    public string Disbanded{
        get{
            return (string)Language.listId["id13564"];
        }
    }

    public string InForeignKingdom{
        get{
            return (string)Language.listId["id13547"];
        }
    }

    public string InHomeAndForeignKingdoms{
        get{
            return (string)Language.listId["id13548"];
        }
    }

    public string OnslaughtCancelledKBattleClansFinished{
        get{
            return (string)Language.listId["id13565"];
        }
    }

    public string PlaceWhereCityLocatedUntilYourTransferAnotherKingdom{
        get{
            return (string)Language.listId["id13370"];
        }
    }

    /// <summary>
    /// The text is handed back exactly as stored, with no formatting or trimming here, so any
    /// substitution into it is left to the caller.
    /// </summary>
    public string ScreenBonusWinBattleOfClans_Text{
        get{
            return (string)Language.listId["id13379"];
        }
    }

    public string YouCanAttackJarlsAnotherKingdomIfTheyAreClanMembers{
        get{
            return (string)Language.listId["id13566"];
        }
    }

    public string YouCanNotMoveYourCityHereBattleClansEndFiveMin{
        get{
            return (string)Language.listId["id13553"];
        }
    }

    public string YouCanUseRelocateYourTownHereTimeDuringClansBattle{
        get{
            return (string)Language.listId["id13435"];
        }
    }

    public string YourClan{
        get{
            return (string)Language.listId["id13368"];
        }
    }

    public string YourKingdomShallEstablishedMoreDaysAndMustPower{
        get{
            return (string)Language.listId["id13375"];
        }
    }
}
