using UnityEngine;

/// <summary>
/// Empty base for views. Start and Update do nothing.
/// </summary>
public class BaseView : MonoBehaviour
{
		// Use this for initialization
		private void Start()
		{
		}

		// Update is called once per frame
		private void Update()
		{
		}
}
