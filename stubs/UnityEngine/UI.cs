// Stands in for the Unity engine: the uGUI canvas (UnityEngine.Canvas, UnityEngine.UI), UnityEngine.Events,
// UnityEngine.EventSystems and the other small sub-namespaces the scripts import. Components hold their
// state and draw nothing; a UnityEvent calls its listeners when invoked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public static void ForceUpdateCanvases () { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> m_Listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) { m_Listeners.Add (call); }
		public void RemoveListener (UnityAction call) { m_Listeners.Remove (call); }

		public void Invoke ()
		{
			foreach (var call in m_Listeners.ToArray ())
				call ();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}

	public class PointerEventData
	{
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Button : EventSystems.UIBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent ();

		// A click on the button (the host's tap) runs its listeners.
		public virtual void OnPointerClick (EventSystems.PointerEventData eventData) { onClick.Invoke (); }
	}

	public class CanvasScaler : EventSystems.UIBehaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2 (800f, 600f);
	}

	public class GraphicRaycaster : EventSystems.UIBehaviour
	{
	}
}

// Imported by some scripts that use nothing from them; each holds one empty type so that the import resolves.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.Assertions
{
	public static class Assert { }
}
