using UnityEngine;

namespace Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft
{
    /// <summary>
    /// The hint of the forge: shows what a material class adds to the crafted armor.
    /// </summary>
    public class CraftHintControl : HintControl
    {
        public CraftHintControl(GameObject parent, int depth = 0)
            : base(parent, depth)
        {
        }
    }
}
