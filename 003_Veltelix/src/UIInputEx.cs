/*
 * Declares an empty UIInputBase subclass, so every behavior comes from the base class.
 */
using global::System.Collections.Generic;
using global::UnityEngine;
using global::System.Text;
using global::System;

public class UIInputEx : UIInputBase
{
}
