/*
 * Copies each new bound string into a Hint's text, finding the Hint component on first use.
 */
using UnityEngine;

[RequireComponent( typeof( Hint ) )]
public class DynamicHintBinding : CustomBindingTemplate<string>
{
  public Hint TargetHint;

  protected override void ApplyNewValue( string newValue )
  {
    if( TargetHint == null )
      TargetHint = GetComponent<Hint>();

    TargetHint.Text = newValue;
  }
}
