/*
 * Drives a tutorial overlay made of an input blocker, a highlight spot, a pointing arrow, an
 * effect frame and a dialog whose text is revealed a character at a time. Callers set a target
 * rectangle with SetPosition, in viewport units stored as a center and half extents. The
 * Update*Position methods then place the arrow, the effect and the spot shader over that
 * rectangle. Presses and clicks on the blocker that land inside the rectangle are passed by
 * SendMessage to TargetObject or to the topmost object hit by a raycast; a click can instead run
 * FakeAction or AdditionalAction. Most visibility setters are gated by IsActive, so those elements
 * stay off while the panel is inactive.
 */
using System;
using System.Collections;
using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class InputBlockerPanel : PanelControl
{
    /// <summary>
    /// Texture on the Spot object; UpdateSpotPosition puts its generated material here.
    /// </summary>
    UITexture _spotTex;
    
    /// <summary>
    /// A new material is built on each UpdateSpotPosition call, and the previous one is destroyed
    /// first.
    /// </summary>
    Material _dynamicSpotMaterial;  
            
    GameObject _arrowSpritePrefab;    

    /// <summary>
    /// When set, a click runs this instead of reaching the hit object or AdditionalAction.
    /// </summary>
    public Action FakeAction;
    /// <summary>
    /// Runs after a forwarded click, and only while FakeAction is null.
    /// </summary>
    public Action AdditionalAction;
    /// <summary>
    /// Invoked by the dialog's continue button after the click sound plays.
    /// </summary>
    public Action DialogContinueAction;
    /// <summary>
    /// When assigned, presses and clicks go to this object instead of to a raycast pick.
    /// </summary>
    public GameObject TargetObject;

    private EZData.Property<bool> _privateTutorialDialogVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> TutorialDialogVisibleProperty
    {
        get
        {
            return _privateTutorialDialogVisibleProperty;
        }
    }

    public bool TutorialDialogVisible
    {
        get
        {
            return TutorialDialogVisibleProperty.GetValue();
        }
        set
        {
            // The change event compares the old stored value with the requested value rather than
            // the gated one; for example, a request of true while IsActive is false stores false
            // but still raises the event if the old value was false.
            var oldValue = TutorialDialogVisible;
            TutorialDialogVisibleProperty.SetValue(IsActive && value);
            // The bottom panel is hidden exactly while the dialog is shown, and in the city view
            // the progress widget follows the bottom panel.
            Ngui.gui.BottomPanel.Visible = !(IsActive && value);

            if (ViewSwitcher.Instance.CurrentViewType == GUILocationType.City)
            {
                Ngui.gui.ProgressWidget.Visible = Ngui.gui.BottomPanel.Visible;
            }

            if (oldValue != value)
            {
                if (TutorialDialogVisibleChanged != null)
                {
                    TutorialDialogVisibleChanged();
                }
            }
        }
    }
    
    public event EmptyHandler TutorialDialogVisibleChanged;

    private EZData.Property<GameObject> _privateSpotProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> SpotProperty
    {
        get
        {
            return _privateSpotProperty;
        }
    }

    public GameObject Spot
    {
        get
        {
            return SpotProperty.GetValue();
        }
        set
        {
            SpotProperty.SetValue(value);
        }
    }

    private EZData.Property<GameObject> _privateArrowProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> ArrowProperty
    {
        get
        {
            return _privateArrowProperty;
        }
    }
    public GameObject Arrow
    {
        get
        {
            return ArrowProperty.GetValue();
        }
        set
        {
            ArrowProperty.SetValue(value);
        }
    }

    private EZData.Property<GameObject> _privateArrowSpriteGameObjectProperty = new EZData.Property<GameObject>();

    public EZData.Property<GameObject> ArrowSpriteGameObjectProperty
    {
        get
        {
            return _privateArrowSpriteGameObjectProperty;
        }
    }

    /// <summary>
    /// Created lazily on first read: the arrow prefab is loaded once, instantiated under Arrow at
    /// zero local offset and unit scale, and cached in the property, so Arrow must already be set.
    /// </summary>
    public GameObject ArrowSpriteGameObject
    {
        get
        {
            if (ArrowSpriteGameObjectProperty.GetValue() == null)
            {
                if (_arrowSpritePrefab == null)
                { 
                    _arrowSpritePrefab = Resources.Load<GameObject>("Tutorial/movableArrow");
                }
                GameObject _obj = GameObject.Instantiate<GameObject>(_arrowSpritePrefab);
               
                _obj.transform.parent = Arrow.transform;
                _obj.transform.localPosition = Vector3.zero;
                _obj.transform.localScale = Vector3.one;

                ArrowSpriteGameObjectProperty.SetValue(_obj);
            }
            return ArrowSpriteGameObjectProperty.GetValue();
        }
        set
        {
            ArrowSpriteGameObjectProperty.SetValue(value);
        }
    }

    private EZData.Property<GameObject> _privateAnimationEffectProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> AnimationEffectProperty
    {
        get
        {
            return _privateAnimationEffectProperty;
        }
    }

    public GameObject AnimationEffect
    {
        get
        {
            return AnimationEffectProperty.GetValue();
        }
        set
        {
            AnimationEffectProperty.SetValue(value);
        }
    }

    private EZData.Property<GameObject> _privateNextButtonGameObjectProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> NextButtonGameObjectProperty
    {
        get
        {
            return _privateNextButtonGameObjectProperty;
        }
    }

    public GameObject NextButtonGameObject
    {
        get
        {
            return NextButtonGameObjectProperty.GetValue();
        }
        set
        {
            NextButtonGameObjectProperty.SetValue(value);
        }
    }

    private EZData.Property<int> _privateArrowWidthProperty = new EZData.Property<int>();
    public EZData.Property<int> ArrowWidthProperty
    {
        get
        {
            return _privateArrowWidthProperty;
        }
    }

    public int ArrowWidth
    {
        get
        {
            return ArrowWidthProperty.GetValue();
        }
        set
        {
            ArrowWidthProperty.SetValue(value);
        }
    }

    private EZData.Property<bool> _privateSpotVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> SpotVisibleProperty
    {
        get
        {
            return _privateSpotVisibleProperty;
        }
    }

    public bool SpotVisible
    {
        get
        {
            return SpotVisibleProperty.GetValue();
        }
        set
        {
            SpotVisibleProperty.SetValue(IsActive && value);
        }
    }

    private EZData.Property<bool> _privateBlockerVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> BlockerVisibleProperty
    {
        get
        {
            return _privateBlockerVisibleProperty;
        }
    }
    public bool BlockerVisible
    {
        get
        {
            return BlockerVisibleProperty.GetValue();
        }
        set
        {
            BlockerVisibleProperty.SetValue(IsActive && value);
        }
    }

    private EZData.Property<bool> _privateArrowVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ArrowVisibleProperty
    {
        get
        {
            return _privateArrowVisibleProperty;
        }
    }
    
    public bool ArrowVisible
    {
        get
        {
            return ArrowVisibleProperty.GetValue();
        }
        set
        {
            ArrowVisibleProperty.SetValue(IsActive && value);
        }
    }

    private EZData.Property<bool> _privateRectEffectVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> RectEffectVisibleProperty
    {
        get
        {
            return _privateRectEffectVisibleProperty;
        }
    }

    public bool RectEffectVisible
    {
        get
        {
            return RectEffectVisibleProperty.GetValue();
        }
        set
        {
            RectEffectVisibleProperty.SetValue(IsActive && value);
        }
    }

    EZData.Property<bool> _privateRoundEffectVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> RoundEffectVisibleProperty
    {
        get
        {
            return _privateRoundEffectVisibleProperty;
        }
    }

    public bool RoundEffectVisible
    {
        get
        {
            return RoundEffectVisibleProperty.GetValue();
        }
        set
        {
            RoundEffectVisibleProperty.SetValue(value);
        }
    }

    EZData.Property<bool> _privateDialogShadingVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> DialogShadingVisibleProperty
    {
        get
        {
            return _privateDialogShadingVisibleProperty;
        }
    }

    public bool DialogShadingVisible
    {
        get
        {
            return DialogShadingVisibleProperty.GetValue();
        }
        set
        {
            DialogShadingVisibleProperty.SetValue(IsActive && value);
        }
    }
    
    EZData.Property<GameObject> _privateScrollBlockerProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> ScrollBlockerProperty
    {
        get
        {
            return _privateScrollBlockerProperty;
        }
    }
    public GameObject ScrollBlocker
    {
        get
        {
            return ScrollBlockerProperty.GetValue();
        }
        set
        {
            ScrollBlockerProperty.SetValue(value);
        }
    }

    private EZData.Property<int> _privateAnimationEffectHeightProperty = new EZData.Property<int>();
    public EZData.Property<int> AnimationEffectHeightProperty
    {
        get
        {
            return _privateAnimationEffectHeightProperty;
        }
    }
    public int AnimationEffectHeight
    {
        get
        {
            return AnimationEffectHeightProperty.GetValue();
        }
        set
        {
            AnimationEffectHeightProperty.SetValue(value);
        }
    }

    private EZData.Property<int> _privateAnimationEffectWidthProperty = new EZData.Property<int>();
    public EZData.Property<int> AnimationEffectWidthProperty
    {
        get
        {
            return _privateAnimationEffectWidthProperty;
        }
    }

    public int AnimationEffectWidth
    {
        get
        {
            return AnimationEffectWidthProperty.GetValue();
        }
        set
        {
            // Widths above 99% of the screen are reduced by 10 pixels; on a 1000-pixel screen, 995
            // becomes 985 while 990 is kept.
            if (value > (int)(Screen.width * 0.99f))
            {
                AnimationEffectWidthProperty.SetValue(value - 10);
            }
            else
            {
                AnimationEffectWidthProperty.SetValue(value);
            }
        }
    }
    
    /*
        variables for dialog
     */
    EZData.Property<string> _privateContinueCaptionProperty = new EZData.Property<string>();
    public EZData.Property<string> ContinueCaptionProperty
    {
        get
        {
            return _privateContinueCaptionProperty;
        }
    }

    public string ContinueCaption
    {
        get
        {
            return ContinueCaptionProperty.GetValue();
        }
        set
        {
            ContinueCaptionProperty.SetValue(value);
        }
    }

    EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionTextProperty
    {
        get
        {
            return _privateDescriptionTextProperty;
        }
    }

    public string DescriptionText
    {
        get
        {
            return DescriptionTextProperty.GetValue();
        }
        set
        {
            DescriptionTextProperty.SetValue(value);
        }
    }

    private bool _IsActive = true;

    public bool IsActive
    {
        get
        {
            return _IsActive;
        }
        set
        {
            // Activity and panel visibility always change together through this setter.
            _IsActive = value;
            Visible = value;
        }
    }

    public override void Init()
    {
        base.Init();

        if (Spot!=null)
        { 
            _spotTex = Spot.GetComponent<UITexture>();
        }
        // The panel starts inactive and hidden, and the arrow width defaults to a fifth of the
        // screen width.
        IsActive = false;
        ArrowWidth = (int)(0.2f * Screen.width); 
        // Gives textAnimateRoutine a non-null value so that the first AnimateText has something to
        // pass to StopCoroutine.
        textAnimateRoutine = AnimateTextRoutine(string.Empty);
    }

    /// <summary>
    /// Time of the last forwarded click; together with _cachedTargetObject it holds back repeat
    /// clicks on the same object within two seconds.
    /// </summary>
    private DateTime lastTime = DateTime.MinValue;

    IEnumerator textAnimateRoutine;
    
    
    /// <summary>
    /// True between an accepted press start and its end, so a release is sent only for a press that
    /// was forwarded.
    /// </summary>
    bool pressing = false;
    
    Vector3 pressStartPos;

    /// <summary>
    /// Set by a click on the dialog so that the running text animation jumps to the full text.
    /// </summary>
    bool _forceStopTextAnimation = false;

    public void ScrollBlockerPressStart()
    {
        // On mobile with no active touch there is no position to read, so the press is dropped.
        if (Application.isMobilePlatform && Input.touchCount < 1) 
        { 
            return;
        }

        Vector3 pos = Vector3.zero;
        if (Application.isMobilePlatform) pos = Input.GetTouch(0).position;
        else pos = Input.mousePosition;

        Vector3 viewCoords = Ngui.Camera.ScreenToViewportPoint(pos);
        // X and Y are the rectangle center and Width and Height its half extents, all in viewport
        // units; with X 0.5 and Width 0.1, x from 0.4 to 0.6 passes, and a press outside clears
        // pressing so no release follows.
        if (viewCoords.x > X + Width || viewCoords.x < X - Width || viewCoords.y > Y + Height || viewCoords.y < Y - Height)
        {
            pressing = false;
            return;
        }

        pressStartPos = pos;
        pressing = true;
        // The press is forwarded with true, and ScrollBlockerPressEnd later sends false to the
        // same screen point.
        SendMessageToObject(pos, "OnPress", true);
    }
    
    GameObject _cachedTargetObject = null; 

    public void ScrollBlockerPressEnd()
    {
        if (pressing)
        {
            pressing = false;
            // The release goes to whatever lies under the original press position, not where the
            // pointer was let go.
            SendMessageToObject(pressStartPos, "OnPress", false);
        }
    }
    
    public void ScrollBlockerClick()
    {
        if (Application.isMobilePlatform && Input.touchCount < 1) 
        { 
            return;
        }

        Vector3 pos = Vector3.zero;
        if (Application.isMobilePlatform) pos = Input.GetTouch(0).position;
        else pos = Input.mousePosition;

        Vector3 viewCoords = Ngui.Camera.ScreenToViewportPoint(pos);
        // Same rectangle test as ScrollBlockerPressStart: clicks outside the highlighted area are
        // swallowed.
        if (viewCoords.x > X + Width || viewCoords.x < X - Width || viewCoords.y > Y + Height || viewCoords.y < Y - Height)
        {
            return;
        }

        // The click still passes the repeat filter in SendMessageToObject before anything receives
        // it.
        SendMessageToObject(pos, "OnClick");
    }

    public void TutorialDialogClick()
    {
        _forceStopTextAnimation = true;
    }

    public void DialogContinueClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");

        if ( DialogContinueAction != null)
        {
            DialogContinueAction();
        }
    }

    public void AnimateText(string text)
    {
        DescriptionText = string.Empty;

        // Text coroutines are both started and stopped on TutorialManager, so the same instance
        // must be used for both calls.
        TutorialManager.Instance.StopCoroutine(textAnimateRoutine);
        // Null or empty text leaves the description blank and shows the next button at once.
        if (string.IsNullOrEmpty(text))
        {
            ShowNextButton();
        }
        else 
        { 
            textAnimateRoutine = AnimateTextRoutine(text);
            _forceStopTextAnimation = false;
            TutorialManager.Instance.StartCoroutine(textAnimateRoutine);
        }
    }

    IEnumerator AnimateTextRoutine(string text)
    {
        // The "[a]" marker sits at the reveal point: "Hi!" becomes "H[a]i!", then "Hi[a]!" after
        // 0.025 s, then "Hi!" together with the next button.
        DescriptionText = "[a]" + text;

        for (var i = 1; i <= text.Length; i++)
        {
            // A dialog click ends the animation at its next step and shows the full text.
            if(_forceStopTextAnimation)
            {
                DescriptionText = text;
                ShowNextButton();

                yield break;
            }

            if (i == text.Length)
            {
                DescriptionText = text;
                ShowNextButton();
            }
            else
                DescriptionText = text.Substring(0, i) + "[a]" + text.Substring(i, text.Length - i);

            yield return new WaitForSeconds(0.025f);
        }
    }

    private void ShowNextButton()
    {
        // Acts on the shared instance from Ngui.gui, only while the dialog is visible, and leaves
        // a button that is already active alone.
        if (Ngui.gui.InputBlockerPanel.TutorialDialogVisible)
        {
            if (Ngui.gui.InputBlockerPanel.NextButtonGameObject != null && !Ngui.gui.InputBlockerPanel.NextButtonGameObject.activeSelf)
            {
                Ngui.gui.InputBlockerPanel.NextButtonGameObject.SetActive(true);
                var tween = Ngui.gui.InputBlockerPanel.NextButtonGameObject.GetComponent<TweenAlpha>();
                if (tween != null)
                {
                    // Putting the alpha tween at its end value shows the button at the tween's
                    // final alpha.
                    tween.tweenFactor = 1;
                }
            }
        }

    }


    void SendMessageToObject(Vector3 clickPosition, string methodName, object value = null)
    {
        GameObject obj = null;

        // An assigned TargetObject takes priority over any raycast.
        if (TargetObject!=null)
        {
            obj = TargetObject;
        }
        else
        {
            // A Unity object that compares equal to null but is not a null reference has been
            // destroyed, so the input is dropped.
            if (!ReferenceEquals(TargetObject, null))
            {
                return;
            } 

            Ray ray = new Ray();
            // The blocker's own collider is disabled so the raycast reaches what lies beneath it;
            // it is enabled again at the end of the method.
            ScrollBlocker.GetComponent<Collider>().enabled = false;
            ray = Ngui.Camera.ScreenPointToRay(clickPosition);

            RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity );
            if (hits != null && hits.Length>0)
            {
                // Picks the hit UIWidget with the greatest raycastDepth; because the search starts
                // at 0, widgets with depth 0 or less are never chosen.
                int rDepth = 0;
                UIWidget res = null;
                foreach(RaycastHit hit in hits)
                {
                    UIWidget widget = hit.collider.gameObject.GetComponent<UIWidget>();
                    if (widget != null && widget.raycastDepth > rDepth)
                    { 
                       rDepth = widget.raycastDepth;
                       res = widget;
                    }
                }
                if (res!=null)
                {
                     obj = res.gameObject;
                }                
            }


            // If no UI widget was found, a 2D raycast from the main camera looks for a world
            // object at the same screen point.
            if (obj == null)
            {
                ray = Camera.main.ScreenPointToRay(clickPosition);
                RaycastHit2D hit = Physics2D.Raycast(new Vector2(ray.origin.x, ray.origin.y), new Vector2(ray.direction.x, ray.direction.y), Mathf.Infinity);
                if (hit.collider != null)
                {
                    obj = hit.collider.gameObject;
                }
            }
        }

        if (string.Equals(methodName, "OnClick"))
        {
            // A click is forwarded only when it targets a different object than the last one, or
            // more than two seconds have passed; two taps on the same object one second apart
            // forward only the first.
            if ((_cachedTargetObject != obj) ||
                (DateTime.Now - lastTime).TotalSeconds > 2)
            {
                lastTime = DateTime.Now;
                _cachedTargetObject = obj;
                if (FakeAction == null && obj != null)
                {
                    obj.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
                }
                if (FakeAction == null && AdditionalAction != null)
                {
                    AdditionalAction();
                }
                if (FakeAction != null) FakeAction();
            }
        }
        else
        {
            if (obj != null)
            {
                obj.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        ScrollBlocker.GetComponent<Collider>().enabled = true;

    }
    
    
    public void HideElements()
    {        
        SpotVisible = false;            
        DialogShadingVisible = false;
        TutorialDialogVisible = false;
        BlockerVisible = false;
        ArrowVisible = false;
        RectEffectVisible = false;
        RoundEffectVisible = false;
    }

    public void ClearActions()
    {
        DialogContinueAction = null;
    }
    
  
    /// <summary>
    /// Target rectangle in viewport units: X and Y are the center, Width and Height the half
    /// extents written by SetPosition.
    /// </summary>
    float X;
    float Y;
    float Width;
    float Height;




    /// <summary>
    /// The vector packs x, y, full width and full height, in that order.
    /// </summary>
    public void SetPosition(Vector4 pos)
    {
        SetPosition(pos.x, pos.y, pos.z, pos.w);
    }

    public void SetPosition(float x, float y, float width, float height)
    {
        X = x;
        Y = y;
        // Full sizes are halved; a width of 0.4 at x 0.5 covers viewport x from 0.3 to 0.7.
        Width = width/2f;
        Height = height/2f;
    }


    protected Vector3 ScreenOffset() 
    {        
        // This vertical shift is removed from converted screen points before they are used as
        // local positions.
        return new Vector3(0, Screen.bottomOffset, 0);
    }

    public void UpdateArrowPosition()
    {
        // The viewport center is converted to screen pixels and shifted to become the arrow's
        // local position; the sprite then copies the arrow's world position and rotation.
        Vector3 pos = Ngui.Camera.ViewportToScreenPoint(new Vector3(X, Y, 0));
        Arrow.gameObject.transform.localPosition = pos - ScreenOffset();
        ArrowSpriteGameObject.transform.position = Arrow.gameObject.transform.position;
        
        // A target in the upper half of the viewport turns the arrow 180 degrees; otherwise it
        // keeps no rotation.
        if (Y > 0.5f)
        {
            Arrow.gameObject.transform.localEulerAngles = new Vector3(0, 0, 180);
        }
        else
        {
            Arrow.gameObject.transform.localEulerAngles = Vector3.zero;
        }
        ArrowSpriteGameObject.transform.rotation = Arrow.gameObject.transform.rotation;

    }

    public void UpdateArrowPosition(Vector3 direction)
    {
        // Unlike the other overload, this one clamps the center into the viewport and takes the
        // rotation from the caller.
        Vector3 pos = Ngui.Camera.ViewportToScreenPoint(new Vector3(Mathf.Clamp(X, 0, 1), Mathf.Clamp(Y, 0, 1), 0));
        Arrow.gameObject.transform.localPosition = pos - ScreenOffset();
        ArrowSpriteGameObject.transform.position = Arrow.gameObject.transform.position;
        Arrow.gameObject.transform.localEulerAngles = direction;
        ArrowSpriteGameObject.transform.rotation = Arrow.gameObject.transform.rotation;
    }

    public void UpdateAnimationEffectPosition()
    {
        Vector3 pos = Ngui.Camera.ViewportToScreenPoint(new Vector3(X, Y, 0));
        AnimationEffect.gameObject.transform.localPosition =  pos - ScreenOffset();

        // Half extents times screen size times 2 give pixels; Width 0.1 on a 1000-pixel screen
        // gives 200, which then passes through the AnimationEffectWidth trimming.
        AnimationEffectWidth = (int)(Screen.width * Width * 2);
        AnimationEffectHeight = (int)(Screen.height * Height * 2);

    }


    public void UpdateSpotPosition()
    {
        if (_dynamicSpotMaterial != null)
        {
            // Destroying the previous material first keeps repeated calls from piling up
            // materials.
            Destroy(_dynamicSpotMaterial);
        }

        // A target with a half width above 0.45 uses a rectangle shader that takes the center and
        // half extents directly.
        if (Width > 0.45f)
        {
            _dynamicSpotMaterial = new Material(Shader.Find("Custom/TutorialListSelectionShader"));
            _dynamicSpotMaterial.SetFloat("_U", X);
            _dynamicSpotMaterial.SetFloat("_V", Y);

            _dynamicSpotMaterial.SetFloat("_W", Width);
            _dynamicSpotMaterial.SetFloat("_H", Height);
        }
        else
        {
            _dynamicSpotMaterial = new Material(Shader.Find("Custom/TutorialSpotShader"));

            // Otherwise the spot shader takes two center points and a diameter; width is the
            // longer half extent and height the shorter.
            var width = Mathf.Max(Height, Width);
            var height = Mathf.Min(Height, Width);

            // A zero extent puts both points on the center with diameter 0 and returns early.
            if (width == 0.0f || height == 0.0f)
            {
                _dynamicSpotMaterial.SetFloat("_U1", X);
                _dynamicSpotMaterial.SetFloat("_V1", Y);
                _dynamicSpotMaterial.SetFloat("_U2", X);
                _dynamicSpotMaterial.SetFloat("_V2", Y);
                _dynamicSpotMaterial.SetFloat("_D", 0);

                _spotTex.material = _dynamicSpotMaterial;
                return;
            }


            var isHorizontal = Width > Height;

            // Both extents are scaled by the square root of 2 before the points are derived.
            width *= Mathf.Sqrt(2);
            height *= Mathf.Sqrt(2);

            var diameter = 2*width;

            // y = sqrt(width² − height²) is the offset from the center, as for the foci of an
            // ellipse with these semi-axes; Width 0.2 and Height 0.1 scale to about 0.283 and
            // 0.141, giving a diameter of 0.566 and points at X ± 0.245.
            var q = Mathf.Sqrt(1 - height*height/(width*width));

            var y = width*q;

            var u = X;
            var v = Y;

            var newU1 = u;
            var newU2 = u;
            var newV1 = v;
            var newV2 = v;

            // Horizontal targets spread the two points along u and all others along v.
            if (isHorizontal)
            {
                newU1 -= y;
                newU2 += y;
            }
            else
            {
                newV1 -= y;
                newV2 += y;
            }

            _dynamicSpotMaterial.SetFloat("_U1", newU1);
            _dynamicSpotMaterial.SetFloat("_V1", newV1);
            _dynamicSpotMaterial.SetFloat("_U2", newU2);
            _dynamicSpotMaterial.SetFloat("_V2", newV2);
            _dynamicSpotMaterial.SetFloat("_D", diameter);
        }
        _spotTex.material = _dynamicSpotMaterial;
    }

}
