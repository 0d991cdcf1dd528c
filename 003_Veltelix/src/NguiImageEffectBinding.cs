/*
 * Shows a prefab effect over a NguiImageBinding's image while that image is visible. The bound
 * text property supplies a Resources path, and the prefab at that path is instantiated under this
 * object. Start finds the target image, falling back to one on the same object, subscribes to its
 * visibility event and applies the current state. Bind and Unbind attach and detach the property
 * subscription. A property change destroys the effect and rebuilds it if the image is visible,
 * while a visibility change creates the effect lazily and toggles it active. All these paths share
 * the single _effect instance.
 */
using EZData;
using UnityEngine;

[AddComponentMenu("NGUI/NData/Image Effect Binding")]
[System.Serializable]
public class NguiImageEffectBinding : NguiBinding
{
    public NguiImageBinding TargetImage;

    private GameObject _effect;
    private Property _property;

    public override void Start()
    {
        base.Start();

        if (!TargetImage)
        {
            TargetImage = GetComponent<NguiImageBinding>();
        }

        if (!TargetImage)
        {
            return;
        }

        TargetImage.OnImageVisibleChanged += TargetImageVisibleHandler;

        // The event fires only on later changes, so the current state is applied here once.
        TargetImageVisibleHandler(TargetImage.IsImageVisible);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (TargetImage)
        {
            TargetImage.OnImageVisibleChanged -= TargetImageVisibleHandler;
        }
    }

    protected override void Bind()
    {
        base.Bind();

        _property = FillTextProperty(Path);
        if (_property != null)
        {
            _property.OnChange += PropertyChangedHandler;
        }
    }

    protected override void Unbind()
    {
        base.Unbind();

        if (_property != null)
        {
            _property.OnChange -= PropertyChangedHandler;
        }
    }

    private void PropertyChangedHandler()
    {
        // The old effect is destroyed first because CreateEffect returns early while an effect
        // exists and would otherwise never load the new path.
        CleanEffect();
        if (TargetImage && TargetImage.IsImageVisible)
        {
            CreateEffect();
        }
    }

    private void TargetImageVisibleHandler(bool isImageVisible)
    {
        if (!_effect && isImageVisible)
        {
            CreateEffect();
        }

        // Hiding deactivates the effect but keeps it, so the instance is reused when the image
        // shows again.
        if (_effect)
        {
            _effect.SetActive(isImageVisible);
        }
    }

    private void CreateEffect()
    {
        if (_effect)
        {
            return;
        }

        string path = GetTextValue(_property);
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        GameObject prefab = Resources.Load<GameObject>(path);
        if (!prefab)
        {
            return;
        }

        _effect = Instantiate(prefab, transform, false);
        if (!_effect)
        {
            return;
        }

        // The offset comes from the nearest UIWidget on this object or above it.
        _effect.transform.localPosition = GetEffectOffsetForWidget(GetComponentInParent<UIWidget>());

        var size = _effect.GetComponent<NguiImageEffectSize>();
        if (size && TargetImage)
        {
            // Stretches the effect to the image size. For example, a 200x100 image with
            // EffectWidth and EffectHeight of 50 gives a scale of (4, 2, 1).
            float scaleX = (float)TargetImage.ImageWidth / size.EffectWidth;
            float scaleY = (float)TargetImage.ImageHeight / size.EffectHeight;

            _effect.transform.localScale = new Vector3(scaleX, scaleY, 1);
        }
    }

    private Vector2 GetEffectOffsetForWidget(UIWidget widget)
    {
        Vector2 offset = Vector2.zero;

        if (!widget)
        {
            return offset;
        }

        // Moves the effect half the widget size toward its centre, using integer division. For
        // example, a left-anchored widget 101 wide gives x = +50, and a top-anchored widget 80
        // high gives y = -40.
        if (Helper.IsLeftAnchor(widget))
        {
            offset.x += widget.width / 2;
        }
        else if (Helper.IsRightAnchor(widget))
        {
            offset.x -= widget.width / 2;
        }

        if (Helper.IsTopAnchor(widget))
        {
            offset.y -= widget.height / 2;
        }
        else if (Helper.IsBottomAnchor(widget))
        {
            offset.y += widget.height / 2;
        }

        return offset;
    }

    private void CleanEffect()
    {
        if (_effect)
        {
            // Unity's Destroy takes effect later in the frame, so the field is cleared at once to
            // let CreateEffect build a new effect right away.
            Destroy(_effect);
            _effect = null;
        }
    }
}
