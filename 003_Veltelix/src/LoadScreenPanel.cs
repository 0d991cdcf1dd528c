/*
 * Drives a loading-screen panel: progress text and value, visibility flags, a fast-mode texture,
 * and three layered positions that drift with device tilt. Every value is stored in an EZData
 * Property and exposed both as that Property object and as a typed accessor. Showed subscribes
 * FrameUpdateHandler to PanelManager's FrameUpdate event and Hided unsubscribes it, so the
 * parallax only runs while the panel is shown. Each frame the handler turns clamped accelerometer
 * input into target positions and moves the back, archer and hero layers a tenth of the way toward
 * them.
 */
using UnityEngine;
using EZData;

public class LoadScreenPanel : PanelControl
{
    /// <summary>
    /// Per-frame parallax targets. They are overwritten at the start of every FrameUpdateHandler
    /// call and are only read inside it.
    /// </summary>
    private Vector3 _finalBackPosition;
    private Vector3 _finalHeroPosition;
    private Vector3 _finalArcherPosition;
    /// <summary>
    /// Easing divisor: each frame a layer covers one tenth of its remaining distance to its target.
    /// </summary>
    private const int Speed = 10;

    readonly Property<bool> _privateIsFastProperty = new Property<bool>();

    readonly Property<Texture2D> _privateFastTextureProperty = new Property<Texture2D>();

    readonly Property<float> _privateProgressProperty = new Property<float>();

    readonly Property<string> _privateTextProperty = new Property<string>();

    readonly Property<string> _privateDebugTextProperty = new Property<string>();

    readonly Property<Color> _privateColorProperty = new Property<Color>();

    readonly Property<bool> _privateProgressVisibleProperty = new Property<bool>();

    readonly Property<bool> _privateWaitAnimationVisibleProperty = new Property<bool>();

    readonly Property<string> _privateUserIDProperty = new Property<string>();

    readonly Property<Vector3> _privateHeroPositionProperty = new Property<Vector3>();

    readonly Property<Vector3> _privateArcherPositionProperty = new Property<Vector3>();

    readonly Property<Vector3> _privateBackPositionProperty = new Property<Vector3>();

    public Property<bool> IsFastProperty { get { return _privateIsFastProperty; } }

    public bool IsFast
    {
        get
        {
            return IsFastProperty.GetValue();
        }
        set
        {
            // Turning fast mode off destroys whatever texture FastTexture holds and then clears
            // it. Any other code still holding that texture loses it.
            if (!value)
            {
                Destroy(FastTexture);
                FastTexture = null;
            }

            IsFastProperty.SetValue(value);
            // Camera depth follows the flag: 2 while fast, 0 otherwise.
            Ngui.Camera.depth = value ? 2 : 0;
        }
    }

    public Property<Texture2D> FastTextureProperty { get { return _privateFastTextureProperty; } }

    public Texture2D FastTexture
    {
        get
        {
            return FastTextureProperty.GetValue();
        }
        set
        {
            FastTextureProperty.SetValue(value);
        }
    }

    public Property<float> ProgressProperty { get { return _privateProgressProperty; } }

