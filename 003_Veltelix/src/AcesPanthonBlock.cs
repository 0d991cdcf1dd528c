/*
 * Lists bonuses from the city's aces for one pantheon. CreateControls sets the icon and enemy type
 * from the pantheon's dictionary entry, then adds one AceBonusValue row for each owned ace of that
 * pantheon whose current level has a dictionary entry, or an empty placeholder if there is none.
 * The list is rebuilt when an ace change includes any ace of this pantheon.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Pantheon;
using UnityEngine;

/// <summary>
/// Pantheon list control
/// </summary>
public class AcesPanthonBlock : DynamicControl
{
    public AcesPanthonBlock(PantheonType pantheonType, string prefab = "Aces/Pantheon/AcesPanthonBlock") : base(prefab)
    {
        PantheonType = pantheonType;
    }

    #region Properties

    private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> IconProperty
    {
        get
        {
            return _privateIconProperty;
        }
    }
    public Texture2D Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Stored as int and cast to PantheonType by the accessor.
    /// </summary>
    private readonly EZData.Property<int> _privatePantheonTypeProperty = new EZData.Property<int>();
    public EZData.Property<int> PantheonTypeProperty
    {
        get
        {
            return _privatePantheonTypeProperty;
        }
    }

    public PantheonType PantheonType
    {
        get
        {
            return (PantheonType)PantheonTypeProperty.GetValue();
        }
        set
        {
            PantheonTypeProperty.SetValue((int)value);
        }
    }

    private readonly EZData.Property<int> _privateEnemyTypeProperty = new EZData.Property<int>();
    public EZData.Property<int> EnemyTypeProperty
    {
        get
        {
            return _privateEnemyTypeProperty;
        }
    }

    public PantheonType EnemyType
    {
        get
        {
            return (PantheonType)EnemyTypeProperty.GetValue();
        }
        set
        {
            EnemyTypeProperty.SetValue((int)value);
        }
    }

    /// <summary>
    /// Returns the object named Table as the content transform.
    /// </summary>
    public override Transform ContentTransform
    {
        get
        {
            return Find("Table");
        }
    }
    #endregion

    #region Base

    public override void Clean()
    {
        base.Clean();

        CoreBase.Game.AcesManager.Changed -= AceChangedHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        SetImage(IconProperty, CoreBase.Game.Dictionary.Pantheons[PantheonType].Icon);
        EnemyType = CoreBase.Game.Dictionary.Pantheons[PantheonType].EnemyType;

        UpdateView();
        
        CoreBase.Game.AcesManager.Changed += AceChangedHandler;
    }
    #endregion

    /// <summary>
    /// Stops at the first matching id, so an event that touches several aces of this pantheon
    /// rebuilds the list only once.
    /// </summary>
    private void AceChangedHandler(UpdateTypes type, List<int> aceIds)
    {
        for (var i = 0; i < aceIds.Count; i++)
        {
            DictionaryInfo.Ace ace;
            if (!CoreBase.Game.Dictionary.Aces.TryGetValue(aceIds[i], out ace) || ace.Pantheon != PantheonType)
            {
                continue;
            }

            UpdateView();

            break;
        }
    }

    private void UpdateView()
    {
        LockUpdate(true);
        CleanChilds();

        // True once at least one ace was added; while false, the empty placeholder is shown.
        var hasAces	= false;
        var count			= 0;
        // count grows only for added rows, so indexes stay 0, 1, 2 even when some aces are
        // skipped; aces whose current level has no dictionary entry are left out.
        foreach (var aceData in Data.City.Aces.Values)
        {
            DictionaryInfo.Ace ace;
            if (!CoreBase.Game.Dictionary.Aces.TryGetValue(aceData.Id, out ace) || ace.Pantheon != PantheonType)
            {
                continue;
            }

            DictionaryInfo.AceLevel bonus;
            if (!ace.Levels.TryGetValue(aceData.Level, out bonus))
            {
                continue;
            }

            hasAces = true;
            FillAce(count++, aceData, bonus);
        }

        if (!hasAces)
        {
            AddChild<AcesPantheonEmpty>();
        }

        LockUpdate(false);
    }

    /// <summary>
    /// Each row shows the ace's localized name and its level's PantheonDisplayBonus formatted as a
    /// signed percentage.
    /// </summary>
    private void FillAce(int index, AceData aceData, DictionaryInfo.AceLevel aceLevel)
    {
        AddChild(new AceBonusValue(
            index,
            Language.PantheonAes.Aes_Name[aceData.Id],
            Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo.PersentPositiveWithSign.ToString(aceLevel.PantheonDisplayBonus, false),
            null,
            "Aces/AcePanel/Bonuses/AceBonusValue"));
    }
}
