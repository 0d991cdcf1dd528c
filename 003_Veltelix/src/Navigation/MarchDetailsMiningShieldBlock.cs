namespace Navigation
{
    /// <summary>
    /// Блок щита месторождения
    /// в данных маршрута
    /// </summary>
    public class MarchDetailsMiningShieldBlock : MarchControl
    { 
        /// <summary>
        /// Статус щита
        /// </summary>
        private readonly EZData.Property<string> _privateShieldStatusProperty = new EZData.Property<string>();

        /// <summary>
        /// Время
        /// </summary>
        private readonly EZData.Property<string> _privateTimeProperty = new EZData.Property<string>();

        /// <summary>
        /// Есть щит на объекте назначения
        /// </summary>
        private readonly EZData.Property<bool> _privateHasShieldProperty = new EZData.Property<bool>();

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="marchBase"> Маршрут</param>
        public MarchDetailsMiningShieldBlock(Data.MarchBaseData marchBase)
            : base(marchBase, "BuildingsPanel/CommandCenter/MarchDetail/MarchDetailsMiningShieldBlock")
        {
        }

        /// <summary>
        /// Статус щита
        /// </summary>
        public EZData.Property<string> ShieldStatusProperty {
            get { return _privateShieldStatusProperty; }
        }

        /// <summary>
        /// Статус щита
        /// </summary>
        public string ShieldStatus
        {
            get { return ShieldStatusProperty.GetValue(); } 
            set { ShieldStatusProperty.SetValue(value); }
        }

        /// <summary>
        /// Время
        /// </summary>
        public EZData.Property<string> TimeProperty
        {
            get { return _privateTimeProperty; }
        }

        /// <summary>
        /// Время
        /// </summary>
        public string Time
        {
            get { return TimeProperty.GetValue(); }
            set { TimeProperty.SetValue(value); }
        }

        /// <summary>
        /// Есть щит на объекте назначения
        /// </summary>
        public EZData.Property<bool> HasShieldProperty
        {
            get { return _privateHasShieldProperty; }
        }

        /// <summary>
        /// Есть щит на объекте назначения
        /// </summary>
        public bool HasShield
        {
            get { return HasShieldProperty.GetValue(); }
            set { HasShieldProperty.SetValue(value); }
        }

        /// <summary>
        /// Обработка нажатия
        /// </summary>
        public void OnClick()
        {
            // The panel is opened for the march held by this block, which may be null if the block
            // was built without one.
            PanelManager.OpenLocationShieldPanel(March);
        }

        /// <summary>
        /// Обновление контролов
        /// </summary>
            protected override void UpdateControls()
            {
                base.UpdateControls();
                UpdateView();
            }

        /// <summary>
        /// Обновление кадра
        /// </summary>
            protected override void FrameUpdate()
            {
                base.FrameUpdate();
                // The view is refreshed every frame, not just on data updates, because the
                // remaining shield time counts down between server updates.
                UpdateView();
            }

        /// <summary>
        /// Обновление представления
        /// </summary>
            private void UpdateView()
            {
                //Проверка исходных данных
                if (March == null
                    || March.Direction != Braredex.Vikings.Server.API.MarchDirection.FromDestination)
                {
                    // The block is shown only for the gathering march (FromDestination is Mining); any
                    // other direction, or no march, hides it and skips the boost checks.
                    Visible = false;
                    return;
                }

                Visible = true;
                var boosts = March.Boosts;

                // HasShield is set before the branch below reads it, so both the bound flag and
                // the status text come from the same boost lookup.
                HasShield= Helper.HasBoost(boosts, Braredex.Vikings.Server.API.Dictionary.BoostType.MiningShield);

                if (HasShield)
                {
                    ShieldStatus = Language.ScannerSchild.LocationProtected;
                    // The boost is indexed directly only inside the HasShield branch, so the
                    // lookup never runs for a march without a mining shield boost.
                    Time = Helper.SecondsToString(boosts[Braredex.Vikings.Server.API.Dictionary.BoostType.MiningShield].RemainingTime, " ");
                }
                else
                {
                    // Time is not cleared here, so it keeps whatever it last held; the view is
                    // expected to hide or ignore it when HasShield is false.
                    ShieldStatus = Language.ScannerSchild.LocationNotSecure;
                }
            }
    }
}
