/*
 * Coroutine yield that waits a given number of keepWaiting checks.
 */
using UnityEngine;

public class WaitForFrames : CustomYieldInstruction 
{
  private int _frames;
    
  public WaitForFrames(int frames)
  {
    _frames = frames;
  }
    
  public override bool keepWaiting 
  {
    // The pre-decrement keeps waiting for exactly `frames` checks. With 2, the checks see 1, 0 and
    // -1, so the result is true, true, false.
    get { return ( --_frames ) >= 0; }
  }
}
