/*
 * Holds two helper messages, both read from Language.listId by key at each access and cast to
 * string.
 */
using UnityEngine;

public class XHelper
{

	public string MyJarlToProduceThisActionYouMustFirstFulfillAllAboveRequirements
	{
		get { return (string)Language.listId["id6006"]; }
	}

	public string YouAreCurrentlyCompletingThisQuest
	{
		get { return (string)Language.listId["id11362"]; }
	}

}
