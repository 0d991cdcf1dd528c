/// <summary>
/// Supplies the captions, instructions, button label and gift message for promo-code activation.
/// Each property is a fresh string lookup in Language.listId under a fixed key.
/// </summary>
public class XPromoCode
{
	public string ActivationPromoCodeCaption
	{
		get
		{
			return (string)Language.listId["id11668"];
		}
	}

	public string ActivationPromoCodeEnter
	{
		get
		{
			return (string)Language.listId["id11671"];
		}
	}

	public string ActivationPromoCodeInstructions
	{
		get
		{
			return (string)Language.listId["id11669"];
		}
	}

	/// <summary>
	/// The instructions heading and its body text are separate entries, so each can be changed
	/// without touching the other.
	/// </summary>
	public string ActivationPromoCodeInstructions_Text
	{
		get
		{
			return (string)Language.listId["id11670"];
		}
	}

	public string InsertBtn
	{
		get
		{
			return (string)Language.listId["id11678"];
		}
	}

	public string YouGotGiftsCaption
	{
		get
		{
			return (string)Language.listId["id11657"];
		}
	}
}