    public float Progress
    {
        get
        {
            return ProgressProperty.GetValue();
        }
        set
        {
            ProgressProperty.SetValue(value);
        }
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }
        set
        {
            TextProperty.SetValue(value);
        }
    }

    public Property<string> DebugTextProperty { get { return _privateDebugTextProperty; } }

    public string DebugText
    {
        get
        {
            return DebugTextProperty.GetValue();
        }
        set
        {
        }
    }

    public Property<UnityEngine.Color> ColorProperty { get { return _privateColorProperty; } }

    public UnityEngine.Color Color
    {
        get
        {
            return ColorProperty.GetValue();
        }
        set
        {
            ColorProperty.SetValue(value);
        }
    }

    public Property<bool> ProgressVisibleProperty { get { return _privateProgressVisibleProperty; } }

    public bool ProgressVisible
    {
        get
        {
            return ProgressVisibleProperty.GetValue();
        }
        set
        {
            ProgressVisibleProperty.SetValue(value);
        }
    }

    public Property<bool> WaitAnimationVisibleProperty { get { return _privateWaitAnimationVisibleProperty; } }

    public bool WaitAnimationVisible
    {
        get
        {
            return WaitAnimationVisibleProperty.GetValue();
        }
        set
        {
            WaitAnimationVisibleProperty.SetValue(value);
        }
    }

    public Property<string> UserIDProperty { get { return _privateUserIDProperty; } }

    public string UserID
    {
        get
        {
            return UserIDProperty.GetValue();
        }
        set
        {

        }
    }

    public Property<Vector3> HeroPositionProperty { get { return _privateHeroPositionProperty; } }

    public Vector3 HeroPosition
    {
        get
        {
            return HeroPositionProperty.GetValue();
        }
        set
        {
            HeroPositionProperty.SetValue(value);
        }
    }

    public Property<Vector3> ArcherPositionProperty { get { return _privateArcherPositionProperty; } }

    public Vector3 ArcherPosition
    {
        get
        {
            return ArcherPositionProperty.GetValue();
        }
        set
        {
            ArcherPositionProperty.SetValue(value);
        }
    }

    public Property<Vector3> BackPositionProperty { get { return _privateBackPositionProperty; } }

    public Vector3 BackPosition
    {
        get
        {
            return BackPositionProperty.GetValue();
        }
        set
        {
            BackPositionProperty.SetValue(value);
        }
    }

    protected override void Showed()
    {
        base.Showed();
        ProgressVisible = true;
        // Must stay paired with the removal in Hided. Showing twice without hiding in between
        // would subscribe the handler twice.
        PanelManager.Instance.FrameUpdate += FrameUpdateHandler;
    }

    protected override void Hided()
    {
        base.Hided();
        PanelManager.Instance.FrameUpdate -= FrameUpdateHandler;
    }

    public void SetProgress(string text, float percent = 0f)
    {
        ProgressVisible = true;
        Progress = percent;
        // The percent is appended as a whole percentage only when above zero. For example,
        // ("Loading ", 0.45) shows "Loading " followed by 45 with the culture's percent sign,
        // while ("Loading ", 0) shows just "Loading ".
        Text = percent > 0f ? (text + percent.ToString("p0")) : text;
    }

    public void IncrementStep(float progress)
    {
        ProgressVisible = true;
        Progress = progress;
        // Unlike SetProgress, the text is always the fixed prefix plus the percentage, even at
        // zero.
        Text = "Loading... " + progress.ToString("p0");
    }

    private void FrameUpdateHandler()
    {
        // Tilt is clamped to [-0.2, 0.2] on each axis, so strong tilts all produce the same
        // maximum offset.
        float x = Input.acceleration.x;
        float y = Input.acceleration.y;
        if (x > 0.2)
        {
            x = 0.2f;
        }

        if (x < -0.2)
        {
            x = -0.2f;
        }

        if (y > 0.2)
        {
            y = 0.2f;
        }

        if (y < -0.2)
        {
            y = -0.2f;
        }

        // Each layer has its own scale, so layers at full tilt sit at different offsets. At x =
        // 0.2 the targets are 53 for back, 41.4 for archer and 24 for hero.
        _finalBackPosition = new Vector3(x*265, y*250, 0);
        _finalArcherPosition = new Vector3(x*207, y*200, 0); ;
        _finalHeroPosition = new Vector3(x*120, y*120, 0); ;

        // Easing example: with the back layer at x = 0 and a target of 53, the first frame moves
        // it to 5.3 and the next to 10.07. The gap shrinks by 10% per frame and never quite
        // reaches zero.
        float deltaBackX = (_finalBackPosition.x - BackPosition.x) / Speed;
        float deltaBackY = (_finalBackPosition.y - BackPosition.y) / Speed;

        float deltaHeroX = (_finalHeroPosition.x - HeroPosition.x) / Speed;
        float deltaHeroY = (_finalHeroPosition.y - HeroPosition.y) / Speed;

        float deltaArcherX = (_finalArcherPosition.x - ArcherPosition.x) / Speed;
        float deltaArcherY = (_finalArcherPosition.y - ArcherPosition.y) / Speed;

        BackPosition = new Vector3(BackPosition.x + deltaBackX, BackPosition.y + deltaBackY, 0);
        ArcherPosition = new Vector3(ArcherPosition.x + deltaArcherX, ArcherPosition.y + deltaArcherY, 0);
        HeroPosition = new Vector3(HeroPosition.x + deltaHeroX, HeroPosition.y + deltaHeroY, 0);
    }
}
