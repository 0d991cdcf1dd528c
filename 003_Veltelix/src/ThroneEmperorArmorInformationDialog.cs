/*
 * Shows an information dialog for one emperor armor. CreateControls reads the armor, its present,
 * a can-obtain flag and a select callback from the dialog data, settles the material class and the
 * dictionary armor, then stacks a caption and, inside a background, an icon, bonuses, an optional
 * hint and buttons. The buttons' select event is wired to the callback here and unwired in Clean.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
using UnityEngine;

public class ThroneEmperorArmorInformationDialog : CompactDialog
{
    /// <summary>
    /// Kept so Clean can detach the callback from the same buttons instance it was attached to.
    /// </summary>
    protected ThroneEmperorArmorInformationButtons _buttons;
    protected EmptyHandler _selectCallback;
    protected WorldBackgroundControl _bg;

    public ThroneEmperorArmorInformationDialog() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _selectCallback = GetData<EmptyHandler>("selectCallback");
        var canObtainArmor = GetData<bool>("canObtainArmor");
        var armor = GetData<Data.EmperorPresentArmorData>("armor");
        var armorPresent = GetData<Data.PresentData>("armorPresent");
        // The present's class overrides the armor's, and Undefined then falls back to Legendary;
        // e.g. an armor with a set class plus a present whose class is Undefined ends as
        // Legendary, since the present overrides first and the fallback applies after.
        var classType = MaterialClassType.Undefined;
        if (armor != null)
        {
            classType = armor.MaterialClass;
        }
        if (armorPresent != null)
        {
            classType = armorPresent.MaterialClassType;
        }
        if (classType == MaterialClassType.Undefined)
        {
            classType = MaterialClassType.Legendary;
        }
        
        // The present's armor id replaces the armor's own entry only when the dictionary knows
        // that id; one of the two must yield an armor because the boost lookup below dereferences
        // it.
        var dictArmor = armor?.Armor;
        if (armorPresent != null && CoreBase.Game.Dictionary.Armors.ContainsKey(armorPresent.ArmorId))
        {
            dictArmor = CoreBase.Game.Dictionary.Armors[armorPresent.ArmorId];
        }

        var boosts = new List<MaterialBoost>(dictArmor.GetBoostsByMaterialClassType(classType));

        var captionControl = new DialogCaptionControl(Language.EmperorKingdom.InformationAboutItem, "DialogCaption", 570);
        AddCompactControl(AddChild(captionControl));

        _bg = AddChild(new WorldBackgroundControl());
        AddTopSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneEmperorArmorInformationIcon>(dictArmor, classType)));
        AddBeforeBonusesSpacing();
        AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneEmperorArmorInformationBonuses>(boosts)));
        // The hint and its two spacings appear only when the armor can be obtained, while the
        // buttons always receive the inverted flag.
        if (canObtainArmor)
        {
            AddBeforeHintSpacing();
            AddCompactControl(_bg.AddChild(IoCSetup.Resolve<ThroneEmperorArmorInformationHint>(Language.EmperorKingdom.InformationAboutItem_WantGet)));
            AddAfterHintSpacing();
        }
        
        _buttons = _bg.AddChild(IoCSetup.Resolve<ThroneEmperorArmorInformationButtons>(!canObtainArmor));
        _buttons.OnSelectArmorEvent += _selectCallback;
        AddCompactControl(_buttons);
        AddBottomSpacing();
    }

    public override void Clean()
    {
        base.Clean();
        if (_buttons != null)
        {
            _buttons.OnSelectArmorEvent -= _selectCallback;
        }
    }

    protected virtual void AddTopSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(30)));
    }

    protected virtual void AddBottomSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(25)));
    }

    protected virtual void AddBeforeBonusesSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(5)));
    }

    protected virtual void AddBeforeHintSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(20)));
    }

    protected virtual void AddAfterHintSpacing()
    {
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10)));
    }
}
