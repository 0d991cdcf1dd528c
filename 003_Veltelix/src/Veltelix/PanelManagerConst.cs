/*
 * Holds NGUI colour tags for dignity text and dignity names.
 */
using UnityEngine;

namespace Veltelix
{
    public class PanelManagerConst
    {
		public const string DignityTextColor = "[dca563]";
		public const string DignityNameTextColor = "[ffe49c]";
    }
}
