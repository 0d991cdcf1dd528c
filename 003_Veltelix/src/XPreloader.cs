/*
 * Supplies the preloader texts. A few strings are read from Language.listId by key on every
 * access. A tip list is built on first access into a JSONArray and cached for the life of the
 * instance.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using Random = UnityEngine.Random;

public class XPreloader
{
    private JSONArray _PhrasesAnDTips;
    
    public string AlreadyHaveGamingAccount
    {
        get
        {
            return (string)Language.listId["id13805"];
        }
    }
    
    public string JoinUs
    {
        get
        {
            return (string)Language.listId["id13803"];
        }
    }
    
    public string NowOnline
    {
        get
        {
            return (string)Language.listId["id13804"];
        }
    }
    
    public JSONArray PhrasesAnDTips
    {
        get
        {
            // While _PhrasesAnDTips is null the list is built. After that, the same array is
            // returned without calling AddRange again.
            if (this._PhrasesAnDTips == null)
            {
                this._PhrasesAnDTips = new JSONArray();
                // Thirteen consecutive keys, id13691 to id13703, joined into one comma-separated
                // argument. The next key, id13704, is read separately by
                // WarningDownloadingGameFirstStartCanSlow.
                Language.AddRange(this._PhrasesAnDTips, "id13691"+","+"id13692"+","+"id13693"+","+"id13694"+","+"id13695"+","+"id13696"+","+"id13697"+","+"id13698"+","+"id13699"+","+"id13700"+","+"id13701"+","+"id13702"+","+"id13703");
            }
            return this._PhrasesAnDTips;
        }
    }
    
    public string WarningDownloadingGameFirstStartCanSlow
    {
        get
        {
            return (string)Language.listId["id13704"];
        }
    }
}
