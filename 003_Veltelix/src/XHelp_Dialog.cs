/*
 * Provides three help-dialog section titles, each fetched from Language.listId by key and cast to
 * string on every read.
 */
using UnityEngine;

public class XHelp_Dialog
{
	public string Buildings
	{
		get { return (string)Language.listId["id2844"]; }
	}

	public string CityOfPlayer
	{
		get { return (string)Language.listId["id2843"]; }
	}

	public string Forces
	{
		get { return (string)Language.listId["id2845"]; }
	}
}
