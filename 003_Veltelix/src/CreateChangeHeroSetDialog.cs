/*
 * Builds the hero set naming dialog. The "edit" flag in Data picks the rename or new-set caption,
 * and the content sits inside a modal background between two 20-unit spacers.
 */
using EZData;
using static Language;
using UnityEngine;


/// <summary>
/// Диалоговое окно создания/изменения названия набора героев
/// </summary>
public class CreateChangeHeroSetDialog : CompactDialog
{
    protected DynamicControl Bg;

    public CreateChangeHeroSetDialog()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
       
        bool isEdit = Data.Get<bool>("edit");

        AddCompactControl(AddChild(new DialogCaptionControl(isEdit ? SetHero.ChangeNameOfSetCaption : SetHero.NewSetHeroCaption)));
        Bg = AddChild(new ModalBackground());

        AddSpacing();

        AddCompactControl(Bg.AddChild(new CreateChangeHeroSetDialogContent()));

        //добавлен пробел между баром выбора и кнопками
        AddSpacing();
    }

    /// <summary>
    /// Adds into Bg, so it only works once CreateControls has assigned Bg.
    /// </summary>
    protected virtual void AddSpacing()
    {
        AddCompactControl(Bg.AddChild(new VBorderSpacingControl(20)));
    }
}
