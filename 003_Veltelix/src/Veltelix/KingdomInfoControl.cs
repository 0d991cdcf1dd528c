/*
 * Adds a bindable flag marking the shown kingdom as an opponent. The flag is set during control
 * creation when a kingdom competition is active and the kingdom's id counts as an enemy. While it
 * is set, the preferred size becomes a fixed 570 by 725.
 */
namespace Veltelix
{
    public class KingdomInfoControl: global::KingdomInfoControl
    {
        private readonly EZData.Property<bool> _privateOpponentLabelVisibleProperty = new EZData.Property<bool>();

        public EZData.Property<bool> OpponentLabelVisibleProperty
        {
            get
            {
                return this._privateOpponentLabelVisibleProperty;
            }
        }

        public bool OpponentLabelVisible
        {
            get
            {
                return this.OpponentLabelVisibleProperty.GetValue();
            }
            set
            {
                this.OpponentLabelVisibleProperty.SetValue(value);
            }
        }

        public override Point PreferableSize
        {
            get
            {
                if (OpponentLabelVisible)
                {
                    // While the opponent label shows, this fixed size replaces the base size.
                    return new Point(570, 725);
                }
                return base.PreferableSize;
            }
        }

        protected override void CreateControls()
        {
            base.CreateControls();
            var kingdom = Data.Get<Data.KingdomData>("KingdomData");
            // Both conditions must hold; if no kingdom competition is active, the enemy check is
            // skipped.
            OpponentLabelVisible = CoreBase.Game.CompetitionsManager.KingdomCompetitionIsActive() && CoreBase.Game.CompetitionsManager.IsEnemyKingdom(kingdom.KingdomId);
        }
    }
}
