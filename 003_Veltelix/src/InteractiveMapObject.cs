using UnityEngine;

/// <summary>
/// Base for map objects that react to hover and clicks; InputController_v2.HoveredObject calls
/// OnHover on entry and exit.
/// </summary>
public abstract class InteractiveMapObject : MonoBehaviour
{
	/// <summary>
	/// Handle any changes in build's appearance after mouse hovering
	/// </summary>
	/// <param name="hover">Hover state</param>
	public abstract void OnHover(bool hover);

	/// <summary>
	/// Handle player's click on the object and something like selection
	/// </summary>
	public abstract void OnClick();
}
