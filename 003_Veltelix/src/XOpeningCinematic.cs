/// <summary>
/// Supplies the opening cinematic's text lines. Each property reads Language.listId under its own
/// fixed key on every access and casts the result to string. Nothing is cached, so a change to the
/// table shows on the next read.
/// </summary>
public class XOpeningCinematic
{
	public string N0_Scene
	{
		get
		{
			return (string)Language.listId["id7561"];
		}
	}

	/// <summary>
	/// The three parts have their own keys, separate from N0_Scene's key, so the full scene text
	/// and its parts are independent entries.
	/// </summary>
	public string N0_Scene_Part1
	{
		get
		{
			return (string)Language.listId["id7699"];
		}
	}

	public string N0_Scene_Part2
	{
		get
		{
			return (string)Language.listId["id7700"];
		}
	}

	public string N0_Scene_Part3
	{
		get
		{
			return (string)Language.listId["id7701"];
		}
	}

	public string N1_AboutAStrangerISpeakToYouNotAsAConquerorButAsASavior
	{
		get
		{
			return (string)Language.listId["id6387"];
		}
	}

	public string N2_ThankGodsYouHaveGivenUsSalvation
	{
		get
		{
			return (string)Language.listId["id6388"];
		}
	}

	public string N3_SomeTimeLater
	{
		get
		{
			return (string)Language.listId["id6389"];
		}
	}

	public string Victory
	{
		get
		{
			return (string)Language.listId["id7721"];
		}
	}
}
