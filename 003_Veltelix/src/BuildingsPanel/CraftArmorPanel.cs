/*
 * Runs the armor crafting screen. It fills four slots with the materials, owned armor pieces and
 * blank fillers that an armor recipe needs, keeps per-class totals of the user's materials for
 * that recipe, and shows a progress layer while this armor type is in the craft queue.
 * CreateControls builds the blocks, fills every slot, subscribes to the craft manager's craft,
 * material and armor events, then replays the current queue. The handlers for material changes,
 * finished crafts and new armor refill the slots, recount _enabledMaterials and push both maps to
 * the select and bottom blocks. Clean removes each subscription made here.
 */
using Data;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Assets.Scripts.NGUIScripts.Dynamic.Panels.CraftArmorPanel;
using Assets.Scripts.NGUIScripts.Dynamic.Panels.MaterialInfoPanel;
namespace BuildingsPanel
{
  /// <summary>
  /// Slot entry for an armor piece that the recipe consumes. ArmorId is the dictionary armor type,
  /// and ArmorKey is the owned instance chosen for it, which stays 0 until SelectArmorKey sets it.
  /// </summary>
  public class CraftSelectedArmor : ICraftSelected
  {
    public CraftSelectedArmor(int armorId)
    {
      this.ArmorId = armorId;
    }

    public int ArmorId { get; private set; }

    public int ArmorKey { get; set; }

    public MaterialClassType ClassType
    {
      get
      {
        // Reads the class from the owned instance, so it stays Undefined until a matching key is
        // chosen.
        return this.Exists ? CoreBase.Game.User.Armor[this.ArmorKey].ClassType : MaterialClassType.Undefined;
      }
    }

    public string IconUrl
    {
      get
      {
        // Looked up by type in the armor dictionary, so the icon shows before any owned piece is
        // picked.
        return CoreBase.Game.Dictionary.Armors[this.ArmorId].IconURL;
      }
    }

    public bool Enabled
    {
      get
      {
        return true;
      }
    }

    public bool Exists
    {
      get
      {
        ArmorData armor;
        // A key alone is not enough: the owned piece must still be present and of the required
        // type, so a stale or mismatched key reads as missing.
        return CoreBase.Game.User.Armor.TryGetValue(this.ArmorKey, out armor) && armor.Id == this.ArmorId;
      }
    }
  }
}
namespace BuildingsPanel
{
  /// <summary>
  /// Filler that pads unused slots up to four. It always reports Exists as true and Enabled as
  /// false, with no class and an empty icon.
  /// </summary>
  public class CraftSelectedEmpty : ICraftSelected
  {
    public MaterialClassType ClassType
    {
      get
      {
        return MaterialClassType.Undefined;
      }
    }

    public string IconUrl
    {
      get
      {
        return string.Empty;
      }
    }

    public bool Enabled
    {
      get
      {
        return false;
      }
    }

    public bool Exists
    {
      get
      {
        return true;
      }
    }
  }
}
namespace BuildingsPanel
{
    public class CraftArmorPanel : CaptionPanel
    {
        /// <summary>
        /// Slot-to-entry map shared with the select block and the material dialog. It holds at most
        /// one entry for each of the four slots in _slotsIndecies.
        /// </summary>
        private readonly Dictionary<MaterialSlot, ICraftSelected> _selectedMaterials = new Dictionary<MaterialSlot, ICraftSelected>(EnumComparer.MaterialSlot);
        /// <summary>
        /// Per-class sum of the owned counts of every recipe material, rebuilt from scratch by
        /// UpdateItem.
        /// </summary>
        private readonly Dictionary<MaterialClassType, int> _enabledMaterials = new Dictionary<MaterialClassType, int>(EnumComparer.MaterialClassType);
        /// <summary>
        /// Fill order used by AddSelected, and its length sets the slot count of four.
        /// </summary>
        private readonly MaterialSlot[] _slotsIndecies = new MaterialSlot[4] { MaterialSlot.One, MaterialSlot.Two, MaterialSlot.There, MaterialSlot.Four };
        protected int _buildingId;
        private DictionaryInfo.Armor _armor;
        private CraftArmorSelectMaterialBlock _armorSelect;
        private CraftArmorBottomBlock _armorBottom;
        private BackgroundControl _background;
        private SelectMaterialDialog _selectMaterial;
        private CraftProgressLayer _progressLayer;
        /// <summary>
        /// Queue key of the craft shown by _progressLayer, so that only that craft's removal takes
        /// the layer down.
        /// </summary>
        private string _progressKey;

