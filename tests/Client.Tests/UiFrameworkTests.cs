using EZData;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The UI framework's rules that screens rest on: the layouts (columns, rows, spacings, lists and
	/// scrolls, size controllers), tabs, per-frame progress, children's life in their parent, the scene
	/// widgets and bindings. The controls are opened on a panel over the game panel rect (768 wide);
	/// without prefabs each control's root is a plain 100 x 100 widget. Frames run in the "PlayerLoop"
	/// collection.
	/// </summary>
	[Collection("PlayerLoop")]
	public class UiFrameworkTests : System.IDisposable
	{
		// The scene part that the panels need: the NGUI root with the panels root under it, PanelManager
		// and the parameters (as host/ builds them). Each test opens its controls on a panel of its own.
		readonly GameObject _uiRoot;
		readonly GameObject _scene;
		readonly Parameters _previousParams = CoreBase.Params;
		readonly PanelManager _previousPanelManager = PanelManager.Instance;
		DynamicPanel _panel;

		public UiFrameworkTests()
		{
			_uiRoot = new GameObject("UI Root");
			var panelsRoot = new GameObject("PanelsRoot");
			panelsRoot.tag = "PanelsRoot";
			panelsRoot.transform.parent = _uiRoot.transform;
			_scene = new GameObject("PanelManager");
			_scene.AddComponent<PanelManager>().BaseNguiObject = _uiRoot;
			var parameters = _scene.AddComponent<Parameters>();
			parameters.IsDebugVerbose = false;
			SetParams(parameters);
		}

		public void Dispose()
		{
			if (_panel != null)
			{
				_panel.Clean();
			}
			SetParams(_previousParams);
			typeof(PanelManager).GetProperty("Instance").GetSetMethod(true).Invoke(null, new object[] { _previousPanelManager });
			Object.DestroyImmediate(_uiRoot);
			Object.DestroyImmediate(_scene);
		}

		static void SetParams(Parameters parameters)
		{
			typeof(CoreBase).GetProperty("Params").GetSetMethod(true).Invoke(null, new object[] { parameters });
		}

		class ContentPanel : DynamicPanel
		{
			readonly System.Action<DynamicPanel> _build;

			public ContentPanel(System.Action<DynamicPanel> build) { _build = build; }

			protected override void CreateControls() { base.CreateControls(); _build(this); }
		}

		/// <summary>
		/// Builds a panel as PanelManager does (the controls in CreateControls, then the layout over the
		/// game panel rect) and shows it; returns the panel's height.
		/// </summary>
		int Open(System.Action<DynamicPanel> build)
		{
			_panel = new ContentPanel(build);
			_panel.Create();
			_panel.Visible = true;
			return (int)_panel.UIPanel.height;
		}

		/// <summary>
		/// A control's top edge, left edge and size in its parent's space.
		/// </summary>
		static float Top(DynamicControl control) { return control.UIWidget.top; }

		static float Left(DynamicControl control) { return control.UIWidget.left; }

		static Vector2 Size(DynamicControl control) { return control.UIWidget.localSize; }

		[Fact]
		public void ColumnStacksItsVisibleChildrenAtTheirHeights()
		{
			VerticalDynamicContent column = null;
			SpacingControl border = null, hidden = null, fixedSize = null, bottom = null;
			Open(panel =>
			{
				column = panel.AddChild(new VerticalDynamicContent(null, 500));
				border = column.AddChild(new VBorderSpacingControl(16));
				hidden = column.AddChild(new SpacingControl(0, 30));
				hidden.Visible = false;
				fixedSize = column.AddChild(new SpacingControl(200, 60));
				bottom = column.AddChild(new VBorderSpacingControl(24));
			});

			// The column is as tall as its visible children: 16 + 60 + 24.
			Assert.Equal(new Point(500, 100), column.PreferableSize);
			Assert.Equal(new Vector2(500, 100), Size(column));
			// One under another from the column's top (50 above its centre); a border spacing takes
			// the full width, a sized spacing its own, centred.
			Assert.Equal(new Vector2(500, 16), Size(border));
			Assert.Equal(50f, Top(border));
			Assert.Equal(34f, Top(fixedSize));
			Assert.Equal(new Vector2(200, 60), Size(fixedSize));
			Assert.Equal(-100f, Left(fixedSize));
			Assert.Equal(-26f, Top(bottom));
			// The hidden child is parked out of view.
			Assert.True(Left(hidden) >= 10000f);
		}

		[Fact]
		public void ColumnHoldingAScrollGivesTheScrollTheHeightLeft()
		{
			VerticalDynamicContent column = null;
			Scroll scroll = null;
			int height = Open(panel =>
			{
				column = panel.AddChild(new VerticalDynamicContent("EmptyControl", 768));
				column.AddChild(new VBorderSpacingControl(20));
				scroll = column.AddChild(new Scroll());
				column.AddChild(new VBorderSpacingControl(10));
			});

			Assert.Equal(height, (int)Size(column).y);
			Assert.Equal(new Vector2(768, height - 30), Size(scroll));
		}

		[Fact]
		public void RowPlacesFixedChildrenAndSharesTheFreeWidth()
		{
			SpacingControl first = null, flexible1 = null, flexible2 = null, last = null, left = null, tall = null;
			HorizontalLayout leftRow = null;
			VerticalDynamicContent column = null;
			int height = Open(panel =>
			{
				column = panel.AddChild(new VerticalDynamicContent(null, 600));
				leftRow = column.AddChild(new HorizontalLayout(HorizontalAnchor.Left));
				left = leftRow.AddChild(new SpacingControl(100, 30));
				tall = leftRow.AddChild(new SpacingControl(50, 45));
				FlexibleHorizontalLayout row = panel.AddChild(new FlexibleHorizontalLayout());
				first = row.AddChild(new SpacingControl(100, 40));
				flexible1 = row.AddChild(new SpacingControl());
				flexible2 = row.AddChild(new SpacingControl());
				last = row.AddChild(new SpacingControl(168, 0));
			});

			// A row is as tall as its tallest child and starts at the edge its anchor names.
			Assert.Equal(45, column.PreferableSize.Y);
			Assert.Equal(new Vector2(600, 45), Size(leftRow));
			Assert.Equal(0f, Left(left));
			Assert.Equal(100f, Left(tall));
			// The flexible row takes the rest of the panel; 768 - 100 - 168 is shared by the two
			// flexible children, and a child without a height takes the row's.
			int rowHeight = height - 45;
			Assert.Equal(new Vector2(100, 40), Size(first));
			Assert.Equal(new Vector2(250, rowHeight), Size(flexible1));
			Assert.Equal(new Vector2(168, rowHeight), Size(last));
			Assert.Equal(-384f, Left(first));
			Assert.Equal(-284f, Left(flexible1));
			Assert.Equal(-34f, Left(flexible2));
			Assert.Equal(216f, Left(last));
		}

		[Fact]
		public void CentreRowIsAsWideAsItsContentAndCentred()
		{
			HorizontalCenterLayout row = null, withFlexible = null;
			SpacingControl first = null;
			Open(panel =>
			{
				var column = panel.AddChild(new VerticalDynamicContent(null, 600));
				row = column.AddChild(new HorizontalCenterLayout());
				first = row.AddChild(new SpacingControl(100, 20));
				row.AddChild(new SpacingControl(140, 20));
				withFlexible = column.AddChild(new HorizontalCenterLayout());
				withFlexible.AddChild(new SpacingControl(100, 20));
				withFlexible.AddChild(new SpacingControl(0, 20));
			});

			Assert.Equal(new Vector2(240, 20), Size(row));
			Assert.Equal(-120f, Left(row));
			Assert.Equal(-120f, Left(first));
			// With a flexible child the row takes the width it is given.
			Assert.Equal(new Vector2(600, 20), Size(withFlexible));
		}

		[Fact]
		public void SelectingATabShowsOnlyItsContent()
		{
			ScrollableTabControl tabs = null;
			var contents = new SpacingControl[3];
			int changes = 0;
			int height = Open(panel =>
			{
				// CompetitionInfoPanel: the selected tab is kept in the panel's data and restored
				// once the tabs are added.
				panel.Data.Set("tabIndex", 2);
				tabs = panel.AddChild(new ScrollableTabControl());
				tabs.Changed += () =>
				{
					changes++;
					panel.Data.Set("tabIndex", tabs.SelectedIndex);
				};
				for (int i = 0; i < 3; i++)
				{
					contents[i] = new SpacingControl();
				}
				tabs.AddTab(contents[0]);
				tabs.AddTab(contents[1]);
				tabs.AddAllianceTab(contents[2]);
				tabs.SetSelectedIndex(panel.Data.Get<int>("tabIndex"), false);
			});

			Assert.Equal(2, tabs.SelectedIndex);
			Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(contents, c => c.Visible));
			Assert.Equal(ScrollableTabControl.AllianceTabButtonPrefab, tabs.GetTabButton(2).PrefabName);
			// The content fills what the row of buttons leaves, under it.
			TabButton button = tabs.GetTabButton(0);
			int rowHeight = (int)Size(button).y;
			Assert.Equal(new Vector2(768, height - rowHeight), Size(contents[2]));
			Assert.Equal(Size(tabs).y / 2 - rowHeight, Top(contents[2]));

			button.Click();
			Assert.Equal(0, tabs.SelectedIndex);
			Assert.True(button.Selected);
			Assert.False(tabs.GetTabButton(2).Selected);
			Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(contents, c => c.Visible));
			Assert.Equal(2, changes);
			Assert.Equal(0, _panel.Data.Get<int>("tabIndex"));
			// Selecting the selected tab again, or one that is not there, changes nothing.
			button.Click();
			tabs.SetSelectedIndex(3, false);
			Assert.Equal(2, changes);
		}

		[Fact]
		public void TabsContainerReportsTheGroupPicked()
		{
			TabsContainer container = null;
			var picked = new System.Collections.Generic.List<int>();
			Open(panel =>
			{
				container = panel.AddChild(new TabsContainer());
				for (int i = 0; i < 3; i++)
				{
					container.GroupTabs.AddTab();
				}
				// ItemShopPanel: the start tab from the data, then the handler.
				container.GroupTabs.SelectedTab = 1;
				container.SelectedTabChanged += picked.Add;
			});

			Assert.True(container.GroupTabs.GetButton(1).Selected);
			// The bar is as tall as its buttons.
			Assert.Equal(Size(container.GroupTabs.GetButton(0)).y, Size(container).y);

			container.GroupTabs.GetButton(2).Click();
			container.GroupTabs.GetButton(2).Click();
			Assert.Equal(new[] { 2 }, picked);
			Assert.False(container.GroupTabs.GetButton(1).Selected);
		}

		[Fact]
		public void ListBoxStacksItemsFromItsTopAndTakesPooledOnesBack()
		{
			ListBox list = null;
			var items = new SpacingControl[3];
			int height = Open(panel =>
			{
				list = panel.AddChild(new ListBox());
				for (int i = 0; i < items.Length; i++)
				{
					items[i] = list.AddChild(new SpacingControl(0, 50));
				}
			});
			float top = height / 2f;

			Assert.Equal(new Vector2(768, height), Size(list));
			Assert.Equal(150, list.UIListBox.ContentHeight);
			Assert.Equal(new Vector2(768, 50), Size(items[1]));
			Assert.Equal(top - 50, Top(items[1]));

			// A cleaned item leaves the list, and the ones under it move up.
			items[1].Clean();
			Assert.Equal(2, list.ChildCount);
			Assert.Equal(top - 50, Top(items[2]));
			Assert.Equal(100, list.UIListBox.ContentHeight);

			// Pooled items leave the list and come back as they were (BuildingStoreContent).
			list.AddChildsToPool<SpacingControl>();
			Assert.Equal(0, list.ChildCount);
			SpacingControl reused = PoolManager.Instance.GetControl<SpacingControl>();
			Assert.Same(items[0], reused);
			Assert.False(reused.Instance.activeSelf);
			list.AddChild(reused);
			list.Update();
			Assert.True(reused.Instance.activeInHierarchy);
			Assert.Same(list.ContentTransform, reused.Instance.transform.parent);
			Assert.Equal(top, Top(reused));
			Assert.Equal(50, list.UIListBox.ContentHeight);
		}

		[Fact]
		public void ScrollShowsAnItemAndGetsASavedPositionBackAfterARebuild()
		{
			Scroll scroll = null;
			var shown = new System.Collections.Generic.Dictionary<DynamicControl, bool>();
			int height = Open(panel =>
			{
				// ContainerizedItemsScroll builds its items as they come into view.
				scroll = panel.AddChild(new Scroll { DisableInvisibleItems = true });
				scroll.ItemVisibleChanged += (item, visible) => shown[item] = visible;
				for (int i = 0; i < 20; i++)
				{
					scroll.AddChild(new SpacingControl(0, 100));
				}
			});
			int inView = (height + 99) / 100;

			Assert.Equal(2000 - height, scroll.MaxScrollAbsolutePosition);
			Assert.True(shown[scroll.GetChild(inView - 1)]);
			Assert.False(shown[scroll.GetChild(inView)]);
			scroll.ShowItem(3);
			Assert.Equal(300, scroll.AbsoluteYOffset);
			Assert.False(shown[scroll.GetChild(2)]);
			Assert.True(shown[scroll.GetChild(9)]);

			// LocationShieldPanel's refresh: save, rebuild, restore, then the layout.
			scroll.LockUpdate(true);
			scroll.SavePosition("");
			scroll.CleanChilds();
			// Emptied, the list is back at its top.
			Assert.Equal(0, scroll.AbsoluteYOffset);
			for (int i = 0; i < 20; i++)
			{
				scroll.AddChild(new SpacingControl(0, 100));
			}
			scroll.RestorePosition("");
			scroll.LockUpdate(false);
			Assert.Equal(300, scroll.AbsoluteYOffset);
			Assert.Equal(300f, scroll.ContentTransform.localPosition.y);
		}

		[Fact]
		public void SizeControllerSizesItsControlFromTheParameters()
		{
			VerticalDynamicContent column = null;
			DynamicControl block = null;
			Open(panel =>
			{
				column = panel.AddChild(new VerticalDynamicContent(null, 400));
				block = column.AddChild(new DynamicControl());
			});
			var size = block.Instance.AddComponent<PreferableSizeController>();
			size.Width.Type = PreferableSizeController.SizeType.Flexible;
			size.Height = new PreferableSizeController.Size
			{
				Type = PreferableSizeController.SizeType.Formula,
				Formula = "messageHeight + 40",
				Parameter = "isEmperor",
				Alternative = new PreferableSizeController.Size { Type = PreferableSizeController.SizeType.Const, Const = 120 }
			};
			block.PreferableSizeController = size;

			size.SetParameter("messageHeight", 60);
			Assert.Equal(new Point(0, 100), block.PreferableSize);
			Assert.Equal(100, column.PreferableSize.Y);
			// While the named parameter is on, the side takes its alternative.
			size.SetParameter("isEmperor", true);
			Assert.Equal(120, block.PreferableSize.Y);
		}

		class TimedProgressBlock : ProgressBlock
		{
			public Data.TimerData Queue;
			public int Updates;

			protected override void UpdateProgressTime()
			{
				Updates++;
				if (Queue == null)
				{
					return;
				}
				TimeSeconds = Queue.RemainingTime;
				ScrollValue = (Queue.TotalTime - Queue.RemainingTime) / Queue.TotalTime;
			}
		}

		[Fact]
		public void ProgressBlockFollowsItsQueueEveryFrameWhileShown()
		{
			LoadLanguage();
			TimedProgressBlock block = null;
			Open(panel => block = panel.AddChild(new TimedProgressBlock()));
			// 60 s left of 100.
			block.Queue = new Data.TimerData(SimpleJson.JSON.Parse("{\"t\":60,\"s\":100}"), System.DateTime.Now);

			RunFrames(1);
			Assert.InRange(block.ScrollValue, 0.4, 0.45);
			Assert.InRange(block.TimeSeconds, 55, 60);
			Assert.Equal(Helper.SecondsToString(block.TimeSeconds, " "), block.TimeLeft);

			int updates = block.Updates;
			block.Visible = false;
			RunFrames(2);
			Assert.Equal(updates, block.Updates);
			block.Visible = true;
			RunFrames(2);
			Assert.Equal(updates + 2, block.Updates);
			block.Clean();
			RunFrames(2);
			Assert.Equal(updates + 2, block.Updates);
		}

		[Fact]
		public void ChildrenAreBuiltWhenTheirParentIsAndLeaveItWhenCleaned()
		{
			var column = new VerticalDynamicContent(null, 300);
			SpacingControl first = column.AddChild(new SpacingControl(0, 20));
			SpacingControl second = column.AddChild(new SpacingControl(0, 30));
			// Children of a control that is not placed yet have no object.
			Assert.Null(first.Instance);

			Open(panel => panel.AddChild(column));
			Assert.True(first.IsCreated);
			Assert.Same(column.ContentTransform, first.Instance.transform.parent);
			Assert.Equal(5f, Top(second));

			int cleaned = 0;
			first.Cleaned += () => cleaned++;
			GameObject firstObject = first.Instance;
			first.Clean();
			RunFrames(1);
			Assert.Equal(1, cleaned);
			Assert.Null(first.Parent);
			Assert.True(firstObject == null);
			Assert.Equal(1, column.ChildCount);
			// The column lays the rest out again (centred in its rect) and is 30 high from now on.
			Assert.Equal(15f, Top(second));
			Assert.Equal(30, column.PreferableSize.Y);

			column.CleanChilds();
			Assert.Equal(0, column.ChildCount);
			Assert.Null(second.Instance);
		}

		class BottomButton : WidgetControl
		{
			public int Shown;
			public int Hidden;

			protected override Vector3 GetShowPosition() { return new Vector3(-240f, 0, 0); }

			protected override Vector3 GetHidePosition() { return new Vector3(-240f, -118f, 0); }

			protected override void Showed() { base.Showed(); Shown++; }

			protected override void Hided() { base.Hided(); Hidden++; }
		}

		[Fact]
		public void WidgetSlidesItsMovablePartWhenShownAndHidden()
		{
			var widget = new BottomButton();
			var movable = new GameObject("PanelMovable");
			widget.PanelMovable = movable;
			int changes = 0;
			widget.VisibleChanged += () => changes++;

			widget.Visible = true;
			RunFrames(10);
			Assert.Equal(new Vector3(-240f, 0, 0), movable.transform.localPosition);

			widget.Visible = false;
			RunFrames(10);
			Assert.Equal(new Vector3(-240f, -118f, 0), movable.transform.localPosition);

			// Setting the same value again changes nothing.
			widget.Visible = false;
			Assert.Equal(2, changes);
			Assert.Equal(1, widget.Shown);
			Assert.Equal(1, widget.Hidden);
			Object.Destroy(movable);
		}

		class LabelContext : Context
		{
			public readonly Property<UILabel> LabelProperty = new Property<UILabel>();
		}

		class LabelBinding : ComponentBinding<UILabel>
		{
		}

		[Fact]
		public void ComponentBindingHandsTheComponentToTheContextWhileBound()
		{
			var context = new LabelContext();
			var root = new GameObject("Panel");
			root.AddComponent<NguiDataContext>().SetContext(context);
			var labelObject = new GameObject("Label");
			labelObject.transform.parent = root.transform;
			UILabel label = labelObject.AddComponent<UILabel>();
			labelObject.AddComponent<LabelBinding>().Path = "Label";

			RunFrames(1);
			Assert.Same(label, context.LabelProperty.GetValue());

			Object.Destroy(root);
			RunFrames(1);
			Assert.Null(context.LabelProperty.GetValue());
		}

		[Fact]
		public void KeyboardReportsTheTypeItWasShownWith()
		{
			KeyboardWrapper.Instance.Show(KeyboardType.Numbers);
			KeyboardWrapper.Instance.Hide();
			Assert.Equal(KeyboardType.Numbers, KeyboardWrapper.Instance.Type);
		}

		static void LoadLanguage()
		{
			string dir = System.IO.Directory.GetCurrentDirectory();
			while (!System.IO.File.Exists(System.IO.Path.Combine(dir, "Game.sln")))
			{
				dir = System.IO.Path.GetDirectoryName(dir);
			}
			Language.initialize(System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "003_Veltelix/StreamingAssets/Languages/en.json")));
		}

		static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				PlayerLoop.RunFrame(0.1f);
			}
		}
	}
}
