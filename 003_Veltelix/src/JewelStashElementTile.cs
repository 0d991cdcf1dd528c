/*
 * Renders one stone: its name, the JewelElementClassesContainer row whose clicks it relays, and
 * one JewelElementBonusContainer per boost row. Clean runs the base cleanup first, then drops the
 * container's handler and cleans the container.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using System.Collections.Generic;
using UnityEngine;

public class JewelStashElementTile : DynamicControl
{
  protected readonly Data.StoneData _stoneData;
  private JewelElementClassesContainer _classesContainer;

  public Parameter3Handler<Data.StoneData, MaterialClassType, int> Clicked;

  #region Properties

  private readonly Property<string> _privateNameProperty = new Property<string>();

  public Property<string> NameProperty
  {
    get { return _privateNameProperty; }
  }

  public string Name
  {
    get
    {
      return NameProperty.GetValue();
    }
    set { NameProperty.SetValue(value); }
  }

  public int BootsCount { get; private set; }

  #endregion

  public JewelStashElementTile(Data.StoneData data)
    : base("BuildingsPanel/Jewelry/Safe/JewelStashElementTile")
  {
    _stoneData = data;
  }

  public override Transform ContentTransform
  {
    get
    {
      return Instance.transform.Find("content/childs");
    }
  }

  public override void Clean()
  {
    base.Clean();
    if (_classesContainer != null)
    {
      _classesContainer.Clicked -= ClickedHandler;
      _classesContainer.Clean();
      _classesContainer = null;
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    Name = _stoneData.Stone.Name;


    _classesContainer = IoCSetup.Resolve<JewelElementClassesContainer>(_stoneData);
    _classesContainer.Clicked += ClickedHandler;
    AddChild(_classesContainer);


    // The Simple list sets the row count, and every other class list in Boosts must hold at least
    // that many entries for the indexing below.
    BootsCount = _stoneData.Stone.Boosts[MaterialClassType.Simple].Count;

    var boosts = new List<Dictionary<MaterialClassType, StoneBoost>>(BootsCount);

    for (var i = 0; i < BootsCount; i++)
    {
      boosts.Add(new Dictionary<MaterialClassType, StoneBoost>(EnumComparer.MaterialClassType));
    }

    // Transposes class → boost list into row → (class → boost). With Simple [S0, S1] and Epic [E0,
    // E1], row 0 is {Simple: S0, Epic: E0} and row 1 is {Simple: S1, Epic: E1}.
    foreach (var classBoost in _stoneData.Stone.Boosts)
    {
      for (var i = 0; i < BootsCount; i++)
      {
        boosts[i][classBoost.Key] = classBoost.Value[i];
      }
    }

    for (var i = 0; i < boosts.Count; i++)
    {
      AddChild(IoCSetup.Resolve<JewelElementBonusContainer>(_stoneData, boosts[i]));
    }
  }

  private void ClickedHandler(Data.StoneData stoneData, MaterialClassType classType, int count)
  {
    if (Clicked != null)
    {
      Clicked(stoneData, classType, count);
    }
  }

}
