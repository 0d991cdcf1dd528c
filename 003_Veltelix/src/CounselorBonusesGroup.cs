/*
 * Abstract base for the counselor bonus groups. It stores the dictionary counselor, its optional
 * city data and a resolved statistics helper for subclasses, and reports its height as the sum of
 * its children. UpdateControls updates each visible child and adds its preferred height to
 * _size.Y, which PreferableSize returns; X is not set in this class.
 */
using UnityEngine;
using ValueInfo = Assets.Core.Scripts.NGUIScripts.Dynamic.Controls.BuildingPanel.Castle.Statistics.ValueInfo;

/// <summary>
/// Логика отображения бонусов, приносимых верховным. Пассивные + дополнительные бонусы.
/// </summary>
public abstract class CounselorBonusesGroup : DynamicControl
{
  public abstract bool IsHasBonuses { get; }

  public CounselorBonusesGroup(DictionaryInfo.Counselor counselor, Data.CounselorData counselorData, string prefabName = null) 
    : base(prefabName)
	{
	  _size = new Point();
	  _counselor = counselor;
	  _counselorData = counselorData;

    _helper = IoCSetup.Resolve<CounselorBonusesStatisticsHelper>();
	}

  public override Point PreferableSize
  {
	get
	{
		return _size;
	}
  }

  protected virtual DetailTownStatisticsGroup CreateGroupControl()
  {
	return AddChild(IoCSetup.Resolve<DetailTownStatisticsGroup>());
  }

  protected override void UpdateControls()
  {
    base.UpdateControls();

    // The height is reset before summing so repeated updates do not accumulate, and hidden
    // children add nothing.
    _size.Y = 0;
    for (int i = 0, count = ChildCount; i < count; i++)
    {
      DynamicControl group = GetChild(i);
      if (!group.Visible) continue;

      group.Update();
      _size.Y += group.PreferableSize.Y;
    }
  }


  protected Point _size;
  protected DictionaryInfo.Counselor _counselor;
  protected Data.CounselorData _counselorData;
  protected CounselorBonusesStatisticsHelper _helper;
}
