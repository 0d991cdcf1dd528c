/// <summary>Класс панели вывода информации о предмете</summary>
public class EnemyArmorDetailsPanel : CaptionPanel
{
	/// <summary>Конструктор</summary>
	public EnemyArmorDetailsPanel()
	{
	}

	/// <summary>Создание элементов</summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		// The caption is the localized armor name indexed by the armor's Id, so Data.ArmorData
		// must be set beforehand.
		Caption = Language.Armors.Armors_Name[Data.ArmorData.Id];
		DontCleanPanel = true;
		AddChild(IoCSetup.Resolve<EnemyArmorDetailsContent>());        
	}
}
