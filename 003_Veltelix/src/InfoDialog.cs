/*
 * Location information dialog whose caption and body depend on the "location" entry in the panel
 * data. Special revenge locations get the bonus caption and all others get the gold mine caption.
 * Gold mine and special revenge locations show the elapsed time plus their KvK blocks. Anything
 * else, including missing data, falls back to a plain text block.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class InfoDialog : CompactDialog
{
    #region ClassMethods

    public InfoDialog()
        : base("EmptyDialogWithShading")
    {
    }

    #endregion ClassMethods

    #region Methods

    protected override void CreateControls()
    {
        base.CreateControls();

        // Stays null when the panel has no Data, which sends the body to the TextInfoContent
        // branch.
        Data.LocationData locationData = null;

        if (Data != null)
        {
            locationData = Data.Get<Data.LocationData>("location");
        }

        if (DataHelper.IsSpecialRevengeLocation(locationData))
        {
            AddCompactControl(AddChild(new DialogCaptionControl(Language.Locations_Dialog.BonusLocation)));
        }
        else
        {
            AddCompactControl(AddChild(new DialogCaptionControl(Language.Locations_Dialog.InfoGoldMine_TextCaption)));
        }

        ModalBackground bg = AddChild<ModalBackground>(new ModalBackground());

        AddTopSpacing(bg);

        // A location can pass both tests. In that case the gold mine KvK block and the revenge
        // block are both added, in that order.
        if (locationData != null && (locationData.Type == LocationType.WorldGoldMine || DataHelper.IsSpecialRevengeLocation(locationData)))
        {
            AddCompactControl(bg.AddChild(IoCSetup.Resolve<WorldGoldMineTimeEllapsedControl>(locationData)));
            AddSmallSpacing(bg);

            if (locationData.Type == LocationType.WorldGoldMine)
            {
                AddCompactControl(bg.AddChild(new WorldGoldMineKvKInfoBlock()));
            }

            if (DataHelper.IsSpecialRevengeLocation(locationData))
            {
                AddCompactControl(bg.AddChild(IoCSetup.Resolve<WorldMineKvKRevengeInfoBlock>()));
            }
        }
        else
        {
            AddCompactControl(bg.AddChild(IoCSetup.Resolve<TextInfoContent>()));
        }

        AddBottomSpacing(bg);
    }

#pragma warning disable 672
    /// <summary>
    /// Overridable spacing hooks: a top spacer of 7, a small spacer of 7 and a bottom border of 20.
    /// </summary>
    protected virtual void AddTopSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(7)));
    }

    protected virtual void AddSmallSpacing(DynamicControl bg)
    {
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(7)));
    }

    protected virtual void AddBottomSpacing(DynamicControl layout)
    {
        AddCompactControl(layout.AddChild(new VBottomBorderSpacingControl(20)));
    }
#pragma warning restore 672

    #endregion Methods
}
