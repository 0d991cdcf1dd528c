/*
 * Label component that also runs in edit mode, inheriting all behavior from UILabelBase.
 */
using global::UnityEngine;
using global::System;
using global::System.Collections.Generic;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI Label")]
public class UILabel : UILabelBase
{
}
