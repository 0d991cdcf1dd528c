using Assets.Core.Scripts.NGUIScripts.Dynamic.Controls;

/// <summary>
/// Lists what is still missing to upgrade the ace to its next level, and hides itself while an
/// upgrade is running or nothing is missing.
/// </summary>
public class AceRequirementsBlock : RequirementBlock
{
  
  protected override void BuildingsUpdated()
  {
    base.BuildingsUpdated();
    UpdateView();
  }
  
  protected override void AcesUpdate()
  {
    base.AcesUpdate();
    UpdateView();
  }
  
  private void UpdateView()
  {
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
        {
            return;
        }
        
        // Children are rebuilt from scratch on every buildings or aces update.
        CleanChilds();
        
        var ace = Data.Get<DictionaryInfo.Ace>("ace");
        var aceData = DataHelper.GetAceUpgradeQueueData(ace.Id, Data.CityId); // Находим данные о текущем апгрейде ачивки
        
        //  Дополнительная проверка: Если данные об ачивки вдруг появились, не показываем реквайрментс блок, потому что:
        // При апгрейде ачивки, реквайрментс блок уже не нужен.
        
        if (aceData != null)
        {
            Visible = false;
            return;
        }
        
        // Иначе заполняем реквайрменты для ачивки.
        var level = DataHelper.GetAceLevel(ace.Id, Data.CityId) + 1;

        DictionaryInfo.Condition behindMessageCondition = DataHelper.GetUpgradeProblems(Data.CityId, level, ace);
        
        if(behindMessageCondition == null || behindMessageCondition.Requirements.Count == 0)
        {
            Visible = false;
            return;
        }
        
        // A target past the last defined level means the ace is already at its maximum.
        RequirementsText = level > ace.Levels.Count
                                     ? Language.PantheonAes.AesHasReachedMaximumLevel
                                     : string.Format(Language.PantheonAes.RequirementsForEnhancingAesToLevel,level);
        
        FillRequirements(behindMessageCondition);

        AddChild<VBorderSpacingControl>(new VBorderSpacingControl(5));
        Visible = true;
    }
}
