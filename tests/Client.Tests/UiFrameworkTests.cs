using EZData;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
	/// <summary>
	/// The UI framework's scene widgets and bindings: a widget slides its movable part between the
	/// positions its subclass gives, and a component binding hands the object's component to the
	/// bound context. Frames run in the "PlayerLoop" collection.
	/// </summary>
	[Collection("PlayerLoop")]
	public class UiFrameworkTests
	{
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

		static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				PlayerLoop.RunFrame(0.1f);
			}
		}
	}
}
