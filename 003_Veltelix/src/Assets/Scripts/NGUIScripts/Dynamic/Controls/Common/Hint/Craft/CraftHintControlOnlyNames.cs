using UnityEngine;

namespace Assets.Scripts.NGUIScripts.Dynamic.Controls.Common.Hint.Craft
{
    /// <summary>
    /// The forge hint that names the bonuses without their values (alliance city recipes).
    /// </summary>
    public class CraftHintControlOnlyNames : HintControl
    {
        public CraftHintControlOnlyNames(GameObject parent, int depth = 0)
            : base(parent, depth)
        {
        }
    }
}
