/*
 * Builds a scrollable march-details panel and decides which blocks go into the scroll from the
 * current march data, its type and what DataHelper allows to be shown. CreateControls first looks
 * the march up again for an own or foreign march and goes back if it is gone. It then lets the
 * subclass prepare its controls and fills _scroll along one of three paths: a no-army notice, the
 * army block with optional bonus details, or a resources block for support marches. The details
 * expander re-toggles the bonus info through DetailsChangedHandler, and march updates refresh
 * resources or close every panel on removal.
 */
using Data;
using Navigation;
using UnityEngine;

/// <summary>
/// Детали похода с информацией армии
/// </summary>
public abstract class CommandCenterMarchDetails : MarchControl
{
	/// <summary>
	/// Элемент скролла
	/// </summary>
	protected Scroll _scroll;

	/// <summary>
	/// Ресурсы
	/// </summary>
	private MarchDetailResources _marchDetailResources;

	/// <summary>
	/// Детали
	/// </summary>
	private ReportMailDetails _details;

	/// <summary>
	/// Информация
	/// </summary>
	private ReportArmyDetailsInformation _detailsInformation;

	/// <summary>
	/// Подготовить элементы
	/// </summary>
	protected abstract void PrepareControls();

	protected CommandCenterMarchDetails(MarchBaseData march)
		: base(march, "EmptyControlWithBackground")
	{

	}

	/// <summary>
	///  Создать контролы.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;

	    // Own marches are read with GetMarchData and foreign ones with GetForeignMarchData, both
	    // by city id and timer key; the cast gives both branches the type MarchBaseData.
	    var marchData = IsMyMarch
	        ? (MarchBaseData) DataHelper.GetMarchData(Data.CityId, MarchBase.TimerKey)
	        : DataHelper.GetForeignMarchData(Data.CityId, MarchBase.TimerKey);


	    // The march is no longer in the data, so the panel steps back and builds nothing.
	    if (marchData == null)
	    {
	        PanelManager.Back();
	        return;
	    }
		
		// _scroll is never assigned in this class, so PrepareControls must run before any AddChild
		// call below.
		PrepareControls();

		if (!DataHelper.CanShowMarchValue(MarchBase, 7))
		{
			var watchtower = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, marchData.CityId);

			// True only for an incoming attack held as ForeignMarchData with a watchtower below
			// level 21; it adds a link block after the notice.
			bool goToWatchtower = 
				DataHelper.IsIncomingAttackMarch(MarchBase.Type) &&  MarchBase is ForeignMarchData && watchtower.Level < 21;

		   var block = IoCSetup.Resolve<MarchDetailsNoArmy>(goToWatchtower);
			
			_scroll.AddChild(block);

			if (goToWatchtower)
				_scroll.AddChild(new GoToBuildingBlock());
		}
		else if (!DataHelper.IsSupportMarch(MarchBase.Type))
		{
			_scroll.AddChild(IoCSetup.Resolve<MarchDetailsArmy>(MarchBase));

			var watchtower = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, marchData.CityId);

			AddAfterDetailsArmySpacing();

			// Bonus details appear for own marches, or for foreign incoming attacks when the
			// watchtower is above level 16.
			if (MarchBase as ForeignMarchData == null || (DataHelper.IsIncomingAttackMarch(MarchBase.Type) && watchtower.Level > 16))
			{
				_details = new ReportMailDetails(true, hasHeader: false, headerCaption: "Details", IncludeWatchtowerLevel:false) { IsExpanded = true };
				_scroll.AddChild(_details);

				_details.StateChanged += DetailsChangedHandler;

				_detailsInformation = _scroll.AddChild(IoCSetup.Resolve<ReportArmyDetailsInformation>(MarchBase));
				_detailsInformation.Toggle();

				AddScrollSpacing();

				// With no bonuses both the expander and the info stay in the scroll but are
				// hidden.
				if (!_detailsInformation.HasBonuses)
				{
					_details.Visible = false;
					_detailsInformation.Visible = false;
				}
			}

			if (DataHelper.IsIncomingAttackMarch(MarchBase.Type) && MarchBase as ForeignMarchData != null && watchtower.Level < 17)
				_scroll.AddChild(new GoToBuildingBlock());

		}
		else
		{
			// Support marches show carried resources instead of an army.
			_marchDetailResources = new MarchDetailResources(MarchBase);
			_scroll.AddChild(_marchDetailResources);
		}
	}

	/// <summary>
	/// добавлять разделитель после блока с юнитами
	/// </summary>
	protected virtual void AddAfterDetailsArmySpacing()
	{
		_scroll.AddChild(new VBorderSpacingControl(7));
	}

	/// <summary>
	/// добавить разделитель после выбора скролла
	/// </summary>
	protected virtual void AddScrollSpacing()
	{
		_scroll.AddChild(new VBorderSpacingControl(7));
	}

	/// <summary>
	/// Обработчик изменения состояния детализации
	/// </summary>
	/// <param name="visible">сворачиваем детализацию</param>
	private void DetailsChangedHandler(bool visible)
	{
		// lock update
		bool locked = IsUpdateLocked;

		// The lock is taken only if no caller holds one, so an outer lock is never released here.
		if (!locked)
			LockUpdate(true);

		_detailsInformation.Toggle();

		// When the info is not moving forward, the scroll returns to its origin before relayout.
		if (!_detailsInformation.Forward)
			_scroll.ResetPosition(new Vector2(0, 0));

		_scroll.Update();

		// unlock update
		if (!locked)
			LockUpdate(false);
	}

	/// <summary>
	/// Обработка изменений в походе
	/// </summary>
	/// <param name="type"></param>
	/// <param name="cityId"></param>
	/// <param name="key"></param>
	protected override void MarchChanged(UpdateTypes type, int cityId, string key)
	{
		if (MarchBase == null)
			return;

		UpdateResources();

		// A ReverseAttack march hides the resources block, and it stays hidden on later updates.
		if (_marchDetailResources != null)
			if (MarchBase.Direction == Braredex.Vikings.Server.API.MarchDirection.ReverseAttack)
			{
				_marchDetailResources.Visible = false;
			}

		if (type == UpdateTypes.Remove)
			PanelManager.CloseAll(true);
	}

	/// <summary>
	/// Обновление ресурсов
	/// </summary>
	private void UpdateResources()
	{
		// Resources refresh only for support marches whose value 7 may be shown and whose block
		// exists.
		if (_marchDetailResources == null  || !DataHelper.CanShowMarchValue(MarchBase, 7) || !DataHelper.IsSupportMarch(MarchBase.Type))
			return;

		_marchDetailResources.UpdateResources();
	}

	/// <summary>
	/// Обработка изменений в походе в удаленном замке
	/// </summary>
	/// <param name="type"></param>
	/// <param name="cityId"></param>
	/// <param name="key"></param>
	protected override void ForeignMarchChanged(UpdateTypes type, int cityId, string key)
	{
		if (type == UpdateTypes.Remove)
			PanelManager.CloseAll(true);
	}
}
