/*
 * A bordered background panel that stretches in both width and height to hold dialog content.
 */
using EZData;

public class ElderTeleportDialogBackground : DynamicControl
{
    public ElderTeleportDialogBackground() : base("EmptyControlWithBackgroundAndBorder")
    {
        IsFlexibleWidth = IsFlexibleHeight = true;
    }
}
