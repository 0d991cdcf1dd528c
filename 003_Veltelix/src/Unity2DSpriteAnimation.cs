/*
 * Cycles a UI2DSprite through Frames, advancing one frame each time accumulated time reaches 1/FPS
 * and wrapping back to the first frame after the last.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UI2DSprite))]
public class Unity2DSpriteAnimation : MonoBehaviour 
{
    public List<Sprite> Frames = new List<Sprite>();  
    public int FPS = 16;
    
    private UI2DSprite _sprite;
    private float time;
    private int currentSprite;
    
    private UI2DSprite sprite
    {
        get
        {
            if (_sprite == null)
            {
                _sprite = GetComponent<UI2DSprite>();
            }

            return _sprite;
        }
    }
                 
    private void Update()
    {
        if (FPS == 0 || Frames.Count == 0 || sprite == null)
        {
            return;
        }
        
        float delta = 1f / FPS;
        time += Time.deltaTime;
        if (time < delta)
        {
            return;
        }

        // Resetting to 0 discards extra time, so slow frames cut the rate. With FPS 16 (0.0625
        // seconds) and 0.1-second frames, playback advances only ten frames a second.
        time = 0;
        // currentSprite starts at 0, so the first switch shows Frames[1], or Frames[0] when the
        // list holds a single frame.
        currentSprite++;
        if (currentSprite == Frames.Count)
        {
            currentSprite = 0;
        }
        
        sprite.nextSprite = Frames[currentSprite];
    }
}
