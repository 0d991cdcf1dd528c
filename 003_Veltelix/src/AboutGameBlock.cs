/*
 * Backs an about-game panel built from the "AboutGame/AboutGameContent" prefab. Each shown value
 * (version, user id, two button labels, logo) is held in an EZData Property, with a plain accessor
 * that reads and writes through that Property. CreateControls fills every value once. The two
 * click handlers open localized links with Application.OpenURL.
 */
using EZData;
using UnityEngine;

public class AboutGameBlock : DynamicControl
{
    /// <summary>
    /// Each field backs one public Property getter below. The paired Value accessors go through
    /// GetValue and SetValue rather than touching the field.
    /// </summary>
    private readonly Property<string> _privateVersionProperty = new Property<string>();
    private readonly Property<string> _privateUserIdProperty = new Property<string>();
    private readonly Property<string> _PolyticsProperty = new Property<string>();
    private readonly Property<string> _rulesProperty = new Property<string>();
    private readonly Property<Texture2D> _privateLogoImageProperty = new Property<Texture2D>();


    public AboutGameBlock() : base("AboutGame/AboutGameContent")
    {
        
    }

    public Property<string> VersionProperty
    {
        get { return _privateVersionProperty; }
    }

    public string VersionValue
    {
        get { return VersionProperty.GetValue(); }
        set { VersionProperty.SetValue(value); }
    }
    
    public Property<string> UserIdProperty
    {
        get { return _privateUserIdProperty; }
    }

    public string UserIdValue
    {
        get { return UserIdProperty.GetValue(); }
        set { UserIdProperty.SetValue(value); }
    }
    
    public Property<string> PolyticsProperty
    {
        get { return _PolyticsProperty; }
    }

    public string PolyticsButtonLabel
    {
        get { return PolyticsProperty.GetValue(); }
        set { PolyticsProperty.SetValue(value); }
    }
    
    public Property<string> RulesProperty
    {
        get { return _rulesProperty; }
    }

    public string RulesButtonLabel
    {
        get { return RulesProperty.GetValue(); }
        set { RulesProperty.SetValue(value); }
    }
    
    public Property<Texture2D> LogoImageProperty
    {
        get { return _privateLogoImageProperty; }
    }

    public Texture2D LogoImage
    {
        get { return LogoImageProperty.GetValue(); }
        set { LogoImageProperty.SetValue(value); }
    }

    /// <summary>
    /// SetLabels runs first and can be overridden to change the version and user id text. The
    /// button labels and the logo are always set here, whatever a subclass does.
    /// </summary>
    protected override void CreateControls()
    {
        SetLabels();
        PolyticsButtonLabel = Language.Common.PrivacyPolicy;
        RulesButtonLabel = Language.Common.TermsOfUse;
        // Loads the logo into LogoImageProperty from the given resources bundle path.
        SetImage(LogoImageProperty, "resources/panels/logo.unity3d", false);
    }

    /// <summary>
    /// Builds the text by prefixing fixed labels. For example, a user whose Id is 42 gets "User ID:
    /// 42". The version text likewise comes from CoreBase.Params.VersionValue.
    /// </summary>
    protected virtual void SetLabels()
    {
        VersionValue = "Version: " + CoreBase.Params.VersionValue;
        UserIdValue = "User ID: " + CoreBase.Game.User.Id;
    }

    /// <summary>
    /// The target address is read from the localized message table when clicked, so each language
    /// can supply its own link.
    /// </summary>
    public void PolyticsClick()
    {
        Application.OpenURL(Language.Message.PrivacyPolicy_Link);
    }

    public void RulesClick()
    {
        Application.OpenURL(Language.Message.TermsOfUse_Link);
    }
}
