/*
 * Fills a pooled text-only widget for item, unit, material, armor, jewel, rune and rune fragment
 * presents, and for armor data. Each line uses NGUI color markup: the localized name in TextColor,
 * a class label colored by GetColorByItemClass for graded kinds, and the count in CountColor.
 * ClearView empties the text when the item is pooled.
 */
using EZData;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

namespace NotificationPanel_v2
{
  public class NotificationOnlyTextPresent : NotificationPresentBase
  {
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public NotificationOnlyTextPresent()
      : base("NotificationsWidget/NotificationOnlyTextPresent")
    {
    }

    public Property<string> TextProperty
    {
      get
      {
        return this._privateTextProperty;
      }
    }

    public string Text
    {
      get
      {
        return this.TextProperty.GetValue();
      }
      set
      {
        this.TextProperty.SetValue(value);
      }
    }

    public override void ClearView()
    {
      this.Text = string.Empty;
    }

    public override void SetArmor(ArmorData armor)
    {
      base.SetArmor(armor);
      if (armor == null)
        return;
      // Armor data uses its own ClassType for both the color and the label; for an Epic armor the
      // name is followed by "[84268f](", the type label and ")[-]".
      this.Text = this.TextColor + Language.Armors.Armors_Name[armor.Id].Value + "[-] [" + this.GetColorByItemClass(armor.ClassType) + "](" + (string) Language.Armors.Armors_Types[(int) armor.ClassType] + ")[-]";
    }

    public override void SetPresent(PresentData present)
    {
      base.SetPresent(present);
      // A null present keeps the current text.
      if (present == null)
        return;
      // Types not listed leave Text unchanged, which is empty after ClearView.
      switch (present.Type)
      {
        case PresentType.Item:
          this.Text = this.TextColor + Language.Items.Name[present.ItemId].Value + "[-] " + this.CountColor + Helper.FormatAwardCountWithSeparator(present.Value) + "[-]";
          break;
        case PresentType.Unit:
          this.Text = this.TextColor + Language.Units.Name[(int) present.UnitId].Value + "[-] " + this.CountColor + Helper.FormatAwardCountWithSeparator(present.Value) + "[-]";
          break;
        case PresentType.Material:
          this.Text = this.TextColor + Language.Materials.Name[present.MaterialId].Value + "[-] [" + this.GetColorByItemClass(present.MaterialClassType) + "](" + (string) Language.Forge_Dialog.Material_Types[(int) present.MaterialClassType] + ")[-] " + this.CountColor + Helper.FormatAwardCountWithSeparator(present.Value) + "[-]";
          break;
        case PresentType.Armor:
          // Armor presents take their class from MaterialClassType and label it with the forge
          // material type names, unlike SetArmor.
          this.Text = this.TextColor + Language.Armors.Armors_Name[present.ArmorId].Value + "[-] [" + this.GetColorByItemClass(present.MaterialClassType) + "](" + (string) Language.Forge_Dialog.Material_Types[(int) present.MaterialClassType] + ")[-] " + this.CountColor + Helper.FormatAwardCountWithSeparator(present.Value) + "[-]";
          break;
        case PresentType.Jewel:
          // Jewels and runes get their class label from their provider's TextProvider instead of a
          // localized table.
          this.Text = this.TextColor + Language.Jewellery_Dialog.StoneName[present.JewelryType].Value + "[-] [" + this.GetColorByItemClass(present.MaterialClassType) + "](" + StoneProvider.JewelProvider.TextProvider.ClassName(present.MaterialClassType) + ")[-] " + this.CountColor + Helper.FormatAwardCountWithSeparator(present.Value) + "[-]";
          break;
        case PresentType.Rune:
          this.Text = this.TextColor + CoreBase.Game.Dictionary.Runes[present.RuneType].Name + "[-] [" + this.GetColorByItemClass(present.MaterialClassType) + "](" + StoneProvider.RuneProvider.TextProvider.ClassName(present.MaterialClassType) + ")[-] " + this.CountColor + Helper.FormatAwardCountWithSeparator(present.Value) + "[-]";
          break;
        case PresentType.RuneFragment:
          this.Text = this.TextColor + CoreBase.Game.Dictionary.RuneFragments[present.RuneFragmentType].Name + "[-] " + this.CountColor + Helper.FormatAwardCountWithSeparator(present.Value) + "[-]";
          break;
      }
    }

    /// <summary>
    /// Returns a bare hex color, which callers put inside brackets to open an NGUI color span; any
    /// class not listed gets the same color as Usual.
    /// </summary>
    private string GetColorByItemClass(MaterialClassType classType)
    {
      switch (classType)
      {
        case MaterialClassType.Simple:
          return "7d7d7d";
        case MaterialClassType.Usual:
          return "ffffff";
        case MaterialClassType.Unusual:
          return "46870d";
        case MaterialClassType.Magic:
          return "1860aa";
        case MaterialClassType.Epic:
          return "84268f";
        case MaterialClassType.Legendary:
          return "efba00";
        default:
          return "ffffff";
      }
    }
  }
}
