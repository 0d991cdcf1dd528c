/*
 * Opens the roulette window with a localized caption and a background that holds the 3D card mixer
 * block.
 */
using UnityEngine;

public class RoulettePanel : CaptionPanel
{
    private RouletteCardMixerBlock3D _mixer;

    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.Roulette_Dialog.Win_Name;
        var i = AddChild(new BackgroundControl());
        _mixer = new RouletteCardMixerBlock3D();
        i.AddChild(_mixer);
    }
}
