/*
 * Shows the progress of one queued armor craft, with that armor's icon and name bound through
 * EZData properties. At creation it is sized from the size passed in, and on later layouts from
 * its parent widget, in both cases shifted left by half the width. Each progress update copies the
 * remaining time and the elapsed share from the craft data. Its buttons cancel the craft, speed it
 * up, finish it for free, or reopen the craft panel for the same armor.
 */
using Data;
using EZData;
using UnityEngine;
namespace BuildingsPanel
{
    public class CraftProgressLayer : ProgressBlock
    {
        /// <summary>
        /// Queue entry on display; its Id, times and Key are read on every update and button press.
        /// </summary>
        private readonly CraftData _craftData;
        private readonly Point _parentSize;
        private readonly Property<Texture2D> _privateArmorImageProperty = new Property<Texture2D>();
        private readonly Property<string> _privateArmorNameProperty = new Property<string>();

        public CraftProgressLayer(CraftData craftData, Point parentSize)
            : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/CraftArmorProgress")
        {
            _craftData = craftData;
            _parentSize = parentSize;
            // The layer positions itself instead of taking part in the parent's layout.
            ExcludeFromLayout = true;
            SetImage(ArmorImageProperty, CoreBase.Game.Dictionary.Armors[_craftData.Id].IconURL, false);
            // The armor id is the key into the localized armor names.
            ArmorName = (string)Language.Armors.Armors_Name[craftData.Id];
        }

        public Property<Texture2D> ArmorImageProperty
        {
            get { return _privateArmorImageProperty; }
        }
        
        public Texture2D ArmorImage
        {
            get { return ArmorImageProperty.GetValue(); }
            set { ArmorImageProperty.SetValue(value); }
        }
        
        public Property<string> ArmorNameProperty
        {
            get { return _privateArmorNameProperty; }
        }
        
        public string ArmorName
        {
            get { return ArmorNameProperty.GetValue(); }
            set { ArmorNameProperty.SetValue(value); }
        }
        
        protected CraftData CraftData
        {
            get
            {
                return _craftData;
            }
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            // Spans the parent and offsets X by half its width, so a 400-wide parent gives X of
            // -200 and a width of 400.
            this.SetPositionAndRect(-this._parentSize.X / 2, 0, this._parentSize.X, this._parentSize.Y, true);
        }

        protected override void UpdateProgressTime()
        {
            base.UpdateProgressTime();
            // Free boost is enabled once remaining time drops below the free speedup allowance.
            this.FreeBoostEnabled = (double)this._craftData.RemainingTime < (double)DataHelper.GetFreeSpeedupSeconds(FreeSpeedupProcessType.Undefined);
            this.TimeSeconds = this._craftData.RemainingTime;
            // Fill of the bar is the elapsed share of total time.
            this.ScrollValue = (this._craftData.TotalTime - this._craftData.RemainingTime) / this._craftData.TotalTime;
        }

        protected override void CustomUpdateLayout()
        {
            // Before attachment there is no parent to size from, so the constructor-time rectangle
            // stays.
            if (this.Parent == null)
                return;
            this.SetPositionAndRect(-this.Parent.UIWidget.width / 2, 0, this.Parent.UIWidget.width, this.Parent.UIWidget.height, true);
        }

        public override void CancelClick()
        {
            string caption = Language.Message.Attention;
            // Crafts whose recipe consumes armor pieces get a different warning text.
            string text = CoreBase.Game.Dictionary.Armors[this._craftData.Id].ArmorSimplePrices.Count == 0 ? Language.Message.YouSureYouWantToCancelCreationOfItem : Language.ClanCity.YouSureYouWantToCancelCreationOfItemYouGeteQuipment;
            string yes = Language.Common.Yes;
            PanelManager.OpenAlertDialog(caption, text, () =>
            {
                // Closes the dialog before sending the cancel request for this queue key.
                PanelManager.Back();
                CoreBase.Server.Craft.CancelCraft(CoreBase.Game.User.CurrentCityId, this._craftData.Key);
            }, yes, () =>
            {
                SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
                PanelManager.Back();
            }, Language.Common.Noo, false);
        }

        public void ArrowClick()
        {
            DictionaryInfo.Armor armor = CoreBase.Game.Dictionary.Armors[this._craftData.Id];
            // Picks a human provider suited to this armor, starting from the layer's own data
            // provider.
            HumanDataProvider humanDataProvider = HumanDataProvider.GetSuitableForArmor(armor, this.Data.HumanProvider);
            PanelManager.OpenCraftArmorPanel(armor, false, false, humanDataProvider);
        }

        public override void BoostClick()
        {
            PanelManager.CraftSpeedup(CoreBase.Game.User.CurrentCityId, this._craftData.Key);
        }

        public override void FreeBoostClick()
        {
            base.FreeBoostClick();
            if (this._craftData != null)
            {
                // Sends no completion request when the craft reports that free acceleration is
                // disabled.
                if (this._craftData.FreeAccelerateDisabled())
                    return;
                CoreBase.Server.Craft.CompleteCraft(CoreBase.Game.User.CurrentCityId, this._craftData.Key);
            }
        }
    }
}