        protected override void CreateControls()
        {
            base.CreateControls();
            // Must be set before GetPanelCaption runs below, because the caption is built from it.
            this._buildingId = 9;
            this.AddTopBorderControl();
            this.DontCleanPanel = true;
            this._armor = this.Data.Get<DictionaryInfo.Armor>("armor");
            bool showProgress = this.Data.Get<bool>("showProgress");
            this.Caption = this.GetPanelCaption();
            // The blocks must exist before UpdatePercentage and before CheckCraft, which attaches
            // the progress layer to _background.
            this.AddBlocks();
            // Full fill: the map is empty at this point, so armor entries and fillers are created
            // along with materials.
            this.SelectMaxMaterials(true);
            this.UpdateItem();
            this._armorSelect.UpdatePercentage(this._selectedMaterials, this._enabledMaterials);
            this._armorBottom.UpdatePercentage(this._selectedMaterials);
            CoreBase.Game.CraftManager.CraftChanged += new UpdateHandler<string>(this.CraftChageHandler);
            CoreBase.Game.CraftManager.MaterialChanged += new EmptyHandler(this.CraftManagerOnMaterialChanged);
            CoreBase.Game.CraftManager.ArmorChanged += new Parameter2Handler<UpdateTypes, ArmorData>(this.ArmorChangedHandler);
            this._armorSelect.ClickEvent += new Parameter2Handler<MaterialSlot, Dictionary<MaterialSlot, ICraftSelected>>(this.ClickEvent);
            this.CaptionControl.BackClickEvent += new EmptyHandler(this.BackClickEvent);
            // Runs after subscribing, so a craft of this armor already in the queue gets its
            // progress layer at once.
            this.CheckCraft();
        }

        protected virtual string GetPanelCaption()
        {
            return Language.BuildingInfo.Building + ": " + DataHelper.GetBuildingName(this._buildingId, 0);
        }

        /// <summary>
        /// Empty by default and called first in CreateControls, so a subclass can add a control
        /// ahead of the rest.
        /// </summary>
        protected virtual void AddTopBorderControl()
        {
        }

        private void ArmorChangedHandler(UpdateTypes type, ArmorData data)
        {
            // Only newly added pieces of the armor type this panel crafts matter. Updates,
            // removals and other types are ignored.
            if (type != UpdateTypes.Add) { return;
            }
            if (_armor.Id != data.Id) { return;
            }
            _armorSelect.SetResult(data);
            // The panel may be closed here, but the refresh below still runs.
            if (Data.Get<bool>("backOnFirstCraft"))
            {
                PanelManager.Close(this);
            }
            // Uses the default full fill, so armor keys picked earlier are discarded and all four
            // slots are rebuilt.
            SelectMaxMaterials();
            UpdateItem();
            _armorSelect.UpdatePercentage(_selectedMaterials, _enabledMaterials);
            _armorBottom.UpdatePercentage(_selectedMaterials);
        }

        private void CraftManagerOnMaterialChanged()
        {
            // Partial fill keeps armor and filler entries along with their chosen keys, and
            // re-picks only the materials.
            this.SelectMaxMaterials(false);
            this.UpdateItem();
            this._armorSelect.UpdatePercentage(this._selectedMaterials, this._enabledMaterials);
            this._armorBottom.UpdatePercentage(this._selectedMaterials);
        }

        private void CheckCraft()
        {
            // Replays every queued craft as an Add event. AddProgress skips other armor types and
            // keeps only the first match.
            foreach (KeyValuePair<string, CraftData> keyValuePair in (IEnumerable<KeyValuePair<string, CraftData>>)CoreBase.Game.User.CraftQueue)
                this.CraftChageHandler(UpdateTypes.Add, keyValuePair.Key);
        }

        private void BackClickEvent()
        {
            // Back first closes an open material dialog, and leaves the panel only when none is
            // open.
            if (this._selectMaterial == null)
            {
                this.CaptionControl.BackClickEvent -= new EmptyHandler(this.BackClickEvent);
                this.CaptionControl.CloseClickEvent -= new EmptyHandler(this.BackClickEvent);
                SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty, null);
                PanelManager.Back();
            }
            else
                this.CloseSelecteMaterial();
        }

