/*
 * Fills a scroll with one lightweight placeholder per item, sized from an estimate, and builds the
 * real item only when its placeholder first becomes visible. Visibility changes from the base
 * scroll reach each placeholder through a handler subscribed in CreateControls and removed in
 * Clean. A placeholder with content reports the content's real size. After content is added or
 * cleaned, the placeholder schedules one scroll Update for the next frame, cancelling any pending
 * one, so several changes in a frame collapse into one relayout.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract class ContainerizedItemsScroll : Scroll
{
    protected ContainerizedItemsScroll()
    {
    }
 
    protected override void CreateControls()
    {
        base.CreateControls();
        DisableInvisibleItems = true;
        ItemVisibleChanged += ItemVisibleChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();
        ItemVisibleChanged -= ItemVisibleChangedHandler;
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        var container = control as ItemContainer;
        
        if (container == null)
        {
            return;
        }

        container.SetContentVisibility(isVisible);
    }

    public void RecreateContainers()
    {
        CleanChilds();

        // Containers are rebuilt from scratch; with a count of zero the scroll is left empty.
        var count = GetTotalItemsCount();
        
        for (var i = 0; i < count; i++)
        {
            // Each container keeps its index, which later selects the item for CreateItem and
            // CleanItem.
            AddChild(IoCSetup.Resolve<ItemContainer>(this, i));
        }
    }

    protected abstract int GetTotalItemsCount();

    protected abstract Point GetEstimateItemSize(int idx);

    protected abstract DynamicControl CreateItem(int idx);

    protected abstract void CleanItem(int idx, DynamicControl item);

    protected class ItemContainer : DynamicControl
    {
        public ItemContainer(ContainerizedItemsScroll scroll, int idx)
            : base(null)
        {
            _idx = idx;
            _scroll = scroll;
            _estimateItemSize = _scroll.GetEstimateItemSize(_idx);
        }

        /// <summary>
        /// Until content exists, the estimate stands in, so layout can reserve space for items
        /// never created.
        /// </summary>
        public override Point PreferableSize => _content != null ? _content.PreferableSize : _estimateItemSize;

        public void SetContentVisibility(bool isVisible)
        {
            if (_content != null)
            {
                // Once content exists, hiding only deactivates its GameObject and does not destroy
                // it.
                if (_content.IsCreated == true)
                {
                    _content.Instance.SetActive(isVisible);
                }
                
                return;
            }

            // Content is created lazily, on the first visible notification only.
            if (isVisible == false)
            {
                return;
            }
            
            _content = _scroll.CreateItem(_idx);

            if (_content != null)
            {
                _content.Cleaned += ContentCleanedHandler;

                AddChild(_content);
                
                // The preferred size has just switched from the estimate to the real content, so
                // this container and then the scroll must relayout.
                Update();

                UpdateScroll();
            }
        }

        public override void Clean()
        {
            if (_content != null)
            {
                // CleanItem receives the content before it is unsubscribed and dropped.
                _scroll.CleanItem(_idx, _content);
                
                _content.Cleaned -= ContentCleanedHandler;

                _content = null;
            }

            base.Clean();
        }

        private void ContentCleanedHandler()
        {
            // The content was cleaned from outside, so the container cleans itself and the scroll
            // relayouts.
            Clean();
            UpdateScroll();
        }

        private void UpdateScroll()
        {
            if (_scroll == null || _scroll.IsCreated == false)
            {
                return;
            }

            // Stopping the wait under this key before scheduling leaves at most one scroll Update
            // queued.
            Helper.StopWait("ContainerizedItemsScrollUpdate");
            Helper.Wait1Frame(_scroll.Update, "ContainerizedItemsScrollUpdate", false);
        }

        protected readonly int _idx;
        protected readonly Point _estimateItemSize;
        protected readonly ContainerizedItemsScroll _scroll;

        protected DynamicControl _content;
    }
}
