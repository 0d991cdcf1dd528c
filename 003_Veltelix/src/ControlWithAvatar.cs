/*
 * Dynamic control holding an avatar texture in a bindable property.
 */
using EZData;
using UnityEngine;

public class ControlWithAvatar : DynamicControl
{
    public ControlWithAvatar(string prefabName = null) 
        : base(prefabName)
    {
    }

    public Property<Texture2D> AvatarProperty => _privateAvatarProperty;
    /// <summary>
    /// Reads and writes go through the same property that InitAvatar hands to Helper.LoadUserAvatar
    /// along with the URL.
    /// </summary>
    public Texture2D           Avatar { get { return AvatarProperty.GetValue(); } set { AvatarProperty.SetValue(value); } }
        
    protected virtual void InitAvatar(string avatarUrl)
    {
        Helper.LoadUserAvatar(avatarUrl, AvatarProperty);
    }

    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();
}
