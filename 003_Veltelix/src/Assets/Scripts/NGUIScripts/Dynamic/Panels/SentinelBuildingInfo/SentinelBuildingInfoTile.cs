using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using EZData;

namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.SentinelBuildingInfo
{
    /// <summary>
    /// Tile for one range of levels. It is highlighted while the current watchtower level lies in
    /// that range and refreshes whenever buildings or the queue change.
    /// </summary>
    public class SentinelBuildingInfoTile : DynamicControl
    {
        private readonly int _minLevel;
        private readonly int _maxLevel;

        private readonly Property<bool> _privateEnabledProperty = new Property<bool>();
        private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
        private readonly Property<string> _privateBonusTextProperty = new Property<string>();
        private readonly Property<string> _privateLevelTextProperty = new Property<string>();
        private readonly Property<bool> _privateInfoLayerVisibleProperty = new Property<bool>();

        public SentinelBuildingInfoTile(string bonus, string level, int minLevel, int maxLevel)
            : base("SentinelBuildingInfo/SentinelInfoTile")
        {
            _minLevel = minLevel;
            _maxLevel = maxLevel;
            
            BonusText = bonus;
            LevelText = level;

            UpdateItem();

            // The subscriptions are removed in Clean, so Clean must be called.
            CoreBase.Game.BuildingManager.Changed += BuildingChanged;
            CoreBase.Game.BuildingManager.QueueChanged += BuildingChanged;
        }

        /// <summary>
        /// The Property instance that provides data for the Enabled property.
        /// </summary>
        public Property<bool> EnabledProperty
        {
            get { return _privateEnabledProperty; }
        }

        /// <summary>
        /// True if the tile is enabled. False, otherwise.
        /// </summary>
        public bool Enabled
        {
            get { return EnabledProperty.GetValue(); }
            set { EnabledProperty.SetValue(value); }
        }

        /// <summary>
        /// The Property instance that provides data for the Selected property.
        /// </summary>
        public Property<bool> SelectedProperty
        {
            get { return _privateSelectedProperty; }
        }

        /// <summary>
        /// True if the tile is selected. False, otherwise.
        /// </summary>
        public bool Selected
        {
            get { return SelectedProperty.GetValue(); }
            set { SelectedProperty.SetValue(value); }
        }

        /// <summary>
        /// The Property instance that provides data for the BonusText property.
        /// </summary>
        public Property<string> BonusTextProperty
        {
            get { return _privateBonusTextProperty; }
        }

        /// <summary>
        /// Text showing bonus
        /// </summary>
        public string BonusText
        {
            get { return BonusTextProperty.GetValue(); }
            set { BonusTextProperty.SetValue(value); }
        }

        /// <summary>
        /// The Property instance that provides data for the LevelText property.
        /// </summary>
        public Property<string> LevelTextProperty
        {
            get { return _privateLevelTextProperty; }
        }

        /// <summary>
        /// Text showing level
        /// </summary>
        public string LevelText
        {
            get { return LevelTextProperty.GetValue(); }
            set { LevelTextProperty.SetValue(value); }
        }

        /// <summary>
        /// The Property instance that provides data for the InfoLayerVisible property.
        /// </summary>
        public Property<bool> InfoLayerVisibleProperty
        {
            get { return _privateInfoLayerVisibleProperty; }
        }

        /// <summary>
        /// True if the SentinelInfoTile info layer is visible. False, otherwise.
        /// </summary>
        public bool InfoLayerVisible
        {
            get { return InfoLayerVisibleProperty.GetValue(); }
            set { InfoLayerVisibleProperty.SetValue(value); }
        }

        public override void Clean()
        {
            base.Clean();

            CoreBase.Game.BuildingManager.Changed -= BuildingChanged;
            CoreBase.Game.BuildingManager.QueueChanged -= BuildingChanged;
        }

        private void BuildingChanged(UpdateTypes v1, int v2, List<int> v3)
        {
            UpdateItem();
        }

        private void UpdateItem()
        {
            // Uses the watchtower of the current city; if it is null, the Level checks below
            // throw.
            var building = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, CoreBase.Game.User.CurrentCityId);

            // Ranges already passed stay enabled without highlight, the current range is
            // highlighted, and ranges not yet reached are disabled.
            if (building.Level > _maxLevel)
            {
                Enabled = true;
                Selected = false;
            }
            else if (building.Level >= _minLevel && building.Level <= _maxLevel)
            {
                Enabled = true;
                Selected = true;
            }
            else
            {
                Enabled = false;
                Selected = false;
            }

            InfoLayerVisible = Enabled;
        }
    }
}
