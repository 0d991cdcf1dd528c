/*
 * A subclass supplies the caption, the choices in display order, and a name for each choice.
 * CreateControls puts the caption first and then one Item per choice, inside a ModalBackground
 * child. An Item's Click calls back into Select on the dialog that built it. PanelData is read
 * twice: once while the items are built ("active") and again at the moment of the pick ("action").
 */
using System;
using System.Collections.Generic;
using EZData;

namespace Gui.Ratings
{
	/// <summary>
	/// A list of choices, the active one marked (PanelData "active"); picking one hands it to the
	/// opener's action (PanelData "action") and closes the dialog.
	/// </summary>
	public abstract class RatingSelectDialog<T> : CompactDialog
	{
		protected RatingSelectDialog() : base("EmptyDialogWithShading")
		{
		}

		protected abstract string CaptionText { get; }

		protected abstract IEnumerable<T> Choices { get; }

		protected abstract string GetName(T value);

		protected override void CreateControls()
		{
			base.CreateControls();
			AddCompactControl(AddChild(new DialogCaptionControl(CaptionText)));
			var bg = AddChild(new ModalBackground());
			T active = Data.Get<T>("active");
			foreach (T value in Choices)
			{
				// The default comparer marks an item only when its value equals the active one.
				// For the enum choices of the subclasses, this compares the enum values.
				AddCompactControl(bg.AddChild(new Item(this, value, GetName(value), EqualityComparer<T>.Default.Equals(value, active))));
			}
		}

		public void Select(T value)
		{
			// The action is fetched first and called after Back, so the dialog is already closed
			// when the opener handles the pick. Without an action, a pick only closes the dialog.
			var action = Data.Get<Action<T>>("action");
			PanelManager.Back();
			if (action != null)
				action(value);
		}

		/// <summary>
		/// One choice of the list.
		/// </summary>
		public class Item : DynamicControl
		{
			/// <summary>
			/// The dialog whose Select this item's Click calls with _value.
			/// </summary>
			private readonly RatingSelectDialog<T> _dialog;
			private readonly T _value;
			/// <summary>
			/// These are the stores behind TextProperty and SelectedProperty; Text and Selected
			/// only wrap their GetValue and SetValue.
			/// </summary>
			private readonly Property<string> _privateTextProperty = new Property<string>();
			private readonly Property<bool> _privateSelectedProperty = new Property<bool>();

			public Item(RatingSelectDialog<T> dialog, T value, string text, bool selected) : base("Ratings/RatingSelectItem")
			{
				_dialog = dialog;
				_value = value;
				Text = text;
				Selected = selected;
			}

			public Property<string> TextProperty { get { return _privateTextProperty; } }

			public string Text
			{
				get { return TextProperty.GetValue(); }
				set { TextProperty.SetValue(value); }
			}

			public Property<bool> SelectedProperty { get { return _privateSelectedProperty; } }

			public bool Selected
			{
				get { return SelectedProperty.GetValue(); }
				set { SelectedProperty.SetValue(value); }
			}

			public void Click()
			{
				_dialog.Select(_value);
			}
		}
	}
}
