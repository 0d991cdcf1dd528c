/*
 * An ITutorialScreen whose constructor and Show both do nothing.
 */
using UnityEngine;

public class EmptyTutorialScreen : ITutorialScreen
{
    public EmptyTutorialScreen()
    {       
    }

    public void Show()
    {       
    }
}
