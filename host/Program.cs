// The start: plays Unity's part for the client. It builds what the game scene would hold (the objects carrying
// CoreBase, PanelManager, Parameters and the other scene components), runs the engine stand-in's player loop at
// 30 frames a second, and stands in for the screen and touch with lines typed on stdin:
//   show              the open panels (the visible Ui controls and HUD widgets, then PanelManager's stack) and their
//                     bound values, each with its controls below it as a tree: Type#k (the k-th control of that
//                     type that show prints), (hidden) if hidden, and its bound values that are not empty, and the
//                     items of its bound collections as Name[i], a step of PATH below (a tap ending at one selects it);
//                     a control with none below it also gives the texts its script sets on its labels (a chat row's)
//   tap PATH [ARG...] invoke the command bound at PATH on the top panel (or the first panel below it that has
//                     one; a dialog on top takes the taps below it), as a button binding would, with the
//                     arguments converted to its parameter types; PATH
//                     may begin with Type#k (or Type, meaning #0), the entry of show the rest of PATH is bound on;
//                     a hidden control, and a button its prefab hides or disables by a bound value, take no tap
//   tap NAME[.Method] where no command is at PATH: touch the scene object NAME as a touch on the map does, or call
//                     Method on its component as a button's On Click list does
//   set PATH VALUE    set the property bound at PATH, as an input field binding would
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
			new[] { "UI Root", null, "UnityEngine.Camera", "UICamera", "Ngui" },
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
			new[] { "QuestButton", null, "UIWidget", "NguiCommandBinding" },
			new[] { "CityWorldButton", null, "UIWidget", "NguiCommandBinding" },
			new[] { "CityWorldButton/TutorialRect", null, "UIWidget" },
			new[] { "CityWorldButton/TutorialRect/Wide", null, "UIWidget" },
			new[] { "CityWorldButton/TutorialRect/Normal", null, "UIWidget" },
			new[] { "TutorialArrow", null },
			new[] { "TutorialSpot", null, "UITexture" },
			new[] { "TutorialAnimationEffect", null },
			new[] { "UpPanelMovable", null },
			new[] { "BottomPanelMovable", null },
			new[] { "ProgressWidgetMovable", null },
			new[] { "ProgressWidgetMovable/MovablePanel", null, "ProgressPanel" },
			new[] { "ProgressWidgetMovable/MovablePanel/Caption", null },
			new[] { "ProgressWidgetMovable/MovablePanel/Items", null, "UIPanel", "UITable" },
			new[] { "ProgressWidgetMovable/MovablePanel/AllianceItems", null, "UIPanel", "UITable" },
			new[] { "ProgressWidgetMovable/MovablePanel/UpArrow", null },
			new[] { "ProgressWidgetMovable/MovablePanel/DownArrow", null },
			new[] { "BoostButton", null, "BoostPanelHelper" },
			new[] { "SafeAreaUI", null, "ScreenSafeAreaUI_Unity" },
			new[] { "SafeAreaUI/Canvas", null, "UnityEngine.Canvas", "UnityEngine.UI.CanvasScaler", "UnityEngine.UI.GraphicRaycaster" },
			new[] { "SafeAreaUI/Canvas/TopShading", null, "UnityEngine.UI.Image" },
			new[] { "SafeAreaUI/Canvas/TopPanel", null, "UnityEngine.RectTransform" },
			new[] { "SafeAreaUI/Canvas/TopPanel/LeftButton", null, "UnityEngine.UI.Button" },
			new[] { "SafeAreaUI/Canvas/TopPanel/LeftButton/Text", null, "UnityEngine.UI.Text" },
			new[] { "SafeAreaUI/Canvas/TopPanel/LeftButton/Icon", null, "UnityEngine.UI.Image" },
			new[] { "SafeAreaUI/Canvas/TopPanel/RightButton", null, "UnityEngine.UI.Button" },
			new[] { "SafeAreaUI/Canvas/TopPanel/RightButton/Text", null, "UnityEngine.UI.Text" },
			new[] { "SafeAreaUI/Canvas/TopPanel/RightButton/Icon", null, "UnityEngine.UI.Image" },
			new[] { "CityView", null, "CityViewImpl" },
			new[] { "KingdomView", null, "KingdomView_v2" },
			new[] { "KingdomsView", null, "KingdomsView" },
			new[] { "AllianceCityView", null, "Assets.Game.Scripts.MapView.City.AllianceCityViewImpl" },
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
			new[] { "ChatMiniPanel", "ChatMiniPanel", "ChatMiniItem", "ChatMiniPanel/Item", null },
			new[] { "SafeAreaUI", "ScreenSafeAreaUI_Unity", "LeftButton", "SafeAreaUI/Canvas/TopPanel/LeftButton", "UnityEngine.UI.Button" },
			new[] { "SafeAreaUI", "ScreenSafeAreaUI_Unity", "RightButton", "SafeAreaUI/Canvas/TopPanel/RightButton", "UnityEngine.UI.Button" },
			new[] { "SafeAreaUI", "ScreenSafeAreaUI_Unity", "TopPanel", "SafeAreaUI/Canvas/TopPanel", "UnityEngine.RectTransform" },
			new[] { "SafeAreaUI", "ScreenSafeAreaUI_Unity", "TopShadingPanel", "SafeAreaUI/Canvas/TopShading", "UnityEngine.UI.Image" },
			new[] { "SafeAreaUI", "ScreenSafeAreaUI_Unity", "AllUiControls", "SafeAreaUI/Canvas/TopPanel", null },
			new[] { "KingdomsView", "KingdomsView", "KingdomsInfoPrefab", "ViewPrefabs/KingdomsMap/KingdomsInfo", "prefab" },
			new[] { "KingdomsView", "KingdomsView", "KingdomsBackPrefab", "ViewPrefabs/KingdomsMap/KingdomsBack", "prefab" },
			new[] { "KingdomsView", "KingdomsView", "CompetitionsArrowEffectPrefab", "ViewPrefabs/KingdomsMap/CompetitionsArrowEffect", "prefab" },
			new[] { "KingdomsView", "KingdomsView", "BackSprites", "13", "blank" },
			new[] { "KingdomsView", "KingdomsView", "MinimumZoom", "0.5", "value" },
			new[] { "KingdomsView", "KingdomsView", "MaximumZoom", "2", "value" },
			new[] { "QuestButton", "NguiCommandBinding", "Path", "OpenQuestList", "value" },
			new[] { "CityWorldButton", "NguiCommandBinding", "Path", "CityWorldClick", "value" }
		};

		// What the scene's bindings give the Ui once Ngui has built it: the path in the Ui, and the object and
		// component bound there (the object itself where no component is named).
		private static readonly string[][] Bindings =
		{
			new[] { "FirstGamePanel.Widget", "FirstGameWidget", "FirstGameWidget" },
			new[] { "Common.EngineeringWorksButtonGameObject", "EngineeringWorksButton", null },
			new[] { "LeftPanel.QuestButtonGameObject", "QuestButton", null },
			new[] { "BottomPanel.CityWorldBtnGameObject", "CityWorldButton", null },
			new[] { "BottomPanel.TutorialRectMapButtonGameObject", "CityWorldButton/TutorialRect", null },
			new[] { "InputBlockerPanel.Arrow", "TutorialArrow", null },
			new[] { "InputBlockerPanel.Spot", "TutorialSpot", null },
			new[] { "InputBlockerPanel.AnimationEffect", "TutorialAnimationEffect", null },
			new[] { "UpPanel.PanelMovable", "UpPanelMovable", null },
			new[] { "BottomPanel.PanelMovable", "BottomPanelMovable", null },
			new[] { "ProgressWidget.PanelMovable", "ProgressWidgetMovable", null }
		};

		// What the prefabs' buttons bind their state to where the command's name does not tell it: the control type, the
		// command, and the control's bool that shows or enables the button (! where false does), or the node of the prefab
		// whose button the control enables; null where it binds none (the barracks' train button, whose click itself refuses
		// no warrior chosen or too few resources, and the dismissal's: neither block sets CanImprove, they hide themselves).
		private static readonly string[][] ButtonStates =
		{
			new[] { "BarrackTrainBlock", "ImproveClick", null },
			new[] { "AllianceCityImproveButtonsBlock", "ImproveClick", "HasPermissions" },
			new[] { "AllianceCityRecipeImproveBlock", "ImproveClick", "HasPermissions" },
			new[] { "JewelryCombinationBlock", "FreeVipClick", "Free" },
			new[] { "ProgressItem", "FreeAccelerate", "FreeBoostEnabled" },
			new[] { "ProgressItem", "HelpProcess", "HelpEnabled" },
			new[] { "MyHelpRequestItem", "FreeAccelerate", "FreeBoostEnabled" },
			new[] { "MyHelpRequestItem", "HelpClick", "!HelpEnabled" },
			new[] { "BarrackRemoveUnitBlock", "ImproveClick", null },
			new[] { "HeroSkillTreePointsBlock", "ResetSkillsClick", "IsResetButtonVisible" },
			new[] { "CounselorSkillTreePointsBlock", "ResetSkillsClick", "IsResetButtonVisible" },
			new[] { "MarchCancelCancelBlock", "Use", "HasItem" },
			new[] { "WorldKingdomsBattleBlock", "Use", "HasItem" },
			new[] { "ThroneEmptyLocationBattleBlock", "Use", "HasItem" },
			new[] { "ThroneEmperorGetItemButton", "Click", "CanTakeItem" },
			new[] { "AssaultDetailsBottomBlock", "Click", "CanJoin" },
			new[] { "UpdateContent", "NoClick", "!IsRequired" },
			new[] { "HeroCreateUnblockSetBlock", "UnblockBtnClick", "UnblockIsActive" }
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
				FieldInfo field = owner == null ? null : owner.GetType().GetField(link[2]);
				// A linked prefab is the game's placeholder of its resource path; a list of art, that many blank assets; a
				// value, the inspector's number.
				object value = link[4] == "value" ? (field == null ? null : Convert.ChangeType(link[3], field.FieldType, CultureInfo.InvariantCulture))
					: link[4] == "prefab" ? Resources.Load<GameObject>(link[3])
					: link[4] == "blank" ? (field == null ? null : Blanks(field.FieldType, int.Parse(link[3], CultureInfo.InvariantCulture)))
					: link[4] == null ? _objects[link[3]] : Find(link[3], link[4]);
				if (field != null && value != null)
				{
					// A list field holds the one object linked.
					field.SetValue(owner, field.FieldType.IsArray ? new[] { (GameObject)value } : value);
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
				object value = binding[2] == null ? _objects[binding[1]] : Find(binding[1], binding[2]);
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

		private static IList Blanks(Type listType, int count)
		{
			var list = (IList)Activator.CreateInstance(listType);
			for (int i = 0; i < count; i++)
			{
				list.Add(Activator.CreateInstance(listType.GetGenericArguments()[0], true));
			}
			return list;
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

			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (words[0])
				{
					case "show":
						Show();
						return 0;
					case "tap":
						Tap(words[1], words.Skip(2).ToArray());
						return 0;
					case "set":
						string[] rest = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
						Set(words[1], rest.Length > 2 ? rest[2] : string.Empty);
						return 0;
					case "wait":
						return Math.Max(0, int.Parse(words[1], CultureInfo.InvariantCulture));
					case "zoom":
						Zoom(float.Parse(words[1], CultureInfo.InvariantCulture));
						return 0;
				}
				Console.WriteLine("host: unknown command '{0}' (show, tap PATH [ARG...], set PATH VALUE, wait N, zoom F)", words[0]);
			}
			catch (Exception exception)
			{
				Console.WriteLine("host: {0}: {1}", line, (exception.InnerException ?? exception).Message);
			}
			return 0;
		}

		/// <summary>
		/// A pinch on the map: the map input raises its zoom with the fingers' distance before over their distance
		/// after (above 1 the fingers close, zooming out).
		/// </summary>
		private static void Zoom(float delta)
		{
			Component input = Find("InputController", "InputController_v2");
			var zoom = (Delegate)input.GetType().GetField("ZoomEvent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(input);
			if (zoom != null)
			{
				zoom.DynamicInvoke(delta);
			}
			Console.WriteLine("zoomed {0}", delta.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// What show prints, in its order: each open panel (depth 0), then its controls depth-first, each named
		/// Type#k, k counting that type's entries in this order.
		/// </summary>
		private static List<KeyValuePair<string, Context>> Shown(out List<int> depths)
		{
			var result = new List<KeyValuePair<string, Context>>();
			var counts = new Dictionary<string, int>();
			depths = new List<int>();
			foreach (Context panel in OpenPanels())
			{
				AddShown(panel, 0, result, depths, counts);
			}
			return result;
		}

		private static void AddShown(Context context, int depth, List<KeyValuePair<string, Context>> result, List<int> depths,
			Dictionary<string, int> counts)
		{
			string type = context.GetType().Name;
			int k;
			counts.TryGetValue(type, out k);
			counts[type] = k + 1;
			result.Add(new KeyValuePair<string, Context>(type + "#" + k, context));
			depths.Add(depth);
			var control = context as DynamicControl;
			for (int i = 0; control != null && i < control.ChildCount; i++)
			{
				AddShown(control.GetChild(i), depth + 1, result, depths, counts);
			}
		}

		private static void Show()
		{
			List<int> depths;
			List<KeyValuePair<string, Context>> shown = Shown(out depths);
			Console.WriteLine("panels: {0}", depths.Count(depth => depth == 0));
			for (int i = 0; i < shown.Count; i++)
			{
				string name = shown[i].Key.EndsWith("#0", StringComparison.Ordinal) ? shown[i].Key.Substring(0, shown[i].Key.Length - 2) : shown[i].Key;
				if (depths[i] == 0)
				{
					Console.WriteLine("panel {0}", name);
					foreach (KeyValuePair<string, Property> property in shown[i].Value.GetProperties())
					{
						Console.WriteLine("  {0} = {1}", property.Key, Describe(property.Value.GetOjectValue()));
					}
					ShowItems(shown[i].Value, 1);
					continue;
				}
				var line = new System.Text.StringBuilder(new string(' ', 2 * depths[i])).Append(shown[i].Key);
				var control = shown[i].Value as DynamicControl;
				if (control != null && !control.Visible)
				{
					line.Append(" (hidden)");
				}
				foreach (KeyValuePair<string, Property> property in shown[i].Value.GetProperties())
				{
					object value = property.Value.GetOjectValue();
					if (value != null && !"".Equals(value))
					{
						line.Append(' ').Append(property.Key).Append('=').Append(Describe(value));
					}
				}
				// A row's labels that its script sets and no value binds (a chat row's text), by their names.
				foreach (UILabelBase label in control != null && control.ChildCount == 0 && control.Instance ? control.Instance.GetComponentsInChildren<UILabelBase>() : new UILabelBase[0])
				{
					line.Append(label.text.Length > 0 ? " " + label.name + "=" + Describe(label.text) : "");
				}
				Console.WriteLine(line);
				ShowItems(shown[i].Value, depths[i] + 1);
			}
		}

		/// <summary>
		/// The items of the control's bound collections (the rows or tiles of its lists and grids), each as
		/// Name[i] with its bound values that are not empty, (selected) where the collection selects it.
		/// </summary>
		private static void ShowItems(Context control, int depth)
		{
			foreach (KeyValuePair<string, Collection> collection in Collections(control))
			{
				PropertyInfo selected = collection.Value.GetType().GetProperty("SelectedIndex");
				for (int i = 0; i < collection.Value.ItemsCount; i++)
				{
					var line = new System.Text.StringBuilder(new string(' ', 2 * depth)).Append(collection.Key).Append('[').Append(i).Append(']');
					if (selected != null && (int)selected.GetValue(collection.Value) == i)
					{
						line.Append(" (selected)");
					}
					Context item = collection.Value.GetBaseItem(i);
					foreach (KeyValuePair<string, Property> property in item == null ? new Dictionary<string, Property>() : item.GetProperties())
					{
						object value = property.Value.GetOjectValue();
						if (value != null && !"".Equals(value))
						{
							line.Append(' ').Append(property.Key).Append('=').Append(Describe(value));
						}
					}
					Console.WriteLine(line);
				}
			}
		}

		private static IEnumerable<KeyValuePair<string, Collection>> Collections(Context control)
		{
			return control.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(property => typeof(Collection).IsAssignableFrom(property.PropertyType) && property.GetIndexParameters().Length == 0)
				.Select(property => new KeyValuePair<string, Collection>(property.Name, property.GetValue(control) as Collection))
				.Concat(control.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
					.Where(field => typeof(Collection).IsAssignableFrom(field.FieldType))
					.Select(field => new KeyValuePair<string, Collection>(field.Name, field.GetValue(control) as Collection)))
				.Where(pair => pair.Value != null);
		}

		/// <summary>
		/// What the binding path names on the context, where a name may be Name[i], the i-th item of the
		/// collection Name (a path ending at Name[i] names the collection and the item, to select it).
		/// </summary>
		private static object ResolveOn(Context context, string path)
		{
			int open = path.IndexOf('[');
			if (open < 0)
			{
				return context.Resolve(path);
			}
			int close = path.IndexOf(']', open);
			var collection = context.Resolve(path.Substring(0, open)) as Collection;
			int index = int.Parse(path.Substring(open + 1, close - open - 1), CultureInfo.InvariantCulture);
			Context item = collection == null ? null : collection.GetBaseItem(index);
			if (item == null)
			{
				return null;
			}
			return close + 1 < path.Length ? ResolveOn(item, path.Substring(close + 2)) : new KeyValuePair<Collection, int>(collection, index);
		}

		/// <summary>
		/// What PATH names: on the panels, the top one first, or, where it begins with Type#k (or Type, #0), on
		/// that entry of show.
		/// </summary>
		private static object Resolve(string path)
		{
			Context on;
			return Resolve(path, out on);
		}

		/// <summary>
		/// What PATH names, and the panel or entry of show it was found on.
		/// </summary>
		private static object Resolve(string path, out Context on)
		{
			int dot = path.IndexOf('.');
			string head = dot < 0 ? path : path.Substring(0, dot);
			string rest = dot < 0 ? string.Empty : path.Substring(dot + 1);
			on = head.IndexOf('#') >= 0 ? null : OpenPanels().AsEnumerable().Reverse().FirstOrDefault(panel => ResolveOn(panel, path) != null);
			object found = on == null ? null : ResolveOn(on, path);
			if (found == null)
			{
				List<int> depths;
				string name = head.IndexOf('#') >= 0 ? head : head + "#0";
				on = Shown(out depths).Where(item => item.Key == name).Select(item => item.Value).FirstOrDefault();
				found = on == null ? null : ResolveOn(on, rest);
			}
			return found;
		}

		private static void Tap(string path, string[] args)
		{
			// The top panel first; a tap on what it doesn't hold reaches the visible panels below it, as on the screen.
			Context on;
			object found = Resolve(path, out on);
			if (found is KeyValuePair<Collection, int>)
			{
				// A row of a list without a command of its own: the tap selects it, as the list does.
				var row = (KeyValuePair<Collection, int>)found;
				string hidden = Untouchable(null, on as DynamicControl, null);
				if (hidden != null)
				{
					throw new InvalidOperationException("nothing taps: " + hidden);
				}
				row.Key.GetType().GetMethod("SelectItem", new[] { typeof(int) }).Invoke(row.Key, new object[] { row.Value });
				Console.WriteLine("tapped {0}", path);
				return;
			}
			var command = found as Delegate;
			if (command == null && TapObject(path, args))
			{
				Console.WriteLine("tapped {0}", path);
				return;
			}
			if (command == null)
			{
				throw new ArgumentException("no command at " + path);
			}
			// A dialog on top takes the touches meant for the screens below it.
			var dialog = OpenPanels().LastOrDefault() as DynamicDialog;
			var control = command.Target as DynamicControl;
			if (dialog != null && (control == null || control != dialog && control.FindParent<DynamicDialog>() != dialog))
			{
				throw new InvalidOperationException(dialog.GetType().Name + " is on top");
			}
			// What the screen does not show, or shows disabled, takes no touch.
			string untouchable = Untouchable(command.Target as Context, control ?? on as DynamicControl, command.Method.Name);
			if (untouchable != null)
			{
				throw new InvalidOperationException("nothing taps: " + untouchable);
			}
			ParameterInfo[] parameters = command.Method.GetParameters();
			// A sender that no word gives is the control's object, as a button hands its own to the command.
			ThroughBlocker(control == null ? null : control.Instance, command.Target is InputBlockerPanel, command.Method.Name,
				() => command.DynamicInvoke(parameters.Select((parameter, i) => i < args.Length ? Parse(args[i], parameter.ParameterType)
					: parameter.ParameterType == typeof(object) && control != null ? control.Instance : null).ToArray()));
			Console.WriteLine("tapped {0}", path);
		}

		/// <summary>
		/// Why a player cannot touch the command on the context, or null: the control it lies on, or one holding that, is
		/// hidden, or its button is hidden or disabled by the bool the prefab binds to it. For a command N, NClick or
		/// OnNClicked (N's Btn or Button left out) that is NVisible or NButtonVisible (shown), and NEnabled, NButtonEnabled,
		/// CanN or IsNEnabled (enabled), or else the one ButtonStates names; or the button on the prefab's node N that the
		/// control disables.
		/// </summary>
		private static string Untouchable(Context context, DynamicControl control, string command)
		{
			for (DynamicControl shown = context as DynamicControl ?? control; shown != null; shown = shown.Parent)
			{
				if (!shown.Visible)
				{
					return shown.GetType().Name + " is hidden";
				}
			}
			if (context == null || command == null)
			{
				return null;
			}
			string name = System.Text.RegularExpressions.Regex.Replace(command, "^On(?=[A-Z])|(Btn|Button)?Click(ed)?$", string.Empty);
			string[] named = ButtonStates.Where(state => state[1] == command && FindType(state[0]) != null && FindType(state[0]).IsInstanceOfType(context))
				.Select(state => state[2]).ToArray();
			IDictionary<string, Property> properties = context.GetProperties();
			Func<string, string> off = state => properties.Where(property => string.Equals(property.Key, state.TrimStart('!'), StringComparison.OrdinalIgnoreCase)
				&& state.StartsWith("!", StringComparison.Ordinal).Equals(property.Value.GetOjectValue()))
				.Select(property => property.Key + "=" + property.Value.GetOjectValue()).FirstOrDefault();
			string hidden = new[] { name + "Visible", name + "ButtonVisible" }.Select(off).FirstOrDefault(state => state != null);
			if (hidden != null)
			{
				return "its button is hidden (" + hidden + ")";
			}
			if (named.Contains(null))
			{
				return null;
			}
			string disabled = (named.Length > 0 ? named : new[] { name + "Enabled", name + "ButtonEnabled", "Can" + name, "Is" + name + "Enabled" })
				.Select(off).FirstOrDefault(state => state != null);
			if (disabled != null)
			{
				return "its button is " + (disabled.Contains("Visible=") ? "hidden" : "disabled") + " (" + disabled + ")";
			}
			var holder = context as DynamicControl;
			foreach (string node in named.Concat(new[] { name }))
			{
				Transform button = holder == null || holder.Instance == null || node.Length == 0 ? null : holder.Instance.transform.Find(node);
				if (button != null && button.GetComponent<UIButton>() != null && !button.GetComponent<UIButton>().isEnabled)
				{
					return "its button " + node + " is disabled";
				}
			}
			return null;
		}

		/// <summary>
		/// The tutorial's input blocker takes the touches outside its spot, as on the screen: a tap reaches only the object
		/// it points at (or the control holding it), where its fake action takes the tap's place and its additional action
		/// follows the tap. Its own buttons (the tutorial dialog's) take their taps, a scene button bound to the command
		/// tapped is that object, and a spot with no object takes the touch for its fake action.
		/// </summary>
		private static void ThroughBlocker(GameObject touched, bool own, string command, Action tap)
		{
			InputBlockerPanel blocker = Ngui.gui.InputBlockerPanel;
			if (own || !blocker.IsActive || !blocker.BlockerVisible && !blocker.DialogShadingVisible)
			{
				tap();
				return;
			}
			if (!blocker.BlockerVisible)
			{
				throw new InvalidOperationException(blocker.TutorialDialogVisible ? "the tutorial's dialog is on top" : "the tutorial's shading is on top");
			}
			GameObject target = blocker.TargetObject;
			bool bound = target != null && command != null && target.GetComponents<NguiCommandBinding>().Any(binding => binding.Path == command)
				|| target == null && blocker.FakeAction != null && InSpot(blocker, touched);
			if (!bound && (target == null || touched == null || !(target.transform.IsChildOf(touched.transform) || touched.transform.IsChildOf(target.transform))))
			{
				throw new InvalidOperationException("the tutorial's blocker is on top" + (target == null ? string.Empty : ", pointing at " + target.name));
			}
			if (blocker.FakeAction != null)
			{
				blocker.FakeAction();
				return;
			}
			tap();
			if (blocker.AdditionalAction != null)
			{
				blocker.AdditionalAction();
			}
		}

		/// <summary>
		/// Whether the touched object is what the blocker's spot (its centre and sizes in the viewport) stands on: a widget
		/// whose place on the UI camera the spot was set to, or the map's location the map looks at (at the screen's centre)
		/// where the spot holds the centre.
		/// </summary>
		private static bool InSpot(InputBlockerPanel blocker, GameObject touched)
		{
			Func<string, float> spot = name => (float)typeof(InputBlockerPanel).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(blocker);
			var widget = touched == null ? null : touched.GetComponent<UIWidget>();
			var location = touched == null ? null : touched.GetComponentInParent<KingdomLocation>();
			if (widget != null)
			{
				return TutorialHelper.GetViewportPosFromWidget(widget) == new Vector4(spot("X"), spot("Y"), 2f * spot("Width"), 2f * spot("Height"));
			}
			return location != null && KingdomView_v2.Instance != null && location.Point == KingdomView_v2.Instance.TargetLocationPoint
				&& Math.Abs(0.5f - spot("X")) <= spot("Width") && Math.Abs(0.5f - spot("Y")) <= spot("Height");
		}

		/// <summary>
		/// A tap on the scene object NAME (an object path, as GameObject.Find takes it): as a touch on the map, the
		/// interactive map object it belongs to (a city building or plot) takes it, else the object gets OnClick as
		/// the UI camera sends it (a map location). NAME.Method calls that method on the object's component, as a
		/// button's On Click list does.
		/// </summary>
		private static bool TapObject(string path, string[] args)
		{
			GameObject target = GameObject.Find(path);
			int dot = path.LastIndexOf('.');
			if (target == null && dot > 0)
			{
				target = GameObject.Find(path.Substring(0, dot));
				string name = path.Substring(dot + 1);
				MethodInfo method = target == null ? null : target.GetComponents<MonoBehaviour>()
					.Select(component => component.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance))
					.FirstOrDefault(found => found != null);
				if (method == null)
				{
					return false;
				}
				ThroughBlocker(target, false, name, () => method.Invoke(target.GetComponent(method.DeclaringType), method.GetParameters()
					.Select((parameter, i) => i < args.Length ? Parse(args[i], parameter.ParameterType) : null).ToArray()));
				return true;
			}
			if (target == null)
			{
				// An empty map cell hides itself; a touch on the terrain there reaches it all the same.
				KingdomLocation cell = _objects["KingdomView"].GetComponentsInChildren<KingdomLocation>(true).FirstOrDefault(location => location.name == path);
				if (cell == null)
				{
					return false;
				}
				cell.OnClick();
				return true;
			}
			var interactive = target.GetComponentInParent<InteractiveMapObject>();
			ThroughBlocker(target, false, null, () =>
			{
				if (interactive != null)
				{
					interactive.OnClick();
				}
				else
				{
					target.SendMessage("OnClick");
				}
			});
			return true;
		}

		private static void Set(string path, string value)
		{
			// An input's bound property: its binding hands the value to the field, which raises what typing raises.
			Property property = Resolve(path) as Property;
			if (property == null)
			{
				throw new ArgumentException("no property at " + path);
			}
			property.SetObjectValue(Parse(value, property.ValueType));
			Console.WriteLine("set {0} = {1}", path, Describe(property.GetOjectValue()));
		}

		/// <summary>
		/// A typed word as a value of the type (an object takes a bool from true/false, as a toggle gives, or a number).
		/// </summary>
		private static object Parse(string value, Type type)
		{
			bool flag;
			int number;
			if (type == typeof(object))
			{
				return bool.TryParse(value, out flag) ? flag : int.TryParse(value, out number) ? number : value;
			}
			return type.IsEnum ? Enum.Parse(type, value, true)
				: type == typeof(string) ? value
				: Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The visible controls of the Ui (the load screen, the first game panel, the HUD…, then the HUD's widgets
		/// that the Ui leaves out of its list: the left panel, the map and boost buttons, the resource bars…) and
		/// above them the panels PanelManager has opened, bottom first.
		/// </summary>
		private static List<Context> OpenPanels()
		{
			var result = new List<Context>();
			object ui = StaticValue("Ngui", "gui");
			var controls = ui == null ? null : ui.GetType().GetField("ControlList").GetValue(ui) as IList;
			if (controls != null)
			{
				// The widgets the Ui leaves out of its list (a panel of its own opens through PanelManager); one
				// without a Visible flag of its own sits in the HUD and shows with it.
				bool hud = Ngui.gui.UpPanel.Visible;
				IEnumerable<object> widgets = ui.GetType().GetProperties().Where(property => typeof(Context).IsAssignableFrom(property.PropertyType)
						&& !typeof(DynamicPanel).IsAssignableFrom(property.PropertyType))
					.Select(property => property.GetValue(ui)).Where(widget => widget != null && !controls.Contains(widget)).Distinct();
				foreach (object control in controls.Cast<object>().Concat(widgets))
				{
					PropertyInfo visible = control.GetType().GetProperty("Visible");
					if (visible != null ? (bool)visible.GetValue(control) : hud)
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
