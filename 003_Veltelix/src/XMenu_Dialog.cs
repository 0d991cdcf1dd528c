/// <summary>
/// Texts of the Menu_Dialog group. The first commit names no key for them, so each has a key of its own
/// above the keys the other groups use; the language file holds them all.
/// </summary>
public class XMenu_Dialog
{
    /// <summary>
    /// The constructor is empty and the class has no fields. Every text comes from the static
    /// Language.listId at the moment its property is read.
    /// </summary>
    public XMenu_Dialog()
    {
    }

    /// <summary>
    /// Keys run in property order, one step per property, from id20863 here to id20886 for
    /// Workshop.
    /// </summary>
    public string AboutGame
    {
        get
        {
            // No copy is kept, so each read returns whatever listId holds for the key at that
            // moment. If listId returns an object, the cast lets null through and fails here on a
            // value that is not a string.
            return (string)Language.listId["id20863"];
        }
    }

    public string Account
    {
        get
        {
            return (string)Language.listId["id20864"];
        }
    }

    public string Blacklist
    {
        get
        {
            return (string)Language.listId["id20865"];
        }
    }

    public string Bookmarks
    {
        get
        {
            return (string)Language.listId["id20866"];
        }
    }

    public string Craft
    {
        get
        {
            return (string)Language.listId["id20867"];
        }
    }

    /// <summary>
    /// Facebook, Forum, InContact, Instagram and Twitter here read id20868, id20869, id20873,
    /// id20874 and id20885. The Link_ properties of XMessage read other keys, id20929 to id20933.
    /// </summary>
    public string Facebook
    {
        get
        {
            return (string)Language.listId["id20868"];
        }
    }

    public string Forum
    {
        get
        {
            return (string)Language.listId["id20869"];
        }
    }

    public string Help
    {
        get
        {
            return (string)Language.listId["id20870"];
        }
    }

    public string Hero
    {
        get
        {
            return (string)Language.listId["id20871"];
        }
    }

    public string HowToPlay
    {
        get
        {
            return (string)Language.listId["id20872"];
        }
    }

    public string InContact
    {
        get
        {
            return (string)Language.listId["id20873"];
        }
    }

    public string Instagram
    {
        get
        {
            return (string)Language.listId["id20874"];
        }
    }

    public string Marches
    {
        get
        {
            return (string)Language.listId["id20875"];
        }
    }

    public string Navigation
    {
        get
        {
            return (string)Language.listId["id20876"];
        }
    }

    public string News
    {
        get
        {
            return (string)Language.listId["id20877"];
        }
    }

    public string PlayerProfile
    {
        get
        {
            return (string)Language.listId["id20878"];
        }
    }

    public string Rating
    {
        get
        {
            return (string)Language.listId["id20879"];
        }
    }

    public string Research
    {
        get
        {
            return (string)Language.listId["id20880"];
        }
    }

    /// <summary>
    /// RuneWorkshop and Workshop read separate keys, id20881 and id20886, so each language file can
    /// word the two entries differently.
    /// </summary>
    public string RuneWorkshop
    {
        get
        {
            return (string)Language.listId["id20881"];
        }
    }

    public string Settings
    {
        get
        {
            return (string)Language.listId["id20882"];
        }
    }

    public string Shaman
    {
        get
        {
            return (string)Language.listId["id20883"];
        }
    }

    public string Tasks
    {
        get
        {
            return (string)Language.listId["id20884"];
        }
    }

    public string Twitter
    {
        get
        {
            return (string)Language.listId["id20885"];
        }
    }

    /// <summary>
    /// Workshop takes the last key of the run. A new menu text needs a key that no other property
    /// reads, or both properties would return the same entry.
    /// </summary>
    public string Workshop
    {
        get
        {
            return (string)Language.listId["id20886"];
        }
    }
}
