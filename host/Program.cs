// The start: plays Unity's part for the client. It builds what the game scene would hold (the objects carrying
// CoreBase, PanelManager, Parameters and the other scene components), runs the engine stand-in's player loop at
// 30 frames a second, and stands in for the screen and touch with lines typed on stdin:
//   show              the open panels (PanelManager's stack, then the visible Ui controls) and their bound values
//   tap PATH          invoke the command bound at PATH on the top panel (or the first panel below it that has
//                     one), as a button binding would
//   set PATH VALUE    set the property bound at PATH on the top panel, as an input field binding would
//   wait N            let N frames run before the next line
// The top panel is the last one PanelManager opened, or else the last visible control of the Ui.
// The host ends when stdin ends (after the lines read so far) or when the application quits.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using EZData;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		private const float FrameTime = 1f / 30f;

		// The scene: object path (parent/child), its tag, and the components on it, created in this order.
		// Components the client build does not hold yet are reported and left out.
		private static readonly string[][] Scene =
		{
			new[] { "PanelsRoot", "PanelsRoot" },
			new[] { "Parameters", null, "Parameters" },
			new[] { "PanelManager", null, "PanelManager" },
			new[] { "UI Root", null, "UnityEngine.Camera", "Ngui" },
			new[] { "FirstGameWidget", null, "FirstGameWidget" },
			new[] { "FirstGameWidget/Content", null },
			new[] { "FirstGameWidget/Content/TotalUsers", null, "UILabel" },
			new[] { "NativeExtension", null, "NativeExtension", "BackofficeTracker" },
			new[] { "PushNotifications", null, "FirebasePushNotifications", "PushNotificationsHelper" },
			new[] { "LogInPreloader", null, "LogInPreloaderHelper" },
			new[] { "CityCamera", null, "CameraHelper" },
			new[] { "CityCamera/Camera", "MainCamera", "UnityEngine.Camera" },
			new[] { "InputController", null, "InputController_v2" },
			new[] { "ChangeScreen", "ChangeScreenContainer" },
			new[] { "ChangeScreen/Clouds", null, "TweenChangeScreenAnimationBinding" },
			new[] { "FishkaScene", null },
			new[] { "FishkaScene/Chest", null, "UnityEngine.Animator" },
			new[] { "FishkaScene/OfferScene", null },
			new[] { "FishkaScene/OfferScene/TriggerOffer", null },
			new[] { "FishkaScene/OfferScene/SpecialOffer", null },
			new[] { "FishkaScene/OfferScene/PackageOffer", null },
			new[] { "EngineeringWorksButton", null },
			new[] { "UpPanelMovable", null },
			new[] { "BottomPanelMovable", null },
			new[] { "ProgressWidgetMovable", null },
			new[] { "ProgressWidgetMovable/MovablePanel", null, "ProgressPanel" },
			new[] { "ProgressWidgetMovable/MovablePanel/Caption", null },
			new[] { "ProgressWidgetMovable/MovablePanel/Items", null, "UIPanel", "UITable" },
			new[] { "ProgressWidgetMovable/MovablePanel/AllianceItems", null, "UIPanel", "UITable" },
			new[] { "ProgressWidgetMovable/MovablePanel/UpArrow", null },
			new[] { "ProgressWidgetMovable/MovablePanel/DownArrow", null },
			new[] { "CityView", null, "CityViewImpl" },
			new[] { "KingdomView", null, "KingdomView_v2" },
			new[] { "ViewSwitcher", null, "ViewSwitcher" },
			new[] { "ChatMiniPanel", null, "ChatMiniPanel" },
			new[] { "ChatMiniPanel/ListBox", null, "MiniChatListBox" },
			new[] { "ChatMiniPanel/Item", null, "UIWidget" },
			new[] { "ChatMiniPanel/Item/Icon", null, "UISprite" },
			new[] { "ChatMiniPanel/Item/Label1", null, "UILabelEx" },
			new[] { "ChatMiniPanel/Item/Label2", null, "UILabelEx" },
			new[] { "CoreBase", null, "CoreBase" }
		};

		// What the scene's inspector links: object, component, field, and the object (and component) it holds.
		private static readonly string[][] Links =
		{
			new[] { "PanelManager", "PanelManager", "BaseNguiObject", "UI Root", null },
			new[] { "CityCamera", "CameraHelper", "TargetCamera", "CityCamera/Camera", "UnityEngine.Camera" },
			new[] { "ProgressWidgetMovable/MovablePanel", "ProgressPanel", "Caption", "ProgressWidgetMovable/MovablePanel/Caption", null },
			new[] { "ProgressWidgetMovable/MovablePanel", "ProgressPanel", "Items", "ProgressWidgetMovable/MovablePanel/Items", null },
			new[] { "ProgressWidgetMovable/MovablePanel", "ProgressPanel", "AllianceItems", "ProgressWidgetMovable/MovablePanel/AllianceItems", null },
			new[] { "ProgressWidgetMovable/MovablePanel", "ProgressPanel", "UpArrow", "ProgressWidgetMovable/MovablePanel/UpArrow", null },
			new[] { "ProgressWidgetMovable/MovablePanel", "ProgressPanel", "DownArrow", "ProgressWidgetMovable/MovablePanel/DownArrow", null },
			new[] { "FirstGameWidget", "FirstGameWidget", "Content", "FirstGameWidget/Content", null },
			new[] { "FirstGameWidget", "FirstGameWidget", "TotalUsers", "FirstGameWidget/Content/TotalUsers", "UILabel" },
			new[] { "ChatMiniPanel", "ChatMiniPanel", "MiniChatListBox", "ChatMiniPanel/ListBox", "MiniChatListBox" },
			new[] { "ChatMiniPanel", "ChatMiniPanel", "ChatMiniItem", "ChatMiniPanel/Item", null }
		};

		// What the scene's bindings give the Ui once Ngui has built it: the path in the Ui, and the object and
		// component bound there (the object itself where no component is named).
		private static readonly string[][] Bindings =
		{
			new[] { "FirstGamePanel.Widget", "FirstGameWidget", "FirstGameWidget" },
			new[] { "Common.EngineeringWorksButtonGameObject", "EngineeringWorksButton", null },
			new[] { "UpPanel.PanelMovable", "UpPanelMovable", null },
			new[] { "BottomPanel.PanelMovable", "BottomPanelMovable", null },
			new[] { "ProgressWidget.PanelMovable", "ProgressWidgetMovable", null }
		};

		private static readonly Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();
		private static Assembly _client;
		private static bool _isBound;
		private static bool _quit;

		public static int Main(string[] args)
		{
			Application.quitting += () => _quit = true;
			BuildScene();

			var lines = new BlockingCollection<string>();
			new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null)
				{
					lines.Add(line);
				}
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();

			int waitFrames = 0;
			while (!_quit)
			{
				DateTime frameStart = DateTime.UtcNow;
				PlayerLoop.RunFrame(FrameTime);
				Bind();

				if (waitFrames > 0)
				{
					waitFrames--;
				}
				else
				{
					string line;
					while (waitFrames == 0 && lines.TryTake(out line))
					{
						waitFrames = Run(line.Trim());
					}
					if (waitFrames == 0 && lines.IsCompleted)
					{
						break;
					}
				}

				TimeSpan rest = TimeSpan.FromSeconds(FrameTime) - (DateTime.UtcNow - frameStart);
				if (rest > TimeSpan.Zero)
				{
					Thread.Sleep(rest);
				}
			}
			return 0;
		}

		/// <summary>
		/// Builds what the scene holds; the tests start the game on it too.
		/// </summary>
		public static void BuildScene()
		{
			_client = Assembly.Load("Client");
			PlayerLoop.RunInitializeOnLoadMethods(_client);
			foreach (string[] entry in Scene)
			{
				int slash = entry[0].LastIndexOf('/');
				var gameObject = new GameObject(entry[0].Substring(slash + 1));
				if (slash > 0)
				{
					gameObject.transform.SetParent(_objects[entry[0].Substring(0, slash)].transform, false);
				}
				else
				{
					// As a scene loads, the inspector's links are set before the objects wake.
					gameObject.SetActive(false);
				}
				_objects[entry[0]] = gameObject;
				if (entry[1] != null)
				{
					gameObject.tag = entry[1];
				}
				foreach (string name in entry.Skip(2))
				{
					Type type = FindType(name);
					if (type == null)
					{
						Console.WriteLine("host: no component {0} in the client build", name);
						continue;
					}
					gameObject.AddComponent(type);
				}
			}

			foreach (string[] link in Links)
			{
				Component owner = Find(link[0], link[1]);
				object value = link[4] == null ? (object)_objects[link[3]] : Find(link[3], link[4]);
				if (owner != null && value != null)
				{
					owner.GetType().GetField(link[2]).SetValue(owner, value);
				}
			}

			foreach (string[] entry in Scene.Where(entry => entry[0].IndexOf('/') < 0))
			{
				_objects[entry[0]].SetActive(true);
			}
		}

		public static void Bind()
		{
			var ui = _isBound ? null : StaticValue("Ngui", "gui") as Context;
			if (ui == null)
			{
				return;
			}
			foreach (string[] binding in Bindings)
			{
				Property property = ui.Resolve(binding[0]) as Property;
				object value = binding[2] == null ? (object)_objects[binding[1]] : Find(binding[1], binding[2]);
				if (property != null && value != null)
				{
					property.SetObjectValue(value);
				}
			}
			_isBound = true;
		}

		private static Component Find(string path, string component)
		{
			Type type = FindType(component);
			return type == null ? null : _objects[path].GetComponent(type);
		}

		private static Type FindType(string name)
		{
			return _client.GetType(name) ?? typeof(GameObject).Assembly.GetType(name) ?? typeof(Context).Assembly.GetType(name);
		}

		/// <summary>
		/// Runs one typed line; returns the frames to wait before the next one.
		/// </summary>
		private static int Run(string line)
		{
			if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
			{
				return 0;
			}

			string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (words[0])
				{
					case "show":
						Show();
						return 0;
					case "tap":
						Tap(words[1]);
						return 0;
					case "set":
						Set(words[1], words.Length > 2 ? words[2] : string.Empty);
						return 0;
					case "wait":
						return Math.Max(0, int.Parse(words[1], CultureInfo.InvariantCulture));
				}
				Console.WriteLine("host: unknown command '{0}' (show, tap PATH, set PATH VALUE, wait N)", words[0]);
			}
			catch (Exception exception)
			{
				Console.WriteLine("host: {0}: {1}", line, (exception.InnerException ?? exception).Message);
			}
			return 0;
		}

		private static void Show()
		{
			List<Context> panels = OpenPanels();
			Console.WriteLine("panels: {0}", panels.Count);
			foreach (Context panel in panels)
			{
				Console.WriteLine("panel {0}", panel.GetType().Name);
				foreach (KeyValuePair<string, Property> property in panel.GetProperties())
				{
					Console.WriteLine("  {0} = {1}", property.Key, Describe(property.Value.GetOjectValue()));
				}
			}
		}

		private static void Tap(string path)
		{
			// The top panel first; a tap on what it doesn't hold reaches the visible panels below it, as on the screen.
			Delegate command = OpenPanels().AsEnumerable().Reverse().Select(panel => panel.Resolve(path) as Delegate)
				.FirstOrDefault(found => found != null);
			if (command == null)
			{
				throw new ArgumentException("no command at " + path);
			}
			command.DynamicInvoke();
			Console.WriteLine("tapped {0}", path);
		}

		private static void Set(string path, string value)
		{
			Property property = TopPanel().Resolve(path) as Property;
			if (property == null)
			{
				throw new ArgumentException("no property at " + path);
			}
			Type type = property.ValueType;
			object converted = type.IsEnum ? Enum.Parse(type, value, true)
				: type == typeof(string) ? value
				: Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			property.SetObjectValue(converted);
			Console.WriteLine("set {0} = {1}", path, Describe(property.GetOjectValue()));
		}

		private static Context TopPanel()
		{
			Context top = OpenPanels().LastOrDefault();
			if (top == null)
			{
				throw new InvalidOperationException("no open panel");
			}
			return top;
		}

		/// <summary>
		/// The visible controls of the Ui (the load screen, the first game panel, the HUD…) and above them the
		/// panels PanelManager has opened, bottom first.
		/// </summary>
		private static List<Context> OpenPanels()
		{
			var result = new List<Context>();
			object ui = StaticValue("Ngui", "gui");
			var controls = ui == null ? null : ui.GetType().GetField("ControlList").GetValue(ui) as IEnumerable;
			if (controls != null)
			{
				foreach (object control in controls)
				{
					PropertyInfo visible = control.GetType().GetProperty("Visible");
					if (visible != null && (bool)visible.GetValue(control))
					{
						result.Add((Context)control);
					}
				}
			}

			object panelManager = StaticValue("PanelManager", "Instance");
			if (panelManager != null)
			{
				Type type = panelManager.GetType();
				int count = (int)type.GetMethod("GetPanelsCount").Invoke(panelManager, null);
				for (int i = 0; i < count; i++)
				{
					var panel = type.GetMethod("GetPanel", new[] { typeof(int) }).Invoke(panelManager, new object[] { i }) as Context;
					if (panel != null)
					{
						result.Add(panel);
					}
				}
			}
			return result;
		}

		private static object StaticValue(string typeName, string member)
		{
			Type type = _client.GetType(typeName);
			if (type == null)
			{
				return null;
			}
			PropertyInfo property = type.GetProperty(member, BindingFlags.Public | BindingFlags.Static);
			if (property != null)
			{
				return property.GetValue(null);
			}
			FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.Static);
			return field == null ? null : field.GetValue(null);
		}

		private static string Describe(object value)
		{
			if (value == null)
			{
				return "null";
			}
			if (value is string)
			{
				return "\"" + value + "\"";
			}
			if (value is IFormattable)
			{
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			}
			return value is Context ? value.GetType().Name : value.ToString();
		}
	}
}
