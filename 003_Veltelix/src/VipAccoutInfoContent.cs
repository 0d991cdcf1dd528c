/*
 * Shows one expandable tile per VIP level from the game dictionary inside a Scroll. When the
 * user's VIP is active, the tile for the current level is expanded and all others collapsed;
 * otherwise every tile is collapsed. After one frame the scroll moves to the summed height of
 * collapsed tiles below the current level. Tile clicks go to ShowMoreHandler, which uses _tiles,
 * kept in dictionary order, to compute a new scroll offset.
 */
using System.Collections.Generic;

public class VipAccoutInfoContent : VerticalDynamicContent
{
    private Scroll _scroll;
    private List<VipMoreInfoTile> _tiles;

    public VipAccoutInfoContent() : base("EmptyControl", 768) {
    }

    protected virtual void AddUpSpacing() {
        this.AddChild(new SpacingControl(0, 5));
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddUpSpacing();

        _scroll = new Scroll();
        this.AddChild(_scroll);
        _tiles = new List<VipMoreInfoTile>();
        // Sums the heights of collapsed tiles whose level Id is below the user's level; e.g.
        // current level 3 with levels 1 and 2 collapsed at 100 each gives 200.
        int scrollShift = 0;
        bool hasVip = CoreBase.Game.User.VipStatusData.Status == VipStatusType.Active;
        int currentVipLevel = CoreBase.Game.User.VipStatusData.Id;
        foreach (KeyValuePair<int, VipLevel> vipLevel in CoreBase.Game.Dictionary.VipLevels)
        {
            VipMoreInfoTile vipMoreInfoTile = IoCSetup.Resolve<VipMoreInfoTile>(vipLevel.Value.Id);
            vipMoreInfoTile.ClickShowHandler += ShowMoreHandler;

            _scroll.AddChild(vipMoreInfoTile);

            _tiles.Add(vipMoreInfoTile);

            // With VIP inactive no tile is shown, but heights of lower levels are still summed, so
            // the scroll still moves toward the user's level.
            if (hasVip && vipLevel.Value.Id == currentVipLevel)
            {
                vipMoreInfoTile.ForceShow();
            }
            else
            {
                vipMoreInfoTile.ForceHide();
                
                if (vipLevel.Value.Id < currentVipLevel)
                {
                    scrollShift += vipMoreInfoTile.TileHeight;
                }
            }
        }

        // Deferred one frame and preceded by _scroll.Update, so MaxScrollAbsolutePosition reflects
        // the newly added tiles.
        Helper.Wait1Frame(() =>
        {
            _scroll.Update();
            // Clamped to the scroll's maximum; e.g. shift 500 with max 320 scrolls to 320.
            _scroll.ScrollToPosition(scrollShift > _scroll.MaxScrollAbsolutePosition ? _scroll.MaxScrollAbsolutePosition : scrollShift);
        });
    }

    public override void Clean()
    {
        base.Clean();

        // _tiles is null until CreateControls has run.
        if (_tiles != null) {
            _tiles.Clear();
        }
    }

    private void ShowMoreHandler(int index, bool isShow)
    {
        Helper.Wait1Frame(() =>
        {
            _scroll.Update();

            // On collapse the scroll is only refreshed and its position is left as is.
            if (!isShow) return;

            int scrollShift = 0;
            // Sums the first index-1 tiles; e.g. index 3 adds tiles 0 and 1, and index 0 or 1
            // gives 0.
            for (int i = 0; i < index - 1; i++)
            {
                scrollShift += _tiles[i].TileHeight;
            }
            
            _scroll.ScrollToPosition(scrollShift > _scroll.MaxScrollAbsolutePosition ? _scroll.MaxScrollAbsolutePosition : scrollShift);
        });
    }
}
