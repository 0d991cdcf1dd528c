/*
 * Shows a barrack unit's type, its type icon and a table of unit types it fares well or badly
 * against. Five EZData string properties hold the texts and the icon name that the prefab binds
 * to. Each is exposed both as its Property object and as a plain string wrapper. CreateControls
 * fills them from the game dictionary, using the "unitId" entry in Data. It then reads the attack
 * priorities of the unit's type and adds one BarrackUnitCharacteristicsItem row per table line.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

namespace Veltelix {
public class BarrackCharacteristicsBlock : global::BarrackCharacteristicsBlock {
  /// <summary>
  /// Backing values for the bindings; the fields are readonly, so each binding sees one Property
  /// instance for the whole life of the block.
  /// </summary>
  private readonly Property<string> _privateUnitTypeTitleProperty = new Property<string>();
  private readonly Property<string> _privateUnitTypeTextProperty = new Property<string>();
  private readonly Property<string> _privateStrengthsProperty = new Property<string>();
  private readonly Property<string> _privateUnitTypeIconProperty = new Property<string>();
  private readonly Property<string> _privateWeaknessesProperty = new Property<string>();
  
  /// <summary>
  /// Subclasses can pass a different prefab path, as the scout block does.
  /// </summary>
  public BarrackCharacteristicsBlock(string prefab = "BuildingsPanel/Barrack/Unit/BarrackUnitCharacteristicsBlock")
    : base(prefab) {}
  
  public Property<string> UnitTypeTitleProperty {
    get {
      return _privateUnitTypeTitleProperty;
    }
  }
  
  public string UnitTypeTitle {
    get {
      return UnitTypeTitleProperty.GetValue();
    }
    set {
      UnitTypeTitleProperty.SetValue(value);
    }
  }
  
  public Property<string> UnitTypeTextProperty {
    get {
      return _privateUnitTypeTextProperty;
    }
  }
  
  public string UnitTypeText {
    get {
      return UnitTypeTextProperty.GetValue();
    }
    set {
      UnitTypeTextProperty.SetValue(value);
    }
  }
  
  public Property<string> StrengthsProperty {
    get {
      return _privateStrengthsProperty;
    }
  }
  
  public string Strengths {
    get {
      return StrengthsProperty.GetValue();
    }
    set {
      StrengthsProperty.SetValue(value);
    }
  }
  
  public Property<string> UnitTypeIconProperty {
    get {
      return _privateUnitTypeIconProperty;
    }
  }
  
  public string UnitTypeIcon {
    get {
      return UnitTypeIconProperty.GetValue();
    }
    set {
      UnitTypeIconProperty.SetValue(value);
    }
  }
  
  public Property<string> WeaknessesProperty {
    get {
      return _privateWeaknessesProperty;
    }
  }
  
  public string Weaknesses {
    get {
      return WeaknessesProperty.GetValue();
    }
    set {
      WeaknessesProperty.SetValue(value);
    }
  }
  
  /// <summary>
  /// Points the content root at the "Table" child found in the prefab instead of the base content
  /// root.
  /// </summary>
  public override Transform ContentTransform {
    get {
      return Find("Table");
    }
  }
  
  protected override void CreateControls() {
    base.CreateControls();
    // An empty id leaves all five properties at their current values and adds no rows.
    UnitId unitId = Data.Get<UnitId>("unitId");
    if (unitId == UnitId.Empty) {
      return;
    }
    DictionaryInfo.Unit unit = CoreBase.Game.Dictionary.Units[unitId];
    UnitTypeTitle = Language.Units_Dialog.UnitType;
    // The unit type's integer value is used directly as the index into the localized type names,
    // so that list must follow the enum's order.
    UnitTypeText = (string) Language.Units_Dialog.UnitTypes[(int) unit.Type];
    Strengths = Language.Units_Dialog.StrongAgainst + ":";
    Weaknesses = Language.Units_Dialog.WeekAgainst + ":";
    
    // A type with no case here leaves UnitTypeIcon unchanged. The row items map the same types in
    // CreateIcon, where any other type falls back to "Infantry".
    switch (unit.Type) {
      case UnitType.Archer:
        UnitTypeIcon = "Archers";
        break;
      case UnitType.Cavalry:
        UnitTypeIcon = "Cavalry";
        break;
      case UnitType.Infantry:
        UnitTypeIcon = "Infantry";
        break;
      case UnitType.Siege:
        UnitTypeIcon = "Siege";
        break;
      case UnitType.Scout:
        UnitTypeIcon = "Scout";
        break;
      case UnitType.Killer:
        UnitTypeIcon = "Killer";
        break;
    }
    System.Collections.Generic.Dictionary<UnitType, DictionaryInfo.AttackPriorityData> attackPriorities = CoreBase.Game.Dictionary.AttackPriorities[unit.Type].List;
    System.Collections.Generic.List<UnitType> weakTypes = new System.Collections.Generic.List<UnitType>();
    System.Collections.Generic.List<UnitType> strongTypes = new System.Collections.Generic.List<UnitType>();
    // A negative priority marks a type this unit is weak against and a positive one a type it is
    // strong against; zero puts it in neither list. The type stored is the one inside the value,
    // not the dictionary key.
    foreach (System.Collections.Generic.KeyValuePair<UnitType, DictionaryInfo.AttackPriorityData> keyValuePair in attackPriorities) {
      if (keyValuePair.Value.Value < 0) {
        weakTypes.Add(keyValuePair.Value.Type);
      }
      if (keyValuePair.Value.Value > 0) {
        strongTypes.Add(keyValuePair.Value.Type);
      }
    }
    // There are as many rows as entries in the longer list, and the shorter column is padded with
    // UnitType.Empty. For example, 3 weak and 1 strong type give 3 rows: (w0, s0), (w1, Empty),
    // (w2, Empty).
    int count = weakTypes.Count > strongTypes.Count ? weakTypes.Count : strongTypes.Count;
    
    for (int index = 0; index < count; ++index) {
      UnitType weakType = index < weakTypes.Count ? weakTypes[index] : UnitType.Empty;
      UnitType strongType = index < strongTypes.Count ? strongTypes[index] : UnitType.Empty;
      AddChild<BarrackUnitCharacteristicsItem>(new BarrackUnitCharacteristicsItem(unit.Type, weakType, strongType));
    }
  }
}
}
