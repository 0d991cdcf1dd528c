/*
 * Places an empty block in a mail report, with an optional fixed height and a Victory flag that is
 * exposed for binding.
 */
using EZData;
using UnityEngine;

public class DefenceSummaryMailEmptyBlock : DynamicControl
{
    private readonly int _height;
    private readonly EZData.Property<bool> _privateVictoryProperty = new EZData.Property<bool>(true);

    public DefenceSummaryMailEmptyBlock(int height, bool won)
        : base("Mail/Report/Block/EmptyBlock")
    {
        _height = height;
        Victory = won;
    }

    public EZData.Property<bool> VictoryProperty { get { return _privateVictoryProperty; } }
    public bool Victory { get { return VictoryProperty.GetValue(); } set { VictoryProperty.SetValue(value); } }

    public override Point PreferableSize
    {
        get
        {
            // When the height is positive and a size controller exists, each read forces the
            // controller to that constant height; otherwise the base size is returned unchanged.
            if (_height > 0 && _preferableSizeController != null)
            {
                _preferableSizeController.Height.Const = _height;
                _preferableSizeController.Height.Type = global::PreferableSizeController.SizeType.Const;
                UIWidget.mIgnoreRect = false;
            }
            return base.PreferableSize;
        }
    }
}
