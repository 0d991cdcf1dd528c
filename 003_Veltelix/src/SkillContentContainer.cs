/*
 * Holds public references to the widgets of one skill view and has no logic of its own.
 */
using UnityEngine;

public class SkillContentContainer : MonoBehaviour
{
	public UITexture Icon;
	public UILabel Level;
	public UILabel Caption;
	public UILabel LevelCaption;
	public GameObject NotLearned;
	public GameObject IsLearned;
	public GameObject IsAvailable;
	public AnimatedProgressBar Progress;
	public GameObject ClickEffect;
}
