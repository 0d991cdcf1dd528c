using Data;
using UnityEngine;
using UnityEngine.SocialPlatforms;
namespace Veltelix
{
    public class SelectBuildingTypeBlock : global::SelectBuildingTypeBlock
    {
        private Scroll _scroll;
        /// <summary>
        /// The field is readonly, but only the reference is fixed; CreateFilterElements still
        /// changes its Y.
        /// </summary>
        private readonly Point _preferableSize = new Point(569, 0, 0);

        public SelectBuildingTypeBlock(PanelData data) : base(data, "Common/EmptyPopUpControlWithBackground") { }

        public override Point PreferableSize
        {
            get { return _preferableSize; }
        }

        protected override void BeforeSpacing()
        {
            AddChild<VBorderSpacingControl>(new VBorderSpacingControl(30));
        }

        protected override void AfterSpacing()
        {
            AddChild<VBorderSpacingControl>(new VBorderSpacingControl(30));
        }

        /// <summary>
        /// Builds the popup's list of location filters and fixes its height from the number of
        /// locations that can be shown. Each location is given 80 units of height, plus 60 more for
        /// the block. If the total is larger than MaxHeight, the elements go into a Scroll and the
        /// height is clamped; otherwise they are added to the block directly. The active location's
        /// control is kept as _selectedTile, and every control reports changes through
        /// OnSearchFilterChangeHandler.
        /// </summary>
        protected override void CreateFilterElements()
        {
            // This first pass only counts the locations, so the height is known before any control
            // is created.
            var locationCounter = 0;
            foreach (var location in _allLocations)
            {
                 if (IsCanShowLocation(location))
                 {
                     locationCounter++;
                 }
            }
            // Example: 5 shown locations give 5*80+60 = 460. With a MaxHeight of 400, a scroll is
            // used and Y becomes 400.
            var filterElements = locationCounter*80 + 60;
            var container = (DynamicControl)this;
            if (filterElements > MaxHeight)
            {
                _preferableSize.Y = MaxHeight;
                _scroll = AddChild<Scroll>();
                container = _scroll;
            }
            else
            {
                _preferableSize.Y = filterElements;
            }
            // Updates are locked while the children are added, then unlocked, and the parent panel
            // is updated once at the end.
            container.LockUpdate(true);
            foreach (var location in _allLocations)
            {
                if (!IsCanShowLocation(location))
                continue;
                var isActive = _activeLocations == location;
                var control=  new SearchFilterElementControl(location, isActive);
                if (isActive)
                {
                    _selectedTile = control;
                }
                control.OnSearchFilterChange += OnSearchFilterChangeHandler;
                container.AddChild<SearchFilterElementControl>(control);
            }
            container.LockUpdate(false);
            ParentPanel.Update();
        }

        private int MaxHeight
        {
            get
            {
                // The available height is the viewport height minus the upper panel's height and a
                // 30-unit margin, minus the preferred heights of every sibling control in the
                // parent panel.
                var height = PanelManager.Instance.GameViewportHeight - PanelManager.Instance.UpPanelHeight - 30;
                var controls = ParentPanel.GetChilds<DynamicControl>();
                foreach (var control in controls)
                {
                    if (control == this) continue;
                    height -= control.PreferableSize.Y;
                }
                return height;
            }
        }
    }
}