        private void CloseSelecteMaterial()
        {
            // Returns at once when no dialog is open, which lets MaterialSelected call it from the
            // armor path as well.
            if (this._selectMaterial == null)
                return;
            this._selectMaterial.MaterialSelected -= new EmptyHandler(this.MaterialSelected);
            this._background.RemoveChild(this._selectMaterial);
            this._selectMaterial.Clean();
            this._selectMaterial = null;
            // Restores the caption that ClickEvent replaced with the material choice title.
            this.Caption = this.GetPanelCaption();
        }

        private void ClickEvent(MaterialSlot slot, Dictionary<MaterialSlot, ICraftSelected> selected)
        {
            // Slot clicks are ignored while a material dialog is open.
            if (this._selectMaterial != null)
                return;
            if (selected[slot] is CraftSelectedMaterial)
            {
                // A material slot whose entry reports it does not exist opens the material info
                // panel instead of the choice dialog.
                if (!selected[slot].Exists)
                {
                    PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<MaterialInfoPanel>(), null, -1f);
                }
                else
                {
                    // The dialog is built from the clicked slot and the live selection map, and is
                    // shown inside _background over the blocks.
                    this._selectMaterial = IoCSetup.Resolve<SelectMaterialDialog>(slot, selected);
                    this._selectMaterial.MaterialSelected += new EmptyHandler(this.MaterialSelected);
                    this.Caption = Language.Forge_Dialog.ChoiceOfMaterialType;
                    this._background.AddChild<SelectMaterialDialog>(this._selectMaterial, -1);
                }
            }
            else
            {
                // Filler slots are neither material nor armor, so a click on one does nothing.
                if (!(selected[slot] is CraftSelectedArmor))
                    return;
                PanelData panelData = new PanelData();
                CraftSelectedArmor selectedArmor = (CraftSelectedArmor)selected[slot];
                panelData.Set("armorId", selectedArmor.ArmorId);
                panelData.HumanProvider = this.Data.HumanProvider;
                // For armor in the SpecialOpened category, the picker is told to lock
                // incrustation.
                panelData.Set("lockIncrustation", (this._armor.Category == ArmorCategory.SpecialOpened));
                panelData.Set("onSelect", new ParameterHandler<ArmorData>(
                    delegate(ArmorData armorData)
                    {
                        // Pieces with inlaid stones need confirmation. Yes selects the piece, and
                        // No closes the panels above this one without selecting.
                        if (armorData.StonesCount > 0)
                        {
                            DoubleTextedAlertDialog.ShowImproved(Language.ClanCity.SelectedEquipmentInlaidWithGems, 
                            Language.ClanCity.SelectedEquipmentInlaidWithGems_Text, 
                            delegate ()
                            {
                                SelectArmorKey(selectedArmor, armorData);
                            }, 
                            "click_base", Language.Common.Yes, Language.Common.Noo, false, false, 
                            delegate ()
                            {
                                PanelManager.CloseTopPanels(this);
                            });
                            return;
                        }
                        SelectArmorKey(selectedArmor, armorData);
                    }));
                PanelManager.Instance.OpenPanel(IoCSetup.ResolveType<SelectArmorToCraftPanel>(), panelData, -1f);
            }
        }

        private void SelectArmorKey(CraftSelectedArmor armor, ArmorData armorData)
        {
            // Binds the slot to the owned instance, which Exists then checks against the user's
            // armor.
            armor.ArmorKey = armorData.Key;
            // Refreshes the percentages. The CloseSelecteMaterial inside it returns at once when
            // no material dialog is open.
            this.MaterialSelected();
            // Closes the picker and any alert stacked above this panel.
            PanelManager.CloseTopPanels(this);
        }

        private void MaterialSelected()
        {
            // Only pushes the current selection to both blocks. It neither refills slots nor
            // recounts _enabledMaterials.
            this._armorSelect.UpdatePercentage(this._selectedMaterials, this._enabledMaterials);
            this._armorBottom.UpdatePercentage(this._selectedMaterials);
            this.CloseSelecteMaterial();
        }

        public override void Clean()
        {
            if (CaptionControl != null)
            {
                // Detaches from the caption, the craft manager, the select block and any open
                // dialog before dropping the progress layer.
                this.CaptionControl.BackClickEvent -= new EmptyHandler(this.BackClickEvent);
                this.CaptionControl.CloseClickEvent -= new EmptyHandler(this.BackClickEvent);
            }
            CoreBase.Game.CraftManager.MaterialChanged -= new EmptyHandler(this.CraftManagerOnMaterialChanged);
            CoreBase.Game.CraftManager.CraftChanged -= new UpdateHandler<string>(this.CraftChageHandler);
            CoreBase.Game.CraftManager.ArmorChanged -= new Parameter2Handler<UpdateTypes, ArmorData>(this.ArmorChangedHandler);
            _armorSelect.ClickEvent -= new Parameter2Handler<MaterialSlot, Dictionary<MaterialSlot, ICraftSelected>>(this.ClickEvent);
            if (_selectMaterial != null)
            {
                this._selectMaterial.MaterialSelected -= new EmptyHandler(this.MaterialSelected);
            }
            // For SpecialOpened armor, RemoveProgress can itself close this panel.
            RemoveProgress();
            base.Clean();
        }

        private void CraftChageHandler(UpdateTypes type, string key)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    this.AddProgress(key);
                    // Clears the shown result on every Add, even when the queued craft is for
                    // another armor type.
                    this._armorSelect.ClearResult();
                    break;
                case UpdateTypes.Update:
                    break;
                case UpdateTypes.Remove:
                    // Only the craft behind the current layer removes it. Every removal still
                    // triggers a partial refill and a recount.
                    if (key == this._progressKey)
                        this.RemoveProgress();
                    this.SelectMaxMaterials(false);
                    this.UpdateItem();
                    this._armorSelect.UpdatePercentage(this._selectedMaterials, this._enabledMaterials);
                    this._armorBottom.UpdatePercentage(this._selectedMaterials);
                    break;
            }
        }

        private void AddProgress(string key)
        {
            // Allows at most one layer at a time, and only for crafts of this panel's armor type.
            if (this._progressLayer != null || CoreBase.Game.User.CraftQueue[key].Id != this._armor.Id)
                return;
            // The layer receives the queued craft data and this panel's preferred size, which sets
            // its starting rectangle.
            this._progressLayer = IoCSetup.Resolve<CraftProgressLayer>(new object[]
            {
                CoreBase.Game.User.CraftQueue[key],
                PreferableSize
            });
            this._background.AddChild<CraftProgressLayer>(this._progressLayer, -1);
            this._progressKey = key;
            this.Update();
        }

        private void RemoveProgress()
        {
            if (this._progressLayer == null) { return; }
            this._background.RemoveChild(_progressLayer);
            this._progressLayer.Clean();
            this._progressLayer = null;
            // For SpecialOpened armor, the panel closes when progress ends unless the alliance
            // city status is FullStrenth.
            if (this._armor.Category == ArmorCategory.SpecialOpened && CoreBase.Game.User.AllianceCity.Status != AllianceCityStatus.FullStrenth)
                PanelManager.Close(this);
        }

        /// <summary>
        /// With clearAll, rebuilds every slot. Without it, re-picks only the material entries into
        /// the slots they free.
        /// </summary>
        private void SelectMaxMaterials(bool clearAll = true)
        {
            if (clearAll)
            {
                _selectedMaterials.Clear();
            }
            else
            {
                // Iterates a copy of the keys, because removing from a dictionary while
                // enumerating its Keys throws.
                foreach (MaterialSlot key in new List<MaterialSlot>(_selectedMaterials.Keys))
                {
                    if (_selectedMaterials[key] is CraftSelectedMaterial)
                        _selectedMaterials.Remove(key);
                }
            }

            var dictionary1 = this._armor.MaterialSimplePrices;
            Dictionary<int, MaterialData> materials = CoreBase.Game.User.Materials;
            foreach (KeyValuePair<int, DictionaryInfo.MaterialSimplePrice> current in dictionary1)
            {
                int count = 0;
                // Adds one entry per required unit. GetMaxQualityMaterial counts the entries
                // already added, so later units fall to lower classes as higher ones run out.
                while (count < current.Value.Value)
                {
                    // A material the user owns none of yields Undefined.
                    MaterialClassType maxQualityMaterial = materials.ContainsKey(current.Value.MaterialId) ? this.GetMaxQualityMaterial(materials[current.Value.MaterialId]) : MaterialClassType.Undefined;
                    // Example, for class values above Undefined's: owning one each of classes 3
                    // and 1, and needing three units, gives class 3, then class 1, then Undefined
                    // with count 0.
                    this.AddSelected(new CraftSelectedMaterial(current.Value.MaterialId, maxQualityMaterial, maxQualityMaterial != MaterialClassType.Undefined ? 1 : 0));
                    count++;
                }
            }
            // Only a full fill creates armor entries, then pads with fillers up to four slots.
            if (clearAll)
            {
                foreach (DictionaryInfo.ArmorSimplePrice simpleArmor in this._armor.ArmorSimplePrices.Values)
                {
                    for (int index = 0; index < simpleArmor.Value; ++index)
                        this.AddSelected(new CraftSelectedArmor(simpleArmor.ArmorId));
                }
                // Starts from the number already placed, so two materials and one armor add one
                // filler.
                for (int count = _selectedMaterials.Count; count < this._slotsIndecies.Length; ++count)
                    this.AddSelected(new CraftSelectedEmpty());
            }
            else
            {
                // Partial mode keeps armor choices but resets the key of any whose owned piece is
                // gone or has a different type.
                foreach (ICraftSelected icraftSelected in _selectedMaterials.Values)
                {
                    CraftSelectedArmor armor = icraftSelected as CraftSelectedArmor;
                    if(armor != null && armor.Exists == false)
                    {
                        armor.ArmorKey = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Puts the entry in the first free slot in One to Four order. Once all four are taken, the
        /// entry is dropped without notice.
        /// </summary>
        private void AddSelected(ICraftSelected craftSelected)
        {
            for (int index = 0; index < _slotsIndecies.Length; ++index)
            {
                if (!this._selectedMaterials.ContainsKey(this._slotsIndecies[index]))
                {
                    this._selectedMaterials.Add(this._slotsIndecies[index], craftSelected);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the class with the largest enum value whose owned count still exceeds the number
        /// of selected entries of that material and class, or Undefined when none qualifies.
        /// </summary>
        private MaterialClassType GetMaxQualityMaterial(MaterialData data)
        {
            MaterialClassType materialClassType1 = MaterialClassType.Undefined;
            foreach (KeyValuePair<MaterialClassType, int> keyValuePair in data.Classes)
            {
                int num = 0;
                foreach (KeyValuePair<MaterialSlot, ICraftSelected> keyValuePair2 in _selectedMaterials)
                {
                    CraftSelectedMaterial selected = keyValuePair2.Value as CraftSelectedMaterial;
                    if (selected != null)
                    {
                        if (selected.ClassType == keyValuePair.Key && selected.MaterialId == data.MaterialId)
                            ++num;
                    }
                }
                if ((int)keyValuePair.Key > (int)materialClassType1 && num < keyValuePair.Value)
                    materialClassType1 = keyValuePair.Key;
            }
            return materialClassType1;
        }

        /// <summary>
        /// Sums, per class, the owned counts of each recipe material. For example, material A with
        /// three of class 2 and material B with one of class 2 give class 2 a total of 4.
        /// </summary>
        private void UpdateItem()
        {
            this._enabledMaterials.Clear();
            Dictionary<int, DictionaryInfo.MaterialSimplePrice> materialSimplePrices = this._armor.MaterialSimplePrices;
            Dictionary<int, MaterialData> materials = CoreBase.Game.User.Materials;
            foreach (KeyValuePair<int, DictionaryInfo.MaterialSimplePrice> keyValuePair in materialSimplePrices)
            {
                // Recipe materials the user does not own add nothing.
                if (materials.ContainsKey(keyValuePair.Value.MaterialId))
                {
                    foreach (KeyValuePair<MaterialClassType, int> keyValuePair2 in materials[keyValuePair.Value.MaterialId].Classes)
                    {
                        if (!this._enabledMaterials.ContainsKey(keyValuePair2.Key))
                            this._enabledMaterials.Add(keyValuePair2.Key, keyValuePair2.Value);
                        else
                            this._enabledMaterials[keyValuePair2.Key] += keyValuePair2.Value;
                    }
                }
            }
        }

        private void AddBlocks()
        {
            this._background = this.AddChild<BackgroundControl>();
            // Both blocks are built from the recipe this panel shows.
            this._armorSelect = IoCSetup.Resolve<CraftArmorSelectMaterialBlock>(new object[]{ _armor });
            this._armorBottom = IoCSetup.Resolve<CraftArmorBottomBlock>(new object[]{ _armor });
            this._background.AddChild<CraftArmorSelectMaterialBlock>(_armorSelect, -1);
            this._background.AddChild<CraftArmorBottomBlock>(this._armorBottom, -1);
            this.Update();
        }
    }
}
