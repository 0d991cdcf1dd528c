/*
 * Builds the vertical content of an armor details panel. It adds an optional top border, then
 * spacing around a scroll, and fills the scroll with the description block, the jewel block and
 * the bonus block, in that order. Virtual hooks let subclasses replace the border, spacing and
 * jewel section.
 */
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>Класс контента панели с информацией об огружии</summary>
public class EnemyArmorDetailsContent : DynamicControl
{
	protected Scroll _scroll;

	/// <summary>Конструктор</summary>
	public EnemyArmorDetailsContent()
		: base("EmptyControlWithBackground")
	{
		_layoutType = LayoutType.Vertical;
	}

	/// <summary>Создание элементов</summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;

		AddTopBorderControl();

		_scroll = new Scroll();
		AddUpSpacing();

		AddChild(_scroll);

		AddUpSpacing();

		// The description block goes in first, so it sits above the jewel and bonus blocks.
		_scroll.AddChild(IoCSetup.Resolve<EnemyArmorDescriptionBlock>());

		AddJewelBlock();

		_scroll.AddChild(IoCSetup.Resolve<ArmorBonusBlock>());

		UpdateControls();
	}

	protected virtual void AddTopBorderControl()
	{
	}

	protected virtual void AddUpSpacing()
	{
		AddChild(new VBottomBorderSpacingControl(12));
	}

	protected virtual void AddJewelBlock()
	{
		_scroll.AddChild(new VBorderSpacingControl(5));
		_scroll.AddChild(new EnemyArmorJewelBlock());
		_scroll.AddChild(new VBorderSpacingControl(5));
	}
}
