/*
 * Holds a chat message prefab's content root, labels and icon sprites.
 */
using UnityEngine;

public class BaseMessageHelper : MonoBehaviour
{
	public GameObject Content;

	public UILabel Time;

	public UILabel Name;

	public UILabel VipLevel;

	public UILabelEx Message;

	public UISprite Vip;

	public UISprite Rank;

	public UILabel Emperor;
}
