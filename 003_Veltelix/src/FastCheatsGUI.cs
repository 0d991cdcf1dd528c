/*
 * Removes its whole game object on Start, so nothing of it stays active.
 */
using UnityEngine;

public class FastCheatsGUI : MonoBehaviour
{
	void Start()
	{
		DestroyImmediate(this.gameObject);
	}
}
