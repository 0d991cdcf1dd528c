/*
 * Builds the alliance-chat player block: the constructor keeps the panel data, and CreateControls
 * makes the information block from that data and stacks it beneath a 3-unit vertical spacer in a
 * fixed 568×642 area.
 */
using UnityEngine;
using Data;
using EZData;

public class ChatAlliancePlayerBlock : DynamicControl
{
    private ChatAlliancePlayerInformaionBlock _informaionBlock;
    private PanelData _data;

    public ChatAlliancePlayerBlock(PanelData data) :
        base("EmptyControlWithBackground")
    {
        _data = data;
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(568, 642);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _informaionBlock = new ChatAlliancePlayerInformaionBlock(_data);

        AddChild(new VBorderSpacingControl(3));
        AddChild(_informaionBlock);
    }
}
