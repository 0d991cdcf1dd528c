/*
 * Sets the UILabel on this object to the translated text, if there is a label.
 */
using UnityEngine;

public class LanguageBinding : StaticLanguageBinding
{
  protected override void TranslateInternal()
  {
    var label = GetComponent<UILabel>();
    if( label == null) return;

    label.text = GetText();
  }
}
