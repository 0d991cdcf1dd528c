using System;
using UnityEngine;

/// <summary>
/// One place a hint can be shown at: the object it points to, what a tap on it runs (the handler
/// fills the hint's text through HintControl.SetData), how long the hint stays and how wide it is.
/// </summary>
public class HintTarget
{
    public int Id;
    public GameObject Target;
    public DynamicControl Owner;
    public Action Click;
    public Action Hide;
    public float HideTime;
    public int Width;
    /// <summary>
    /// The text of the hint shown now (set by SetData).
    /// </summary>
    public string Text;
    public Vector3 Offset;
}
