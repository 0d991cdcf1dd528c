/*
 * Totals the presents gained by the battle parties the current user may see, and shows one item
 * for each present id. The block hides itself when there are none. CreateControls merges the
 * records and adds the child items, while PreferableSize sets two fixed size parameters before
 * deferring to the base.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReportMailSoulsGain : ReportMailBattleBlock
{
    public ReportMailSoulsGain() : base("ResourceGain", false)
    {
    }

    public override Transform ContentTransform
    {
        get { return Find("content"); }
    }

    public override Point PreferableSize
    {
        get
        {
            _preferableSizeController.SetParameter("messageHeight", 0);
            _preferableSizeController.SetParameter("additionalHeight", 10);
            return base.PreferableSize;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var presentsFromRecords = new Dictionary<string, Data.PresentData>();
        var visibleParties = Mail.Battle.GetCurrentUserVisibleParties(Mail.IsAttackerMine);
        foreach (var party in visibleParties)
        {
            foreach (var p in party.Key.Presents.List)
            {
                // Records that share a PresentId are merged: the first is parsed from its data
                // into a new PresentData and later ones add their Value, so values 3 then 5 total
                // the parsed 3 plus 5.
                var key = p.PresentId;
                if (presentsFromRecords.ContainsKey(key))
                {
                    presentsFromRecords[key].Value += p.Value;
                }
                else
                {
                    presentsFromRecords[key] = new Data.PresentData(SimpleJson.JSON.Parse(p.GetData()));
                }
            }
        }

        if (presentsFromRecords.Count == 0)
        {
            // The block is hidden before any action text or children are set.
            Visible=false;
            return;
        }

        ActionText = Language.PantheonAes.Report_RewardKillingEnemyWarriors;

        foreach (var p in presentsFromRecords.Values)
        {
            this.AddChild<ReportMailGainItem>(IoCSetup.Resolve<ReportMailGainItem>(p,"ReportMailSoulGainItem"));
        }
    }
}
