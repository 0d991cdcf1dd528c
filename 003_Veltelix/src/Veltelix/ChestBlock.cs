/*
 * Subclasses the shared chest block without changing it, because CreateControls only calls the
 * base.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

namespace Veltelix
{
    public class ChestBlock : global::ChestBlock
    {
		public ChestBlock()
        {
        }

		protected override void CreateControls()
		{
			base.CreateControls();
		}
    }
}
