/*
 * Base for centered dialogs. It sizes the NGUI panel's clip region from a preferred size, and a
 * zero width or height falls back to the game panel or viewport dimensions. The region slides
 * vertically when the on-screen keyboard shows or hides. CreateControls subscribes once to
 * KeyboardWrapper.VisibleChanged; the handler restarts a coroutine on PanelManager that eases the
 * clip region's Y each frame until it reaches its target and the keyboard height has settled.
 * Clean unsubscribes and stops that coroutine. Opening and closing animate through DialogTweener.
 */
using System.Collections;
using EZData;
using UnityEngine;

public class DynamicDialog : DynamicPanel
{
    public override Transform ContentTransform
    {
        get
        {
            // Content is looked up under "window/background" first, then under "background".
            return Find("window/background") ?? Find("background");
        }
    }
    
    public override Point PreferableSize
    {
        get { return _size; }
    }
    
    public override void SetPositionAndRect(int x, int y, int w, int h, bool update = true)
    {
        if (!Instance)
        {
            return;
        }

        // The keyboard only counts when this dialog is the active panel.
        var isVisibleKeyboard = PanelManager.Instance.ActivePanel == this && KeyboardWrapper.Instance.IsVisible;

        Rect realRect = isVisibleKeyboard
            || _useFullRect
            ? PanelManager.Instance.GameViewportRect
            : PanelManager.Instance.GamePanelRect;

        Instance.transform.parent = PanelManager.Instance.PanelsRoot;
        Instance.transform.localPosition = new Vector3(x, 0);
        Instance.transform.localScale = Vector3.one;

        UIPanel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;

        // PreferableSize can return the _size object itself, so it is copied here; the zero-size
        // fallbacks below would otherwise overwrite it.
        Point panelSize = new Point { X = PreferableSize.X, Y = PreferableSize.Y };

        // A zero component means fill. For example, a Point(0, 0) size clips to the whole chosen
        // rect.
        if (panelSize.X == 0)
        {
            panelSize.X = (int)realRect.width;
        }

        if (panelSize.Y == 0)
        {
            panelSize.Y = (int)realRect.height;
        }

        float offset = 0;
        // While the keyboard animation runs, its current Y is kept so a relayout does not make the
        // region jump.
        if (_keyboardChangeCoroutine != null)
        {
            offset = UIPanel.baseClipRegion.y;
        }
        else if (isVisibleKeyboard)
        {
            // Example: a rect height of 768 with a 600-pixel keyboard at scale 2 gives -(768 -
            // 300) / 2 = -234, the same target the coroutine approaches.
            offset = -(realRect.height - (float)KeyboardWrapper.Instance.KeyboardHeight / PanelManager.Instance.Scale) / 2;
        }
        else
        {
            offset = -realRect.height / 2 + realRect.yMin;
        }

        UIPanel.baseClipRegion = new Vector4(0, (int)offset, panelSize.X, panelSize.Y);
    }

    public override void Clean()
    {
        base.Clean();

        KeyboardWrapper.Instance.VisibleChanged -= KeyboardVisibleChangedHandler;
        _isKeyboardVisibleChangedSubscribed = false;

        if (_keyboardChangeCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_keyboardChangeCoroutine);
        }
        _keyboardChangeCoroutine = null;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The flag prevents a double subscription if CreateControls runs again before Clean.
        if (!_isKeyboardVisibleChangedSubscribed)
        {
            KeyboardWrapper.Instance.VisibleChanged += KeyboardVisibleChangedHandler;
        }
        _isKeyboardVisibleChangedSubscribed = true;

