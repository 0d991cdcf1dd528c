/*
 * Validator that checks counselor experience items against the counselor's level and passes every
 * other item type to the default IItemActionValidator, resolved once in the constructor. For a
 * counselor experience item, buy, buy-and-use and use all go through ValidateBuy. It answers
 * synchronously: at max level it opens the max-level dialog and reports false, otherwise it
 * reports true.
 */
using Braredex.Vikings.Server.API.Dictionary;
public class CounselorExpItemsActionValidator : IItemActionValidator
{
	private HumanDataProvider _humanProvider;
	private IItemActionValidator _defaultValidator;

	public CounselorExpItemsActionValidator(HumanDataProvider humanProvider)
	{
		_humanProvider = humanProvider;
		_defaultValidator = IoCSetup.Resolve<IItemActionValidator>();
	}

	#region IItemActionValidator implementation

	public void ValidateBuy(DictionaryInfo.Item item, ParameterHandler<bool> resultHandler)
	{
		if (item.Type != ItemType.CounselorExpItem)
		{
			_defaultValidator.ValidateBuy(item, resultHandler);
			return;
		}

		if (_humanProvider.IsMaxLevel)
		{
			// The dialog gets HumanData cast to CounselorData; the handler gets false whatever the
			// dialog does.
			PanelManager.OpenCounselorMaxLevelReachedDialog(_humanProvider.HumanData as Data.CounselorData);
			resultHandler(false);
		}
		else
		{
			resultHandler(true);
		}
	}

	public void ValidateBuyAndUse(DictionaryInfo.Item item, ParameterHandler<bool> resultHandler)
	{
		if (item.Type != ItemType.CounselorExpItem)
		{
			_defaultValidator.ValidateBuyAndUse(item, resultHandler);
			return;
		}
		ValidateBuy(item, resultHandler);
	}

	public void ValidateUse(DictionaryInfo.Item item, ParameterHandler<bool> resultHandler)
	{
		if (item.Type != ItemType.CounselorExpItem)
		{
			_defaultValidator.ValidateUse(item, resultHandler);
			return;
		}
		ValidateBuy(item, resultHandler);
	}

	#endregion
}
