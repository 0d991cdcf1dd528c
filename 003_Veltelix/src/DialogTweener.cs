using System;

/// <summary>
/// Show and hide animation of a dialog; the game's own one (Veltelix.DialogTweener) animates it.
/// </summary>
public class DialogTweener : ControlTweener
{
    public DialogTweener(DynamicDialog dialog, Action<DynamicControl> action) : base(dialog, action)
    {
    }
}
