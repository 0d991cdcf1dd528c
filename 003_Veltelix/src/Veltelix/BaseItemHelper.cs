/*
 * Keeps an item control's Background widget 9 units shorter than the control's own widget when its
 * rect changes; a missing instance, Background child or widget ends the call unchanged.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace Veltelix
{
    public class BaseItemHelper : IBaseItemHelper
    {
        public void RectChange(DynamicControl control)
        {
            if (!control.Instance) return;
            Transform background = control.Find("Background");
            if (!background) return;
            UIWidget w = background.GetComponent<UIWidget>();
            if (!w) return;

            w.height = control.UIWidget.height - 9;
        }
    }
}
