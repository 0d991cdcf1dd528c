/*
 * Exposes nine localized strings as read-only properties, each reading its fixed key from
 * Language.listId on every access and casting the entry to string; the class holds no fields, so
 * instances share nothing but that static table.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJson;
public class XFB_Connect_Dialog
{
	public string ServiceLinked{get{return (string)Language.listId["id1718"];}}
	public string NotLinked{get{return (string)Language.listId["id1714"];}}
	public string Win_Name{get{return (string)Language.listId["id1713"];}}
	public string PlayerRewardText{get{return (string)Language.listId["id6343"];}}
	public string Win_ChangeName{get{return (string)Language.listId["id11956"];}}
	public string SuccessfulActivateFBConnect{get{return (string)Language.listId["id6342"];}}
	public string ForLinkingToFacebookConnectYouWillGetSpecialReward{get{return (string)Language.listId["id1716"];}}
	public string LinkYourGameProfileToFacebookConnectServiceAndYouWillBeAbleToControlItFromAnyDeviceWithoutLosingPreviouslyAchievedProgress{get{return (string)Language.listId["id1715"];}}
	public string ActivatedFollowingFacebookAccount{get{return (string)Language.listId["id1719"];}}
}
