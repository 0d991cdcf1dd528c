/*
 * Builds the dialog block that offers to disassemble a building and shows how long the disassembly
 * would take. When the base class creates its controls, FillContainer fills the bound text
 * properties and works out the time from the building stored under the "buildingData" key.
 * ApplyClick reads that same entry again and sends the delete request to the server. The
 * properties come in pairs: an EZData.Property that a view can bind to, and a plain wrapper that
 * reads and writes through GetValue and SetValue.
 */
using UnityEngine;

    public class DeleteBuildingDisassembleBlock : DynamicControl
    {
        public DeleteBuildingDisassembleBlock() : base("BuildingsPanel/DestroyPanel/DeleteBuildingDialogDisassembleBlock")
        {
        }

        #region Properties

        /// <summary>
        /// Each backing property is created once and never replaced, so a binding made to it stays
        /// valid while the wrapper setters change its value.
        /// </summary>
        private readonly EZData.Property<string> _privateDisassembleTextProperty = new EZData.Property<string>();
        public EZData.Property<string> DisassembleTextProperty
        {
            get { return _privateDisassembleTextProperty; }
        }

        public string DisassembleText
        {
            get { return DisassembleTextProperty.GetValue(); }
            set { DisassembleTextProperty.SetValue(value); }
        }

        private readonly EZData.Property<Texture2D> _privateDisassembleImageProperty = new EZData.Property<Texture2D>();
        public EZData.Property<Texture2D> DisassembleImageProperty
        {
            get { return _privateDisassembleImageProperty; }
        }

        public Texture2D DisassembleImage
        {
            get { return DisassembleImageProperty.GetValue(); }
            set { DisassembleImageProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
        public EZData.Property<string> DescriptionProperty
        {
            get { return _privateDescriptionProperty; }
        }

        public string Description
        {
            get { return DescriptionProperty.GetValue(); }
            set { DescriptionProperty.SetValue(value); }
        }

        private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();
        public EZData.Property<Texture2D> IconProperty
        {
            get { return _privateIconProperty; }
        }

        public Texture2D Icon
        {
            get { return IconProperty.GetValue(); }
            set { IconProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateNeedTimeProperty = new EZData.Property<string>();
        public EZData.Property<string> NeedTimeProperty
        {
            get { return _privateNeedTimeProperty; }
        }

        public string NeedTime
        {
            get { return NeedTimeProperty.GetValue(); }
            set { NeedTimeProperty.SetValue(value); }
        }

        private readonly EZData.Property<string> _privateApplyTextProperty = new EZData.Property<string>();
        public EZData.Property<string> ApplyTextProperty
        {
            get { return _privateApplyTextProperty; }
        }

        public string ApplyText
        {
            get { return ApplyTextProperty.GetValue(); }
            set { ApplyTextProperty.SetValue(value); }
        }
        #endregion

        #region EZControls

        public void ApplyClick()
        {
            // If the building task check fails, the method returns before anything is sent, and
            // the dialog stays open.
            if (!CoreBase.Game.BuildingManager.CheckBuildingTask(Data.CityId))
            {
                return;
            }
            // The building comes from the same "buildingData" entry that FillContainer used to
            // show the time.
            var buildingData = Data.Get<Data.BuildingData>("buildingData");

            // The request uses the building's own CityId rather than Data.CityId, which was the
            // value passed to the check above.
            CoreBase.Server.Building.Delete(buildingData.CityId, buildingData.Key, false, false);

            // The panel goes back right after sending the request; it does not wait for a server
            // reply.
            PanelManager.Back();
        }

        #endregion

        #region Protected

        protected override void CreateControls()
        {
            base.CreateControls();
            // Runs after the base controls exist, so the bound properties have their values once
            // the block is built.
            FillContainer();
        }
        protected void FillContainer()
        {
            DisassembleText = Language.BuildingInfo.Disassemble;
            Description = Language.BuildingInfo.DisassembleBuildingForFreeTwiceFasterThanItWasBuilt;
            ApplyText = Language.BuildingInfo.Disassemble;

            var buildingData = Data.Get<Data.BuildingData>("buildingData");
            // The starting point is the upgrade time for the building's current level; every bonus
            // below scales this value.
            var time = DataHelper.GetUpgradeTime(buildingData.Building, buildingData.Level);

            var buildingTimeBonus = CoreBase.Game.CompetitionsManager.GetCurrentAndEqualBonusesValue(Braredex.Vikings.Server.API.BonusType.ReduceUpgradeTimeBuildingsPredevolution);
            var buildTimeAmount = DataHelper.GetUserResearchValuesSum(Braredex.Vikings.Server.API.Dictionary.ResearchType.ConstructionExpert, 
                Braredex.Vikings.Server.API.Dictionary.ResearchType.FireBuilding);
            var bdBonus = DataHelper.GetAcesBonusValue(Braredex.Vikings.Server.API.Dictionary.EffectBonusType.BuildingTime, Braredex.Vikings.Server.API.Effects.EffectRole.Normal);
            var heroBonus = DataHelper.GetHeroBonusValue(Braredex.Vikings.Server.API.Dictionary.HeroSkillsType.BuildTime, null)
                            + DataHelper.GetCounselorBonusValue(Braredex.Vikings.Server.API.Dictionary.EffectBonusType.BuildingTime, Braredex.Vikings.Server.API.Effects.EffectRole.Normal)
                            + DataHelper.GetHeroSkinBonusValue(Braredex.Vikings.Server.API.Dictionary.EffectBonusType.BuildingTime, Braredex.Vikings.Server.API.Effects.EffectRole.Normal);
            var heroArmorBonus = DataHelper.GetHeroArmorBonus(Braredex.Vikings.Server.API.Dictionary.CharacterType.Researcher);
            var boostTimeBonus = DataHelper.GetBoostBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.BuildingTime) + DataHelper.GetCitySkinBoost(Braredex.Vikings.Server.API.Dictionary.BoostType.CitySkinBuildingTime);
            var boostBDBonus = DataHelper.GetBoostBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.BuildPowerFactor)
                - DataHelper.GetBoostBonus(Braredex.Vikings.Server.API.Dictionary.BoostType.SpecialConstructionDiscount)
                + DataHelper.GetDignityBonusValue(Braredex.Vikings.Server.API.Dictionary.EffectBonusType.BuildingTime, Braredex.Vikings.Server.API.Effects.EffectRole.Normal);
            // Percent bonuses divide the time, and the boosts and competition bonus multiply it by
            // their complements, with the boosts capped at 100 so those factors stay at or above
            // zero. Example: time 1000, additive bonuses totalling 25 give 1000/1.25 = 800;
            // boostTimeBonus 20 gives 800*0.8 = 640; boostBDBonus 0 and buildingTimeBonus 0 leave
            // 640.
            var timeWithBonus = Mathf.RoundToInt(time
                                                 / (1 + (buildTimeAmount + heroBonus + heroArmorBonus + bdBonus) * 0.01f)
                                                 * (1 - Mathf.Min(100, boostTimeBonus) * 0.01f)
                                                 * (1 - Mathf.Min(100, boostBDBonus) * 0.01f)
                                                 * (1 - buildingTimeBonus * 0.01f));
            // The shown time is half of the rounded bonus time, so 640 becomes 320 seconds. An odd
            // total gives a half second before formatting.
            NeedTime = Helper.SecondsToString(timeWithBonus * 0.5f, " ");
        }

        #endregion
    }
