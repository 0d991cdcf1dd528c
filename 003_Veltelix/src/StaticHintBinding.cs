/*
 * Localizes a Hint on the same object: when Category and Word are both set, it writes GetText()
 * into the Hint's Text, fetching the Hint lazily.
 */
using UnityEngine;

[RequireComponent(typeof(Hint))]
public class StaticHintBinding : StaticLanguageBinding
{
    public Hint TargetHint;

    protected override void TranslateInternal()
    {
        if (string.IsNullOrEmpty(Category) || string.IsNullOrEmpty(Word))
            return;

        if (this.TargetHint == null)
            this.TargetHint = this.GetComponent<Hint>();

        this.TargetHint.Text = this.GetText();
    }
}
