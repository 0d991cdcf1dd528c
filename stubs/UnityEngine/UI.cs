// Stands in for the Unity engine: the uGUI canvas (UnityEngine.Canvas, UnityEngine.UI), UnityEngine.Events,
// UnityEngine.EventSystems, UnityEngine.SceneManagement and the other small sub-namespaces the scripts import.
// Components hold their state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
	}

	public class Text : Graphic
	{
	}

	public class Image : Graphic
	{
	}

	public class Button : EventSystems.UIBehaviour
	{
	}

	public class CanvasScaler : EventSystems.UIBehaviour
	{
	}

	public class GraphicRaycaster : EventSystems.UIBehaviour
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
}

namespace UnityEngine.Rendering
{
}
