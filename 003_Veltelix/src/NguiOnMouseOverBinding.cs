/*
 * Invokes the bound command without arguments each frame Unity sends OnMouseOver.
 */
using UnityEngine;

public class NguiOnMouseOverBinding : NguiCommandBinding
{
    private void OnMouseOver()
    {
        if (_command == null)
            return;
        _command.DynamicInvoke();
    }
}
