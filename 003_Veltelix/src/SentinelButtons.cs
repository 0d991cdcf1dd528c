/*
 * An abstract horizontal container that builds SentinelButton instances through the IoC resolver
 * and adds them as children. After each added button it calls AddBottomBorder, which a subclass
 * supplies.
 */
using System;

public abstract class SentinelButtons : DynamicControl
{
    public SentinelButtons()
        : base("BuildingsPanel/Sentinel/SearchTab/Item/Buttons/SentinelButtonsContainer")
    {
        _layoutType = LayoutType.Horizontal;
    }

    protected void AddButton(SentinelButton button)
    {
        AddChild(button, -1);
        AddBottomBorder();
    }

    public void AddButton(string name, Action callBack, bool isEnabled = true, string btnPrefab = "", bool withSound = false)
    {
        SentinelButton button =
            IoCSetup.Resolve<SentinelButton>(callBack, name, isEnabled, btnPrefab, withSound);

        AddButton(button);
    }

    protected abstract void AddBottomBorder();
}
