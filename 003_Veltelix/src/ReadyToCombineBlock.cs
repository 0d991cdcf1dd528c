/*
 * Ready state of the combination info area, showing the input stone and the resulting stone side
 * by side. CreateControls reads the stone and the input and result classes from the panel data
 * kept by the constructor. It sets each side's icon, class background and coloured name, then
 * shows the instance once anchors are updated. Names come from the overridable SetMaterialsName,
 * with colours chosen by GetColorByMaterialClass through the colour helper resolved in
 * CreateControls.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class ReadyToCombineBlock : DynamicControl
{
    private readonly PanelData _data;
    /// <summary>
    /// Null until CreateControls resolves it, so the colour methods must not be called earlier.
    /// </summary>
    protected IColorsHelper colorsHelper;

    private readonly Property<Texture2D> _privateOutputMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateInputMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateInputMaterialNameProperty = new Property<string>();
    private readonly Property<string> _privateOutputMaterialNameProperty = new Property<string>();
    private readonly Property<Texture2D> _privateInputMaterialClassProperty = new Property<Texture2D>();
    private readonly Property<Texture2D> _privateOutputMaterialClassProperty = new Property<Texture2D>();

    public ReadyToCombineBlock(PanelData data) : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/ReadyToCombine") 
    {
        _data = data;
    }

    public Property<Texture2D> OutputMaterialImageProperty
    {
        get { return _privateOutputMaterialImageProperty; }
    }

    public Texture2D OutputMaterialImage
    {
        get { return OutputMaterialImageProperty.GetValue(); }
        set { OutputMaterialImageProperty.SetValue(value); }
    }

    public Property<Texture2D> InputMaterialImageProperty
    {
        get { return _privateInputMaterialImageProperty; }
    }

    public Texture2D InputMaterialImage
    {
        get { return InputMaterialImageProperty.GetValue(); }
        set { InputMaterialImageProperty.SetValue(value); }
    }

    public Property<string> InputMaterialNameProperty
    {
        get { return _privateInputMaterialNameProperty; }
    }

    public string InputMaterialName
    {
        get { return InputMaterialNameProperty.GetValue(); }
        set { InputMaterialNameProperty.SetValue(value); }
    }

    public Property<string> OutputMaterialNameProperty
    {
        get { return _privateOutputMaterialNameProperty; }
    }

    public string OutputMaterialName
    {
        get { return OutputMaterialNameProperty.GetValue(); }
        set { OutputMaterialNameProperty.SetValue(value); }
    }

    public Property<Texture2D> InputMaterialClassProperty
    {
        get { return _privateInputMaterialClassProperty; }
    }

    public Texture2D InputMaterialClass
    {
        get { return InputMaterialClassProperty.GetValue(); }
        set { InputMaterialClassProperty.SetValue(value); }
    }

    public Property<Texture2D> OutputMaterialClassProperty
    {
        get { return _privateOutputMaterialClassProperty; }
    }

    public Texture2D OutputMaterialClass
    {
        get { return OutputMaterialClassProperty.GetValue(); }
        set { OutputMaterialClassProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Hidden while the images and names are filled, then activated only after UpdateAnchors.
        Instance.SetActive(false);

        colorsHelper = IoCSetup.Resolve<IColorsHelper>();

        var stone = _data.Get<DictionaryInfo.Stone>("stone");
        MaterialClassType input = _data.Get<MaterialClassType>("inputType");
        MaterialClassType output = _data.Get<MaterialClassType>("resultType");

        // Both icons come from the same stone, at the input class level and at the result class
        // level.
        SetImage(InputMaterialImageProperty, stone.GetIconByLevel(input), false);
        SetImage(OutputMaterialImageProperty, stone.GetIconByLevel(output), false);

        // The background path ends in the class's integer value; for example, a class whose value
        // is 3 loads material_background3.
        SetImageFromResource(InputMaterialClassProperty, "materialClassBackground/material_background" + ((int)input),
            false, false);
        SetImageFromResource(OutputMaterialClassProperty, "materialClassBackground/material_background" + ((int)output),
            false, false);

        SetMaterialsName(stone, input, output);

        UpdateAnchors();
        Instance.SetActive(true);
    }


    /// <summary>
    /// Separator between the stone name and the bracketed class name; it is a new line here and
    /// overridable so subclasses can join them differently.
    /// </summary>
    protected virtual string GetTextBetweenNameAndQuality()
    {
        return "\n";
    }

    /// <summary>
    /// Both names follow one pattern: the stone name in [FFF5BB], the class colour tag, the
    /// separator, then the class name in brackets. The text provider is looked up once from the
    /// stone and used for both.
    /// </summary>
    protected virtual void SetMaterialsName(DictionaryInfo.Stone stone, MaterialClassType input, MaterialClassType output)
    {
        var textProvider = StoneProvider.GetProviderByStone(stone).TextProvider;
        InputMaterialName = "[FFF5BB]" + stone.Name + "[FFF5BB]" + GetColorByMaterialClass(input) +
                            GetTextBetweenNameAndQuality() +
                            "("+ textProvider.ClassName(input) + ")";
        OutputMaterialName = "[FFF5BB]" + stone.Name + "[FFF5BB]" + GetColorByMaterialClass(output) +
                             GetTextBetweenNameAndQuality() +
                             "(" + textProvider.ClassName(output) + ")";
    }

    /// <summary>
    /// Overridable so a subclass can change only the Usual class colour.
    /// </summary>
    protected virtual string GetUsualColor()
    {
        return colorsHelper.GetUsualColor();
    }


    /// <summary>
    /// Maps each known class to the helper's colour, with Usual going through the virtual
    /// GetUsualColor. Any other value returns an empty string, so no tag is added.
    /// </summary>
    protected string GetColorByMaterialClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Legendary:
                return colorsHelper.GetLegendaryColor();

            case MaterialClassType.Epic:
                return colorsHelper.GetEpicColor();

            case MaterialClassType.Magic:
                return colorsHelper.GetMagicColor();

            case MaterialClassType.Unusual:
                return colorsHelper.GetUnusualColor();

            case MaterialClassType.Usual:
                return GetUsualColor();

            case MaterialClassType.Simple:
                return colorsHelper.GetSimpleColor();
        }
        return string.Empty;
    }
}
