/*
 * Shows one message in a prefab-backed control and reports a preferred size that follows the
 * height of that message. The text lives in an EZData property, so setting Text updates whatever
 * the prefab binds to it; the first constructor fills in a fixed language string, and the second
 * takes the text from the caller.
 */
using UnityEngine;

public class KingdomsCompetitionIsNotParticipateBlock : DynamicControl
{
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public KingdomsCompetitionIsNotParticipateBlock(bool info, string prefabName = "Competitions/Kingdom/KingdomsCompetitionIsNotParticipateBlock")
        : base(prefabName)
    {
        Text = Language.KingdomsWar.YourKingdomNotTakePartInCompetitionBecouseYoursKingdomYoung;
    }

    public KingdomsCompetitionIsNotParticipateBlock(string text, bool info,
        string prefabName = "Competitions/Kingdom/KingdomsCompetitionIsNotParticipateBlock") : base(prefabName)
    {
        Text = text;
    }

    public EZData.Property<string> TextProperty
    {
        get
        {
            return this._privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return this.TextProperty.GetValue();
        }
        set
        {
            this.TextProperty.SetValue(value);
        }
    }

    public override Point PreferableSize
    {
        get
        {
            Bounds relativeBounds = NGUIMath.CalculateRelativeWidgetBounds(Find("Text"));
            int messageHeight = (int)relativeBounds.size.y;
            // The Text widget's height is truncated to int (37.8 becomes 37) and handed to the
            // size controller before base.PreferableSize runs, so the returned size reflects the
            // current message.
            _preferableSizeController.SetParameter("messageHeight", messageHeight);
            return base.PreferableSize;
        }
    }
}
