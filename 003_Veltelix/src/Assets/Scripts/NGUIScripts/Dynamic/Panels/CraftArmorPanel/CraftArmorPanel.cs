/*
 * Runs a forge screen where the player assigns owned materials to up to four slots for crafting an
 * armor item, and shows a progress block for each craft in the queue. On creation and after each
 * material or craft change, the panel clears and refills the slot map with the best classes still
 * available, then rebuilds per-class totals; both maps go to the selection and bottom blocks to
 * recompute percentages. A click on a slot opens a material dialog inside the background, and the
 * back button closes that dialog before it leaves the panel. The progress block reports time,
 * boost state and a completion fraction, and sends cancel, speedup and complete requests for its
 * craft key.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

namespace Assets.Scripts.NGUIScripts.Dynamic.Panels.CraftArmorPanel
{
    public class CraftArmorPanel : CaptionPanel
    {
        /// <summary>
        /// Slot-to-material map filled in the fixed order One, Two, There, Four; it never holds
        /// more than four entries because AddSelectedMaterial ignores extra adds.
        /// </summary>
        private readonly Dictionary<MaterialSlot, CraftSelectedMaterial> _selectedMaterials
            = new Dictionary<MaterialSlot, CraftSelectedMaterial>();

        /// <summary>
        /// Total owned count per material class, summed over every material type the armor price
        /// asks for.
        /// </summary>
        private readonly Dictionary<MaterialClassType, int> _enabledMaterials 
            = new Dictionary<MaterialClassType, int>(); 

        private DictionaryInfo.Armor _armor;
        private CraftArmorSelectMaterialBlock _armorSelect;
        private CraftArmorBottomBlock _armorBottom;
        private BackgroundControl _background;
        private SelectMaterialDialog _selectMaterial;
        private CraftProgressDialog _progressDialog;

        public CraftArmorPanel()
        {
        }

        /// <summary>
        /// Blocks must exist before the selection and percentage calls below, because those calls
        /// write into _armorSelect and _armorBottom.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();
            _armor = Data.Get<DictionaryInfo.Armor>("armor");

            Caption = Language.BuildingInfo.Building + ": " + Language.Buildings.Name[9];

            AddBlocks();
            SelectMaxMaterials();
            UpdateItem();
            _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
            _armorBottom.UpdatePercentage(_selectedMaterials);

            CoreBase.Game.CraftManager.CraftChanged += CraftChageHandler;
            CoreBase.Game.CraftManager.MaterialChanged += CraftManagerOnMaterialChanged;
            CoreBase.Game.CraftManager.ArmorChanged += ArmorChangedHandler;
            _armorSelect.ClickEvent += ClickEvent;

            _caption.BackClickEvent += BackClickEvent;

            // Replays each queued craft as an Add, so a craft already running when the panel opens
            // gets its progress block.
            CheckCraft();
        }

        /// <summary>
        /// Only Add is handled: a new armor result is shown in the selection block; Update and
        /// Remove change nothing.
        /// </summary>
        private void ArmorChangedHandler(UpdateTypes type, ArmorData data)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    _armorSelect.SetResult(data);
                    break;
                case UpdateTypes.Update:
                    break;
                case UpdateTypes.Remove:
                    break;
            }
        }

        /// <summary>
        /// Owned materials changed, so slots and totals are rebuilt from scratch, then percentages
        /// are redrawn from the new maps.
        /// </summary>
        private void CraftManagerOnMaterialChanged()
        {
            SelectMaxMaterials();
            UpdateItem();
            _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
            _armorBottom.UpdatePercentage(_selectedMaterials);
        }

        private void CheckCraft()
        {
            foreach (var craftData in CoreBase.Game.User.CraftQueue)
            {
                CraftChageHandler(UpdateTypes.Add, craftData.Key);
            }
        }

        /// <summary>
        /// Serves two roles: with a material dialog open it only closes that dialog and restores
        /// the building caption; otherwise it plays the close sound and goes back a panel.
        /// </summary>
        private void BackClickEvent()
        {
            if (_selectMaterial == null)
            {
                SoundManager.Instance.PlaySoundByName("window_close", false);
                PanelManager.Back();
                return;
            }

            // Unsubscribing before Clean keeps a discarded dialog from calling MaterialSelected
            // again.
            _selectMaterial.MaterialSelected -= MaterialSelected;
            _background.RemoveChild(_selectMaterial);
            _selectMaterial.Clean();
            _selectMaterial = null;
            Caption = Language.BuildingInfo.Building + ": " + Language.Buildings.Name[9];
        }

        /// <summary>
        /// Clicks are ignored while a dialog is open, so at most one material dialog exists at a
        /// time.
        /// </summary>
        private void ClickEvent(MaterialSlot slot, Dictionary<MaterialSlot, CraftSelectedMaterial> selected)
        {
            if (_selectMaterial != null)
            {
                return;
            }

            _selectMaterial = new SelectMaterialDialog(slot, selected);
            _selectMaterial.MaterialSelected += MaterialSelected;
            Caption = Language.Forge_Dialog.ChoiceOfMaterialType;
            _background.AddChild(_selectMaterial);
        }

        /// <summary>
        /// Percentages are redrawn from the shared map before BackClickEvent closes the dialog;
        /// with _selectMaterial still set, that call closes the dialog and does not leave the
        /// panel.
        /// </summary>
        private void MaterialSelected()
        {
            _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
            _armorBottom.UpdatePercentage(_selectedMaterials);
            BackClickEvent();
        }

        /// <summary>
        /// Detaches every handler this panel attached to the caption, craft manager, selection
        /// block and open dialog, so later events don't reach a cleaned panel.
        /// </summary>
        public override void Clean()
        {
            if (_caption != null)
            {
                _caption.BackClickEvent -= BackClickEvent;
                _caption.CloseClickEvent -= BackClickEvent;
            }
            base.Clean();
            
            CoreBase.Game.CraftManager.MaterialChanged -= CraftManagerOnMaterialChanged;
            CoreBase.Game.CraftManager.CraftChanged -= CraftChageHandler;
            CoreBase.Game.CraftManager.ArmorChanged -= ArmorChangedHandler;
            _armorSelect.ClickEvent -= ClickEvent;

            if (_selectMaterial != null)
            {
                _selectMaterial.MaterialSelected -= MaterialSelected;
            }
        }

        /// <summary>
        /// Add builds a progress block from the queue entry with this key and clears the shown
        /// result; Remove drops the block and rebuilds the slots, since the craft ending can change
        /// owned materials.
        /// </summary>
        private void CraftChageHandler(UpdateTypes type, int key)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    _progressDialog = new CraftProgressDialog(CoreBase.Game.User.CraftQueue[key]);
                    _background.AddChild(_progressDialog);
                    _armorSelect.ClearResult();
                    break;
                case UpdateTypes.Update:
                    break;
                case UpdateTypes.Remove:
                    _background.RemoveChild(_progressDialog);
                    _progressDialog.Clean();
                    _progressDialog = null;
                    SelectMaxMaterials();
                    UpdateItem();
                    _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
                    _armorBottom.UpdatePercentage(_selectedMaterials);
                    break;
            }
        }

        /// <summary>
        /// For each price entry, one slot is added per required unit. A unit gets the best class
        /// the player still has free; otherwise it gets an enabled, non-present placeholder.
        /// Example: two units of a type owned as one low and three high items give high, high.
        /// Owning only one item of one class gives that class, then a placeholder. Slots left after
        /// the price entries become disabled but present.
        /// </summary>
        private void SelectMaxMaterials()
        {
            _selectedMaterials.Clear();
            var materials = _armor.MaterialSimplePrices;
            var materialsAll = CoreBase.Game.User.Materials;
            foreach (var materialSimple in materials)
            {
                if (materialsAll.ContainsKey(materialSimple.Value.MaterialType))
                {
                    for (int i = 0; i < materialSimple.Value.Value; i++)
                    {
                        var quality = GetMaxQualityMaterial(materialsAll[materialSimple.Value.MaterialType]);
                        if (quality != MaterialClassType.Undefined)
                        {
                            AddSelectedMaterial(materialSimple.Value.MaterialType, quality, 1, true, true);
                        }
                        else
                        {
                            AddSelectedMaterial(MaterialType.Undefined, MaterialClassType.Undefined, 0, true, false);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < materialSimple.Value.Value; i++)
                    {
                        AddSelectedMaterial(MaterialType.Undefined, MaterialClassType.Undefined, 0, true, false);
                    }
                }
            }
            if (_selectedMaterials.Count < 4)
            {
                var missing = 4 - _selectedMaterials.Count;
                for (int i = 0; i < missing; i++)
                {
                    AddSelectedMaterial(MaterialType.Undefined, MaterialClassType.Undefined, 0, false, true);
                }
            }
        }

        /// <summary>
        /// The first free slot in order takes the material; once all four slots are taken the call
        /// does nothing.
        /// </summary>
        private void AddSelectedMaterial(MaterialType type, MaterialClassType classType, int count, bool enabled, bool present)
        {
            if (!_selectedMaterials.ContainsKey(MaterialSlot.One))
            {
                _selectedMaterials.Add(MaterialSlot.One, new CraftSelectedMaterial(type, classType, count, enabled, present));
            }
            else if (!_selectedMaterials.ContainsKey(MaterialSlot.Two))
            {
                _selectedMaterials.Add(MaterialSlot.Two, new CraftSelectedMaterial(type, classType, count, enabled, present));
            }
            else if (!_selectedMaterials.ContainsKey(MaterialSlot.There))
            {
                _selectedMaterials.Add(MaterialSlot.There, new CraftSelectedMaterial(type, classType, count, enabled, present));
            }
            else if (!_selectedMaterials.ContainsKey(MaterialSlot.Four))
            {
                _selectedMaterials.Add(MaterialSlot.Four, new CraftSelectedMaterial(type, classType, count, enabled, present));
            }
        }

        /// <summary>
        /// Picks the highest class, by enum order starting above Undefined, whose owned count
        /// exceeds the number of slots already holding that class and type. It returns Undefined
        /// when every class is used up.
        /// </summary>
        private MaterialClassType GetMaxQualityMaterial(MaterialData data)
        {
            var quality = MaterialClassType.Undefined;
            foreach (var material in data.Classes)
            {
                var count = 0;
                foreach (var selectedMaterial in _selectedMaterials)
                {
                    if (selectedMaterial.Value.ClassType == material.Key && selectedMaterial.Value.Type == data.Type)
                    {
                        count++;
                    }
                }
                // A class counts only if its owned amount is still greater than the slots already
                // using it, so repeated calls spread units over classes instead of overcommitting
                // one.
                if (material.Key > quality && count < material.Value)
                {
                    quality = material.Key;
                }
            }
            return quality;
        }

        /// <summary>
        /// Class totals combine across types: if two priced types both have a given class with
        /// counts 2 and 3, that class total becomes 5. Types the player lacks add nothing.
        /// </summary>
        private void UpdateItem()
        {
            _enabledMaterials.Clear();
            var materials = _armor.MaterialSimplePrices;
            var materialsAll = CoreBase.Game.User.Materials;
            foreach (var materialSimple in materials)
            {
                if (materialsAll.ContainsKey(materialSimple.Value.MaterialType))
                {
                    foreach (var classData in materialsAll[materialSimple.Value.MaterialType].Classes)
                    {
                        if (!_enabledMaterials.ContainsKey(classData.Key))
                        {
                            _enabledMaterials.Add(classData.Key, classData.Value);
                        }
                        else
                        {
                            _enabledMaterials[classData.Key] += classData.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The background is the parent of both blocks and of every dialog and progress block added
        /// later.
        /// </summary>
        private void AddBlocks()
        {
            _background = this.AddChild<BackgroundControl>();
            _armorSelect = new CraftArmorSelectMaterialBlock(_armor);
            _armorBottom = new CraftArmorBottomBlock(_armor);
            _background.AddChild(_armorSelect);
            _background.AddChild(_armorBottom);
            Update();
        }
    }

    /// <summary>
    /// Progress view for one queued craft, with position and armor icon bound through data
    /// properties.
    /// </summary>
    public class CraftProgressDialog : ProgressBlock
    {
        private readonly CraftData _craftData;

        private readonly EZData.Property<UnityEngine.Vector3> _privatePositionProperty = new EZData.Property<UnityEngine.Vector3>();
        public EZData.Property<UnityEngine.Vector3> PositionProperty
        {
            get { return _privatePositionProperty; }
        }

        public UnityEngine.Vector3 Position
        {
            get { return PositionProperty.GetValue(); }
            set { PositionProperty.SetValue(value); }
        }

        private readonly EZData.Property<UnityEngine.Texture2D> _privateArmorImageProperty = new EZData.Property<UnityEngine.Texture2D>();
        public EZData.Property<UnityEngine.Texture2D> ArmorImageProperty
        {
            get { return _privateArmorImageProperty; }
        }

        public UnityEngine.Texture2D ArmorImage
        {
            get { return ArmorImageProperty.GetValue(); }
            set { ArmorImageProperty.SetValue(value); }
        }

        public CraftProgressDialog(CraftData craftData)
            : base("BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/CraftArmorProgress")
        {
            _craftData = craftData;

            // Fixed offset that places the progress block inside the panel background.
            Position = new UnityEngine.Vector3(0, -553, 0);
            // The icon is looked up by the craft's armor Id in the game dictionary.
            SetImage(ArmorImageProperty, CoreBase.Game.Dictionary.Armors[_craftData.Id].IconURL);
        }

        public override Point PreferableSize
        {
            get { return new Point(768, 0, 0); }
        }

        protected override void UpdateProgressTime()
        {
            base.UpdateProgressTime();
            // Free boost is offered only while remaining time is below the free speedup limit.
            FreeBoostEnabled = _craftData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
            TimeLeft = Helper.SecondsToString(_craftData.RemainingTime, " ");
            // Bar value is the elapsed time (total minus remaining) divided by the total time.
            ScrollValue = (_craftData.TotalTime - _craftData.RemainingTime) / _craftData.TotalTime;
        }

        #region Events

        /// <summary>
        /// Yes closes the alert and then sends the cancel request for this craft key; No only plays
        /// the close sound and closes the alert.
        /// </summary>
        public override void CancelClick()
        {
            var yes = Language.Common.Yes;
            PanelManager.OpenAlertDialog(PanelCaption, Language.Message.YouSureYouWantToCancelCreationOfItem, () =>
            {
                PanelManager.Back();
                CoreBase.Server.Craft.CancelCraft(CoreBase.Game.User.CurrentCityId, _craftData.Key);
            },
            yes,
            () =>
            {
                SoundManager.Instance.PlaySoundByName("window_close", false);
                PanelManager.Back();
            },
            Language.Common.Noo);
        }

        /// <summary>
        /// Opens the armor craft panel for this craft's armor entry from the dictionary.
        /// </summary>
        public void ArrowClick()
        {
            PanelManager.OpenCraftArmorPanel(CoreBase.Game.Dictionary.Armors[_craftData.Id]);
        }
        public override void BoostClick()
        {
            PanelManager.CraftSpeedup(CoreBase.Game.User.CurrentCityId, _craftData.Key);
        }

        /// <summary>
        /// After the base handling, asks the server to finish this craft at once in the current
        /// city.
        /// </summary>
        public override void FreeBoostClick()
        {
            base.FreeBoostClick();
            CoreBase.Server.Craft.CompleteCraft(CoreBase.Game.User.CurrentCityId, _craftData.Key);
        }
        #endregion
    }
}
