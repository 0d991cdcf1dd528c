using EZData;
using UnityEngine;

/// <summary>
/// The button that sends troops to capture a resource location.
/// </summary>
public class WorldGrabButtonBlock : World.Buttons.WorldAttackButtonBlock
{
	private readonly Property<GameObject> _privateButtonGameObjectProperty = new Property<GameObject>();

	public WorldGrabButtonBlock()
	{
		Text = Language.ReportsMoreDetailed_Dialogs.Capture;
	}

	/// <summary>
	/// The button of the prefab, bound by the scene.
	/// </summary>
	public Property<GameObject> ButtonGameObjectProperty { get { return _privateButtonGameObjectProperty; } }
	public GameObject ButtonGameObject { get { return ButtonGameObjectProperty.GetValue(); } set { ButtonGameObjectProperty.SetValue(value); } }
}
