/*
 * Declares interfaces only, with no logic of their own, so callers can depend on a contract
 * instead of on a concrete panel, helper or data source. Many helper contracts take a
 * DynamicControl as the layout or control to act on, and some return the DynamicControl or
 * TabControl they create so the caller can keep building on it. Change notices are exposed as
 * events typed with the EmptyHandler and ParameterHandler delegates from DynamicDelegates.cs.
 * Every implementer must supply each member, so adding or renaming a member here means the same
 * change in each implementing class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Core.Scripts.Helpers.ReportBonuses;
using ReportBonusItems = Assets.Core.Scripts.Helpers.ReportBonuses.ReportBonusItems;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public interface IAdvisor
{
	void Start();
	void UpdateAdvisor();
	void Stop();
}

public interface IAllianceBattleMailListItemHelper
{
	string FormatDateTime(DateTime date);
}

public interface IAllianceListBox
{
	void SelectItem(int i);
	/// <summary>
	/// Subscribers get one int through ParameterHandler&lt;int&gt;; the contract itself does not
	/// tie raising this event to SelectItem.
	/// </summary>
	event ParameterHandler<int> ItemSelected;
	void Clean();
	/// <summary>
	/// Returns a DynamicControl so the call can be chained; whether that is the same child passed
	/// in is left to the implementer.
	/// </summary>
	DynamicControl AddChild(DynamicControl child);
}
public interface IArmyBaseBlockHelper
{
	Point GetPreferableSize(ArmyBaseBlock block);
}

public interface IBankOfferHelper
{
	int ChildPositionOffset { get; }

	void AddPreSpacing(DynamicControl layout);
	void AddMidSpacing(DynamicControl layout);
	void AddPostSpacing(DynamicControl layout);
	string GetAdditionalPercentageValue(ProposalData data);
	string GetAdditionalGoldValue(ProposalData data);
}

public interface IBaseItemHelper
{
	void RectChange(DynamicControl control);
}

public interface IBlackListPanelHelper
{
	void AddTopControl(DynamicControl control);
	void BackTopSpacing(DynamicControl control);
	void BackBottomSpacing(DynamicControl control);
	void ScrollTopSpacing(DynamicControl control);
	void AddItemSpacing(DynamicControl control);
}

public interface IBonusBlockItemHelper
{
	string DefaultColor { get; }
	string ImproveColor { get; }
	string ImproveColorWithoutProgressFirstPart { get; }
	string ImproveColorWithoutProgressSecondPart { get; }
	string PlusSign { get; }
	string Distance { get; }

	/// <summary>
	/// Receives a size already computed by the caller and returns the size to use, so an
	/// implementer can pass it through unchanged or replace it.
	/// </summary>
	Point PreferableSize(BonusBlockItem control, Point preferableSize);
}

public interface IBoostItemHelper
{
	string GetItemCount(long itemCount);
}
public interface IBoostPanelContentHelper
{
	void AddTopBorder(DynamicControl layout);
	void AddBottomBorder(DynamicControl layout);
}
public interface IBoostShopPanelContentHelper
{
	void AddTopBorder(DynamicControl layout);
	void AddBottomBorder(DynamicControl layout);

	BuyableItem CreateBuyableItem(DictionaryInfo.Item itemData);
}

public interface ICityView
{
	/// <summary>
	/// UnityEngine is written out in full because the file has no using directive for that
	/// namespace.
	/// </summary>
	UnityEngine.Vector3 CurrentCameraPosition { get; }
	float GetLeftPosition();
	float GetTopPosition();
}

public interface IColorsHelper
{
	string GetSimpleColor();
	string GetCounselorSimpleColor();

	string GetUsualColor();
	string GetUnusualColor();
	string GetMagicColor();
	string GetEpicColor();
	string GetLegendaryColor();
	string GetWhiteColor();
}

public interface ICompetitionKingdomsPair
{
	int KingdomId1 { get; }
	CompetitionKingdomsStagePointsData Kingdom1StagePoints { get; }

	int KingdomId2 { get; }
	CompetitionKingdomsStagePointsData Kingdom2StagePoints { get; }
}

public interface ICompressableBlock
{
	string PrefsKey { get; }

	void UpdateText(bool compressed);
}

public interface ICouncilListFiller
{
	/// <summary>
	/// Generic over the item type so one filler serves any list: itemBuilder turns a single item
	/// into a control, while blobBuilder takes no argument and so cannot depend on any particular
	/// item.
	/// </summary>
	void Fill<T>(Scroll scroll, IEnumerable<T> items, Func<T, DynamicControl> itemBuilder, Func<DynamicControl> blobBuilder);
}

public interface ICraftSelected
{
	MaterialClassType ClassType { get; }

	string IconUrl { get; }

	bool Enabled { get; }

	bool Exists { get; }
}

public interface ICrest
{
	int Id { get; }

	string AssetId { get; }
}

public interface IDetailStatisticsHelper
{
	void AddTileGroupSpacing(DynamicControl layout);
	void AddTileGroupOptionalSpacing(DynamicControl layout);
	void AddSeparatorSpacing(DynamicControl layout);
	void CreateLineSeparator(DynamicControl layout, DynamicControl parentLayout);
	void CreateGroupSpacing(DynamicControl layout, DynamicControl parentLayout, int height);
	DetailTilesGroupContainer CreateDetailTilesGroupContainer(string prefabName = "");
}

public interface IItemActionValidator
{
	/// <summary>
	/// Results arrive through the bool callback instead of a return value, which lets an
	/// implementer answer after the method returns; callers must continue inside the handler, not
	/// after the call.
	/// </summary>
	void ValidateUse(DictionaryInfo.Item item, ParameterHandler<bool> resultHandler);
	void ValidateBuy(DictionaryInfo.Item item, ParameterHandler<bool> resultHandler);
	void ValidateBuyAndUse(DictionaryInfo.Item item, ParameterHandler<bool> resultHandler);
}

public interface IMailContentHelper
{
	void AddTopBorder(DynamicControl layout);
}
public interface IMailInputFieldControlHelper
{
	int BackgroundBaseHeight();
	int InputFieldBaseHeight();
}
public interface IMailListHelper
{
	void AddTopBorder(DynamicControl layout);
	void AddScrollBorder(DynamicControl layout);
}
public interface IMailPanelHelper
{
	TabControl AddTabControl(DynamicControl layout);
}

public interface IMarchInfoBaseHelper
{
	/// <summary>
	/// All three have setters, so callers as well as the implementer can change these values.
	/// </summary>
	string DescriptionColor { get; set; }
	string LocationNameColor { get; set; }
	string TextFormat { get; set; }

	int GetProgressSliderPosition(bool leftToRight, float x);
}

public interface IPushNotificationSettingsPanelHelper
{
	DynamicControl AddBackground(DynamicControl layout);
	void AddSeparator(DynamicControl layout);
}

public interface IQuestListPanelHelper
{
	string completedIconName { get; }
	Dictionary<QuestCategory, string> categoryIconNames { get; }
	int spaceBetweenItems { get; }

	void AddTopBorder(DynamicControl layout);
	void AddRecommendedQuest(DynamicControl layout);
	DynamicControl AddRecommendedSeparator(DynamicControl layout);
	void AddBottomBorder(DynamicControl layout);
}
public interface IQuestPanelHelper
{
	void AddTopBorder(DynamicControl layout);
	void AddBottomBorder(DynamicControl layout);
	void AddDescription(DynamicControl layout);
	void AddSpacing(DynamicControl layout);
}
/// <summary>
/// Mixes per-entry operations, each taking the TimerData it acts on, with properties that apply to
/// the whole queue, such as the texts, the boost type and the free-boost and help switches.
/// </summary>
public interface IInProcessData
{
	/// <summary>
	/// The non-generic ICollection yields elements typed as object, so readers of Queue must cast
	/// each entry.
	/// </summary>
	ICollection Queue { get; }

	bool QueueContains(TimerData timerData);
	bool IsDone(TimerData timerData);
	string Title(TimerData timerData);

	string Description { get; }
	string DoneText { get; }
	string CancelText { get; }

	void SpeedUp(TimerData timerData);

	bool FreeBoostEnabled { get; }
	FreeSpeedupProcessType FreeSpeedupProcessType { get; }

	void Complete(TimerData timerData);

	bool HelpEnabled { get; }
	HelpType HelpType { get; }
	void Help(TimerData timerData);

	BoostType BoostType { get; }

	void HireSecond();

	string HireDescription { get; }
}

public interface IReportBonusValueFormater
{
	string FormatBonusValue(ReportBonus bonus, ReportBonus.Side side, bool showQuestionMark);

	/// <summary>
	/// ReportBonusItems resolves through the alias among the using directives to the type in
	/// Assets.Core.Scripts.Helpers.ReportBonuses.
	/// </summary>
	string FormatBounsItemValue(
		ReportBonus bonus,
		ReportBonusItems.ReportBonusItemValues values,
		ReportBonus.Side side,
		bool showQuestionMark);

	string FormatBonusItemLabel(
		ReportBonusItems.ReportBonusItemValues values,
		string label);
}
public interface IRequireBack
{
	bool Back();
}

public interface IRequirementItemContentHelper
{
	void AddUpSpacing(DynamicControl bg);
}

public interface IRequirementItemPanelHelper
{
	void AddTopBorder(DynamicControl bg);
}

public interface IResearchScrollControlHelper
{
	/// <summary>
	/// Each call receives the ResearchScrollControl as an argument, so the helper need not keep its
	/// own reference to the control.
	/// </summary>
	void Awake(ResearchScrollControl control);
	void Start(ResearchScrollControl control);
	void Update(ResearchScrollControl control);
}

public interface IScreenSafeAreaManager
{
	int TopSafeAreaSize { get; }
	int BottomSafeAreaSize { get; }
	bool IsSafeAreaReceived { get; }
	int CurrentTopUiOffset { get; }
	int CurrentBottomUiOffset { get; }
	bool IsUiOffsetVisible { get; }

	/// <summary>
	/// EmptyHandler carries no data, so subscribers read CurrentTopUiOffset and
	/// CurrentBottomUiOffset again to learn the new values.
	/// </summary>
	event EmptyHandler CurrentUiOffsetChanged;

	bool AllowViewportResizingByTopOffset { get; }
	bool AllowViewportResizingByBottomOffset { get; }

	void EnsureInitialized();
	void Destroy();

	void UpdateOffsetVisibility(bool isFullscreen, bool forced);
}
public interface ISettingsPanelHelper
{
	void AddTopBorder(DynamicControl layout);
	void AddSpacing(DynamicControl layout);
	void AddBottomBorder(DynamicControl layout);
}

public interface ISliderContext
{
	long SelectedCount { get; }
	/// <summary>
	/// Minimum, current and maximum are long, matching SelectedCount and SetMaxCount, so counts
	/// beyond the int range fit.
	/// </summary>
	void Init(long currentNumber, long maxNumber, long minNumber, DynamicControl parent, Action onSliderUpdateAction,
		string maxValueFormat = "{0}");
	void SetMaxSliderValue();
	void SetMaxCount(long max);
	string MaxCountText { get; set; }
	long GetMaxCount();
	void MinusClick();
	void PlusClick();
	/// <summary>
	/// Press handling is split into a start and an end call for each of the minus, plus and thumb
	/// controls, next to the single-call click methods.
	/// </summary>
	void MinusPressStart();
	void MinusPressEnd();
	void PlusPressStart();
	void PlusPressEnd();
	void SliderClick();
	void ThumbPressStart();
	void ThumbPressEnd();
	void ClearSelected();
	void SetSelectedCount(long count);
	/// <summary>
	/// The interface does not extend IDisposable, so a using statement cannot be applied to an
	/// ISliderContext reference even though Dispose is declared.
	/// </summary>
	void Dispose();
}
public interface ISpeedupPanelHelper
{
	void BeforeBackgroundSpacing(DynamicControl control);
	void BackgroundTopSpacing(DynamicControl control);
	void ListItemSpacing(DynamicControl control);
	void AfterScrollSpacing(DynamicControl control);
}

public interface IStoneTextProvider
{
	string StoneInfoBonusCaption { get; }

	string StoneInfoCaption { get; }

	string StoneCollectionCaption { get; }

	string NoStonesLabel { get; }

	string NoStonesHintLabel { get; }

	string NotEnoughStone { get; }
	string CombineStoneCaption { get; }
	string CombineStoneLabel { get; }
	string CombineStoneForUpgradeClass { get; }
	string CombineStoneAbortProcess { get; }
	string CombineStoneReadyProcess { get; }
	/// <summary>
	/// The optional text arguments here and below default to null, so callers may leave them out;
	/// the resulting text is up to the implementer.
	/// </summary>
	string CombineStoneMaxLevel(string stoneName = null);

	string RemoveStoneCaption { get; }
	string RemoveStoneTitle { get; }
	string RemoveStoneDescription { get; }
	string RemoveStoneDestroyLabel { get; }

	string NeedBuildingForCombine(MaterialClassType classType, int level, string stoneColor = null);
	string NeedResearchForCombine(MaterialClassType classType, ResearchType research);

	string ClassName(MaterialClassType classType);
	ItemProblemInfoDialog.Info GetHowFindInfo();
}

public interface ITabProgressContent
{
	event EmptyHandler ProgressStarted;
	event EmptyHandler ProgressFinished;
	/// <summary>
	/// Lets a caller that subscribes after ProgressStarted learn the current state without waiting
	/// for ProgressFinished.
	/// </summary>
	bool IsProgressActive { get; }
}
public interface IThroneTeleportConditionsSolver
{
	/// <summary>
	/// Subscribers receive the conditions as one ThroneTeleportConditionsData argument.
	/// </summary>
	event ParameterHandler<ThroneTeleportConditionsData> OnConditionsChanged;
}
public interface ITutorialScreen
{
	void Show();
}
public interface IUserRoleListControl
{
	bool Visible { get; set; }
}

public interface IVisibilityBinding
{
	bool Visible { get; }
	bool ObjectVisible { get; }
	bool ComponentVisible { get; }
	void InvalidateParent();
}

public interface IWorldLocationDescriptionBlockHelper
{
	string GetCoordFormat(bool isLink = true);
}

public interface IWorldSendBlockHelper
{
	string GetCountText(long lastCount, long maxCount);
}

public interface IWorldSendHeroBlock
{
	bool SendHero { get; set; }

	bool HasAvailableLeader { get; }

	double CapacityBonus { get; }

	double WithoutCompetiotinCapacityBonus { get; }

	long MaxMarchUnits { get; }

	/// <summary>
	/// Changed carries no data; subscribers read SendHero, HasAvailableLeader, the bonuses and
	/// MaxMarchUnits again to see the new state.
	/// </summary>
	event EmptyHandler Changed;
}
public interface IWorldSendUnitsPanelHelper
{
	DynamicControl AddBackground(DynamicControl layout);
	void AddBottomBorder(DynamicControl layout);

	void AddHeroSeparator(DynamicControl layout);

	void AddUnitSeparator(DynamicControl layout);

	void AddScrollTopBorder(DynamicControl layout);

	/// <summary>
	/// Receives both the scroll and the background and returns the control the hero block goes
	/// under, so the implementer decides which of them hosts it.
	/// </summary>
	DynamicControl GetParentForHeroBlock(Scroll scroll, DynamicControl bg);

	void AddScrollSpacing(DynamicControl scroll);

	/// <summary>
	/// Two separate entry points place the hero block in the background or in the scroll; both
	/// receive the whole WorldSendUnitsPanel rather than a layout.
	/// </summary>
	void AddHeroBlockToBackground(WorldSendUnitsPanel worldSendUnitsPanel);
	void AddHeroBlockToScroll(WorldSendUnitsPanel worldSendUnitsPanel);

	/// <summary>
	/// Takes the number already as a string, so the implementer formats text, not a numeric value.
	/// </summary>
	string FormatUnitsNumber(string num);
}
