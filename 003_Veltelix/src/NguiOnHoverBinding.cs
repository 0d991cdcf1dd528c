/*
 * Forwards NGUI hover changes to the bound command, passing the hover state.
 */
using UnityEngine;

public class NguiOnHoverBinding : NguiCommandBinding
{
    private void OnHover(bool isOver)
    {
        if (_command == null)
            return;
        _command.DynamicInvoke(isOver);
    }
}
