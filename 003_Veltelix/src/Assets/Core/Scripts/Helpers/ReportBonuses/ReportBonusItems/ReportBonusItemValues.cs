/*
 * Adds up report bonus numbers separately for the self side and the enemy side. Each side's value
 * merges incoming numbers by value type through Append.
 */
using System;

namespace Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems
{
  public struct ReportBonusValue
  {
    public float Value;
    public ReportBonusValueType Type;

    public ReportBonusValue Append( ReportBonusValue value ) => Append( value.Value, value.Type );
    
    /// <summary>
    /// Merge rules: an Undefined value takes the incoming value and type as they are. Required adds
    /// only Required input. Info adds Info input, and Required input replaces it. Any other pair
    /// leaves the value unchanged. Example: Info 5, then Info 3 gives Info 8, then Required 2 gives
    /// Required 2, then Info 4 is ignored.
    /// </summary>
    public ReportBonusValue Append( float value, ReportBonusValueType type )
    {
      switch( Type )
      {
        case ReportBonusValueType.Undefined:
          Value = value;
          Type  = type;
          break;
        
        case ReportBonusValueType.Required when type == ReportBonusValueType.Required:
          Value += value;
          break;
        
        case ReportBonusValueType.Info:
          switch( type )
          {
            case ReportBonusValueType.Info:
              Value += value;
              break;

            case ReportBonusValueType.Required:
              Value = value;
              Type  = type;
              break;
          }
          break;
      }

      // This is a struct, so the change is made on a copy, and callers must store the returned
      // value, as AddValue does.
      return this;
    }

    public static implicit operator float( ReportBonusValue value ) => value.Value;
  }
  
  public class ReportBonusItemValues : IReportBonusValueGetter
  {
    public ReportBonusValue? SelfValue;
    public ReportBonusValue? EnemyValue;

    public ReportBonusValue? GetValue( ReportBonus.Side side ) => side == ReportBonus.Side.Self ? SelfValue : EnemyValue;

    /// <summary>
    /// A side with no value yet starts from the default struct, whose Type is the enum's zero
    /// value, before Append runs.
    /// </summary>
    public void AddValue( ReportBonus.Side side, float value, ReportBonusValueType type )
    {
      if( side == ReportBonus.Side.Self )
        SelfValue = SelfValue.GetValueOrDefault().Append( value, type );
      else 
        EnemyValue = EnemyValue.GetValueOrDefault().Append( value, type );
    }
  }
}
