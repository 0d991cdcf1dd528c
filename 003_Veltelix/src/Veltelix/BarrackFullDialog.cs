/*
 * Builds the full-barrack dialog from an "Attention" caption, kept in _caption, followed by the
 * main control added directly.
 */
using UnityEngine;

namespace Veltelix
{
    public class BarrackFullDialog : global::BarrackFullDialog
    {
		public BarrackFullDialog()
        {
        }

		protected override void AddCaption()
        {
            _caption = new DialogCaptionControl(Language.Message.Attention);
            AddChild(_caption);
        }

        protected override void AddMainControl()
        {
            AddChild(_control);
        }
    }
}
