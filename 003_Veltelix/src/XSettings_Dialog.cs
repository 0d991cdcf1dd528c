/// <summary>
/// Texts of the Settings_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XSettings_Dialog
{
    /// <summary>
    /// Like the other text groups, the instance keeps no fields; each getter fetches its entry from
    /// Language.listId anew on every call.
    /// </summary>
    public XSettings_Dialog()
    {
    }

    /// <summary>
    /// Keys id21324 to id21340 follow the listed order one by one, starting right after XSetHero's
    /// last key id21323, and XSpeedUpProcess_Dialog takes up from id21341.
    /// </summary>
    public string Animation
    {
        get
        {
            return (string)Language.listId["id21324"];
        }
    }

    public string AutoHidePanel
    {
        get
        {
            return (string)Language.listId["id21325"];
        }
    }

    public string DynamicShadows
    {
        get
        {
            return (string)Language.listId["id21326"];
        }
    }

    public string Effects
    {
        get
        {
            return (string)Language.listId["id21327"];
        }
    }

    public string GlobalMap
    {
        get
        {
            return (string)Language.listId["id21328"];
        }
    }

    public string Graphics
    {
        get
        {
            return (string)Language.listId["id21329"];
        }
    }

    public string LanguageChange
    {
        get
        {
            return (string)Language.listId["id21330"];
        }
    }

    public string March
    {
        get
        {
            return (string)Language.listId["id21331"];
        }
    }

    public string Music
    {
        get
        {
            return (string)Language.listId["id21332"];
        }
    }

    public string PushNotifications
    {
        get
        {
            return (string)Language.listId["id21333"];
        }
    }

    /// <summary>
    /// A text of its own under id21334, apart from the PushNotifications entry id21333 above it.
    /// </summary>
    public string PushNotificationsAreDisplayedAboveWindowsOfRunningProgramsTheyAreSupportedByManyAppsAndAnnounceAllImportantGameEvents
    {
        get
        {
            return (string)Language.listId["id21334"];
        }
    }

    public string SettingsToTakeEffectRestartApplication
    {
        get
        {
            return (string)Language.listId["id21335"];
        }
    }

    public string Sounds
    {
        get
        {
            return (string)Language.listId["id21336"];
        }
    }

    /// <summary>
    /// SoundsAndMusic has its own key id21337 and is not built from the Sounds and Music entries.
    /// </summary>
    public string SoundsAndMusic
    {
        get
        {
            return (string)Language.listId["id21337"];
        }
    }

    /// <summary>
    /// Tongue (id21338) and LanguageChange (id21330) are separate entries of listId.
    /// </summary>
    public string Tongue
    {
        get
        {
            return (string)Language.listId["id21338"];
        }
    }

    public string Water
    {
        get
        {
            return (string)Language.listId["id21339"];
        }
    }

    /// <summary>
    /// Win_Name appears in other groups too, under other keys (id21348 in XSpeedUpProcess_Dialog),
    /// so the same property name yields a different text depending on which group is read.
    /// </summary>
    public string Win_Name
    {
        get
        {
            return (string)Language.listId["id21340"];
        }
    }
}
