/*
 * Result panel shown after a stone combination. It keeps the panel data given to the constructor,
 * and in CreateControls reads the stone, the result class, the stone data and the result count
 * from it. It then fills the bindable icon, class background, name and count properties while the
 * instance is hidden. The name is built by the overridable SetMaterialName, using the class colour
 * that GetColorByMaterialClass picks through the resolved colour helper.
 */
using Data;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class CombineResultBlock : DynamicControl
{
    private readonly PanelData _data;
    /// <summary>
    /// Null until CreateControls resolves it, so the colour methods below must not run before that.
    /// </summary>
    protected IColorsHelper colorsHelper;
    private readonly Property<Texture2D> _privateOutputMaterialImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateOutputMaterialNameProperty = new Property<string>();
    private readonly Property<Texture2D> _privateOutputMaterialClassProperty = new Property<Texture2D>();
    private readonly Property<string> _privateResultCountProperty = new Property<string>();

    public CombineResultBlock(PanelData data) : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/CombineResult") 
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

    public Property<string> OutputMaterialNameProperty
    {
        get { return _privateOutputMaterialNameProperty; }
    }

    public string OutputMaterialName
    {
        get { return OutputMaterialNameProperty.GetValue(); }
        set { OutputMaterialNameProperty.SetValue(value); }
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

    public Property<string> ResultCountProperty
    {
        get { return _privateResultCountProperty; }
    }

    public string ResultCount
    {
        get { return ResultCountProperty.GetValue(); }
        set { ResultCountProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The instance stays inactive while properties and anchors are set, and is shown only
        // after UpdateAnchors at the end.
        Instance.SetActive(false);

        colorsHelper = IoCSetup.Resolve<IColorsHelper>();

        var stone = _data.Get<DictionaryInfo.Stone>("stone");
        MaterialClassType result = _data.Get<MaterialClassType>("result");
        StoneData stoneData = _data.Get<StoneData>("stoneData");

        int count = _data.Get<int>("resultCount");

        // A non-positive count falls back to the count stored for this class in the stone data, or
        // to 1 when no stone data was set. For example, resultCount 0 with Classes[result] = 12
        // shows 12.
        if (count <= 0)
            count = stoneData != null ? stoneData.Classes[result] : 1;

        ResultCount = Helper.FormatNumberWithSeparator(count, ",", false);

        SetImage(OutputMaterialImageProperty, stone.GetIconByLevel(result), false);
        // The background resource path ends in the class's integer value, so each class needs a
        // matching texture under materialClassBackground.
        SetImageFromResource(OutputMaterialClassProperty, "materialClassBackground/material_background" + ((int)result), false, false);

        SetMaterialName(stone, result);

        UpdateAnchors();
        Instance.SetActive(true);
    }


    /// <summary>
    /// Builds the stone name in the [FFF5BB] tint, then the class colour tag, then the localised
    /// class name in brackets on a new line.
    /// </summary>
    protected virtual void SetMaterialName(DictionaryInfo.Stone stone, MaterialClassType output)
    {
        OutputMaterialName = "[FFF5BB]" + stone.Name + "[FFF5BB]" +
                             GetColorByMaterialClass(output) + "\n(" +
                             StoneProvider.GetProviderByStone(stone).TextProvider.ClassName(output) + ")";
    }


    /// <summary>
    /// Overridable so a subclass can change the Usual class colour alone; the other classes always
    /// use colorsHelper directly.
    /// </summary>
    protected virtual string GetUsualColor()
    {
        return colorsHelper.GetUsualColor();
    }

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
        // Any class not listed above gets an empty string, so no colour tag is added to the name.
        return string.Empty;
    }
}
