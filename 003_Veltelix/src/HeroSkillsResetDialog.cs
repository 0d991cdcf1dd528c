/*
 * A shaded dialog with a caption, plus an alert background that holds the hero skill reset
 * content. Both the caption and the content are registered with AddCompactControl.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class HeroSkillsResetDialog : CompactDialog
{
    public HeroSkillsResetDialog(string prefabName = "EmptyDialogWithShading") : base(prefabName)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddCompactControl(AddChild(new DialogCaptionControl(Language.Advisor.ResetSkills_Caption, null, 570)));
        var topBackground = AddChild(new AlertBackgroundControl());
        AddCompactControl(topBackground.AddChild(IoCSetup.Resolve<HeroSkillsResetContent>()));
    }
}
