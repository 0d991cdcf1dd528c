/*
 * Empty party block that can force a fixed height and sets victory from the base result.
 */
using Data;

public class ReportMailEmptyBlock : ReportMailBattlePartyBlock
{
	readonly int _height;

	public ReportMailEmptyBlock(bool attacker, int height = 0)
	        : base(attacker, "EmptyBlock")
	{
		_height = height;
	}

	public override Point PreferableSize
	{
		get
		{
			// A positive height switches the size controller to that constant height; height 0
			// keeps the base sizing.
			if (_height > 0 && _preferableSizeController != null)
			{
				_preferableSizeController.Height.Const = _height;
				_preferableSizeController.Height.Type = PreferableSizeController.SizeType.Const;

				UIWidget.mIgnoreRect = false;
			}

			return base.PreferableSize;
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Victory copies IsWon from the base.
		Victory = IsWon;
	}
}
