/*
 * A profile container that adds a bindable background texture, loaded in the constructor, and sets
 * its own vertical spacing. There are 16 units at the top, 9 before the profile and town info
 * blocks, and none before the hero and alliance blocks.
 */
using UnityEngine;
using EZData;

namespace Veltelix {
public class ProfileContainer : global::ProfileContainer
{
    private readonly Property<Texture2D> _privateBackgroundImageProperty = new Property<Texture2D>();
    public ProfileContainer(Data.UserStatistic userStatistic) : base(userStatistic)
    {
        // The readonly field is initialized before any constructor body runs, so the property
        // already exists when SetImage writes into it.
        SetImage(BackgroundImageProperty, "resources/panels/back_chat_illustration.unity3d", false);
    }

    public Property<Texture2D> BackgroundImageProperty {
      get {
          return _privateBackgroundImageProperty;
      }
    }
    
    public Texture2D BackgroundImage {
      get {
          return BackgroundImageProperty.GetValue();
      }
      set {
          BackgroundImageProperty.SetValue(value);
      }
    }

    protected override void TopSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(16));
    }

    protected override void ProfileInfoBlockSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(9));
    }

    protected override void TownInfoBlockSpacing()
    {
        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(9));
    }

    protected override void ProfileHeroBlockSpacing()
    {
    }

    protected override void ProfileAllianceBlockSpacing()
    {
    }
}
}
