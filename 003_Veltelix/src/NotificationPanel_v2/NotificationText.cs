/*
 * A notification label whose text is bound to a property and whose UILabel, found under the child
 * "Label", gets a maximum width so longer text stays within it.
 */
using EZData;
using UnityEngine;

namespace NotificationPanel_v2
{
  public class NotificationText : DynamicControl
  {
    private int _maxTextWidth;
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public NotificationText(string text, int maxTextWidth, string prefab = "NotificationsWidget/NotificationText")
      : base(prefab)
    {
      this.Text = text;
      this._maxTextWidth = maxTextWidth;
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

    protected override void CreateControls()
    {
      base.CreateControls();
      Transform transform = this.Instance.transform.Find("Label");
      UILabel uiLabel = (bool)transform ? transform.GetComponent<UILabel>() : null;
      // With no "Label" child, or no UILabel on it, the width limit is skipped.
      if (!(bool)uiLabel)
        return;
      uiLabel.maxWidth = this._maxTextWidth;
    }
  }
}
