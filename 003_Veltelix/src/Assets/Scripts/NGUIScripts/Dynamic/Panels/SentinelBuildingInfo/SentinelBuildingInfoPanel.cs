/*
 * Builds the watchtower upgrade bonus window. A background holds a 15-unit spacer, a scroll list
 * and another 15-unit spacer. Inside the scroll go a header and eleven SentinelBuildingInfoTile
 * rows, each given a localized bonus and level text and a range of watchtower levels. Each tile
 * then checks the current city's watchtower level by itself. A tile is enabled once that level
 * reaches its minimum and is selected while the level lies within its range. For example, at level
 * 6 the tile for 5 to 6 is selected, the tiles for 1 to 4 are enabled but not selected, and later
 * tiles are disabled.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.SentinelBuildingInfo
{
    public class SentinelBuildingInfoPanel : CaptionPanel
    {
        private BackgroundControl _background;
        private Scroll _scroll;

        public SentinelBuildingInfoPanel()
        {

        }

        protected override void CreateControls()
        {
            base.CreateControls();

            Caption = Language.WatchTower_Dialog.UpgradeBonus_WinName;
            // _scroll must exist before AddChildToScroll is called, because that helper adds
            // straight into it.
            _background = new BackgroundControl();
            _scroll = new Scroll();

            AddChild(_background);
            _background.AddChild(new VBorderSpacingControl(15));
            _background.AddChild(_scroll);

            AddChildToScroll(new DynamicControl("SentinelBuildingInfo/SentinelInfoHeader"));
            // One-unit spacers sit above and below the tiles inside the scroll.
            AddChildToScroll(new VBorderSpacingControl(1));

            AddItems();

            AddChildToScroll(new VBorderSpacingControl(1));
            _background.AddChild(new VBorderSpacingControl(15));
        }

        private void AddItems()
        {
            // The tiles read list indexes 1 through 11. Tile k covers levels 2k-1 to 2k, so index
            // 3 gives levels 5 to 6.
            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[1],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[1], 1, 2));

            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[2],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[2], 3, 4));

            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[3],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[3], 5, 6));

            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[4],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[4], 7, 8));

            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[5],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[5], 9, 10));

            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[6],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[6], 11, 12));

            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[7],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[7], 13, 14));

            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[8],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[8], 15, 16));

            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[9],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[9], 17, 18));

            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[10],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[10], 19, 20));

            // The last tile covers only level 21, since its minimum and maximum are equal.
            AddChildToScroll(new SentinelBuildingInfoTile(Language.WatchTower_Dialog.UpgradeBonus_BonusList[11],
                Language.WatchTower_Dialog.UpgradeBonus_LevelList[11], 21, 21));
        }

        private void UpdateItems()
        {

        }

        /// <summary>
        /// beforePosition is passed unchanged to the scroll's AddChild, and every call in this
        /// class uses the default of -1.
        /// </summary>
        private void AddChildToScroll(DynamicControl control, int beforePosition = -1)
        {
            _scroll.AddChild(control, beforePosition);
        }
    }
}
