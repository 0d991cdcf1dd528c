/*
 * Error state shown when the building level is too low for a combination. CreateControls reads the
 * class type and stone provider from the panel data and asks the provider which building level
 * that class needs. It then sets the text to the provider's message, prefixed with the main
 * colour. Both colour methods are overridable, so subclasses can restyle the text.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class LevelErrorBlock : DynamicControl
{
    private PanelData _data;
    private readonly Property<string> _privateInfoTextProperty = new Property<string>();

    public LevelErrorBlock(PanelData data) : base("BuildingsPanel/Jewelry/Combination/InfoControl/States/LevelError")
    {
        _data = data;
    }

    public Property<string> InfoTextProperty
    {
        get { return _privateInfoTextProperty; }
    }

    public string InfoText
    {
        get { return InfoTextProperty.GetValue(); }
        set { InfoTextProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var classType = _data.Get<MaterialClassType>("classType");
        var stoneProvider = _data.Get<StoneProvider>("stoneProvider");
        var buildingLevel = stoneProvider.BuildingLevelByClassType(classType);

        // The class colour tag goes to the text provider as an argument, while the main colour is
        // put in front of the whole message.
        InfoText = MainTextColor()+stoneProvider.TextProvider.NeedBuildingForCombine(classType, buildingLevel,
            GetColorByMaterialClass(classType));
    }


    protected virtual string GetColorByMaterialClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Legendary:
                return "[efba00]";
            case MaterialClassType.Epic:
                return "[84268f]";
            case MaterialClassType.Magic:
                return "[1860aa]";
            case MaterialClassType.Unusual:
                return "[46870d]";
            case MaterialClassType.Usual:
                return "[ffffff]";
            case MaterialClassType.Simple:
                return "[7d7d7d]";
        }
        // Any class not listed above gets an empty string, so no colour tag is passed.
        return string.Empty;
    }

    protected virtual string MainTextColor()
    {
        return "[DCA563]";
    }
}