        if (!PanelManager.Instance.EnableShowTween)
        {
            RestoreShadingAlpha();
        }
    }

    void KeyboardVisibleChangedHandler(bool v)
    {
        // Keyboard shows are ignored unless this dialog is active. Hides are always handled, so
        // the dialog returns to place.
        if (v && PanelManager.Instance.ActivePanel != this)
        {
            return;
        }

        // Only one animation may run at a time, so the previous one is stopped first.
        if (_keyboardChangeCoroutine != null)
        {
            PanelManager.Instance.StopCoroutine(_keyboardChangeCoroutine);
        }

        PanelManager.Instance
            .StartCoroutine(_keyboardChangeCoroutine = KeyboardChangeCoroutine(v));
    }
    
    IEnumerator KeyboardChangeCoroutine(bool keyboardVisible) 
    {
        // Resizing counts as done after 10 consecutive frames with the same non-zero keyboard
        // height. Any change, or a zero height, resets the count to 10.
        int keyboardCheck = 10;
        int keyboardHeight = 0;
        // Screen height in panel units, passed to Helper.Lerp as its third argument.
        float moveSpeed = Screen.height / PanelManager.Instance.Scale;
        Rect rect = keyboardVisible || _useFullRect
            ? PanelManager.Instance.GameViewportRect
                    : PanelManager.Instance.GamePanelRect;

        while (true)
        {
            yield return null;

            // Waits, without using up stability checks, until the dialog is created.
            if (!IsCreated)
            {
                continue;
            }

            // Stops once the dialog is cleaning or its instance is gone.
            if (IsCleaning || !Instance)
            {
                yield break;
            }

            if (keyboardVisible && keyboardCheck != 0)
            {
                int keyboardCurrentHeight = KeyboardWrapper.Instance.KeyboardHeight;
                if (keyboardHeight != keyboardCurrentHeight || keyboardHeight == 0)
                {
                    keyboardCheck = 10;
                    keyboardHeight = keyboardCurrentHeight;
                }
                else
                {
                    keyboardCheck--;
                }
            }

            // With the keyboard shown the target is -height / 2 plus half the keyboard height in
            // panel units; with it hidden, -height / 2 plus yMin. Example: 768 high, 600 keyboard,
            // scale 2 gives -384 + 150 = -234.
            float targetY = -rect.height / 2;
            if (keyboardVisible)
            {
                targetY += 0.5f * keyboardHeight / PanelManager.Instance.Scale;
            }
            else
            {
                targetY += rect.yMin;
            }

            Vector4 clipRegion = UIPanel.baseClipRegion;
            clipRegion.y = Helper.Lerp(clipRegion.y, targetY, moveSpeed);
            UIPanel.baseClipRegion = clipRegion;

            bool isNear = Mathf.Approximately(clipRegion.y, targetY);
            bool isResizingDone = !keyboardVisible || keyboardCheck == 0;

            // Finishes only when Y is approximately at the target and the keyboard height has
            // settled, or the keyboard is hidden.
            if (isNear && isResizingDone)
            {
                break;
            }
        }

        // Cleared so SetPositionAndRect goes back to computing the offset itself.
        _keyboardChangeCoroutine = null;
    }

    private void RestoreShadingAlpha()
    {
        
    }

    public override void OpenTween(System.Action<DynamicControl> action = null, bool immidiately = false)
    {
        if (immidiately)
        {
            RestoreShadingAlpha();
            return;
        }

        // The caller's callback runs one frame after the show tween completes.
        _tweener = ControlTweener.Show<DialogTweener>(this, (control) => {
            Helper.Wait1Frame(() => {
                if (action != null)
                {
                    action(control);
                }
            });
        });
    }
    
    /// <summary>
    /// Any running tween is stopped first. The action is invoked without a null check, so callers
    /// must pass one.
    /// </summary>
    public override void CloseTween(System.Action<DynamicControl> action)
    {
        if (_tweener != null)
        {
            _tweener.Stop();
        }
        _tweener = null;

        _tweener = ControlTweener.Hide<DialogTweener>(this, (control) => {
            action(control);
            FireCloseTweenDone();
        });
    }
    
    private IEnumerator _keyboardChangeCoroutine;

    protected Point _size;
    /// <summary>
    /// When set, layout uses the full game viewport instead of the game panel rect.
    /// </summary>
    protected bool _useFullRect;
    private bool _isKeyboardVisibleChangedSubscribed;

    /// <summary>
    /// A null or empty prefab becomes "EmptyDialog", and a null size becomes a default Point.
    /// </summary>
    public DynamicDialog(string prefabName = null, Point p = null) : base(prefabName)
    {
        if (string.IsNullOrEmpty(prefabName))
        {
            PrefabName = "EmptyDialog";
        }

        _size = (p != null) ? p : new Point();
    }
}
