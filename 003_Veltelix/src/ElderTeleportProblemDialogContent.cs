/*
 * Content of the how-to-get dialog. On creation it takes the teleport item stored under "item" in
 * Data and writes a description that names the item in color. It then loads the item's icon and
 * appends one obtain line as a child. Children go under ObtainsBg/Content. The preferred size is
 * computed by passing the children's summed height to the size controller, so the dialog grows
 * with the obtain lines.
 */
using System.Runtime.CompilerServices;
using EZData;
using UnityEngine;

public class ElderTeleportProblemDialogContent : DynamicControl
{
    private readonly Property<GameObject> _privateContentRootProperty = new Property<GameObject>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<Texture2D> _privateIconImageProperty = new Property<Texture2D>();

    public ElderTeleportProblemDialogContent() : base("World/ElderTeleport/ElderTeleportProblemDialogContent")
    {
    }

    public Property<GameObject> ContentRootProperty
    {
        get
        {
            return _privateContentRootProperty;
        }
    }

    public GameObject ContentRoot
    {
        get
        {
            return ContentRootProperty.GetValue();
        }
        set
        {
            ContentRootProperty.SetValue(value);
        }
    }

    public Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }

    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value);
        }
    }

    public Property<Texture2D> IconImageProperty
    {
        get
        {
            return _privateIconImageProperty;
        }
    }

    public Texture2D IconImage
    {
        get
        {
            return IconImageProperty.GetValue();
        }
        set
        {
            IconImageProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The color tag used around the item name in the description. Subclasses may override it.
    /// </summary>
    protected virtual string ItemColor
    {
        get
        {
            return "[ffe49c]";
        }
    }

    /// <summary>
    /// An override point for item-specific text. Here the item is ignored and a fixed localized
    /// line is returned.
    /// </summary>
    protected virtual string GetObtainText(DictionaryInfo.Item item)
    {
        return Language.TeleportToOldKingdoms_Dialog.ItemAllowsYouMoveAnotherKingdom_Text1;
    }

    public override Transform ContentTransform
    {
        get
        {
            return Find("ObtainsBg/Content");
        }
    }

    public override Point PreferableSize
    {
        get
        {
            int num = 0;
            // Only the children's heights are summed. For example, two lines of 30 and 45 give a
            // contentHeight of 75, from which the size controller derives the full size.
            foreach (DynamicControl dynamicControl in _childs)
            {
                num += dynamicControl.PreferableSize.Y;
            }
            _preferableSizeController.SetParameter("contentHeight", num);
            return _preferableSizeController.GetSize(this);
        }
    }

    public void ButtonClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close", false, string.Empty);
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Relies on an item stored under the "item" key. The teleport block sets this in its Data
        // before opening its dialogs.
        DictionaryInfo.Item item = Data.Get<DictionaryInfo.Item>("item");
        Description = string.Format(Language.TeleportToOldKingdoms_Dialog.ItemAllowsYouMoveAnotherKingdom, ItemColor + Language.Items.Name[item.Id].Value + "[-]");
        SetImage(IconImageProperty, item.IconURL, false);
        // The obtain line is resolved through the IoC container, with the obtain text as its
        // single constructor argument.
        AddChild<ElderTeleportObtainItem>(IoCSetup.Resolve<ElderTeleportObtainItem>(new object[]
        {
            GetObtainText(item)
        }), -1);
    }
}
