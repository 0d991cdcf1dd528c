/*
 * Draws gradient strips over the top and bottom safe-area edges in GL immediate mode after the UI
 * camera renders, and darkens the top strip as dialogs stack. Awake loads the two textures and
 * gives each strip its own material copy so that tinting leaves the shared asset alone; OnDestroy
 * frees those copies.
 */
using UnityEngine;

public class ScreenSafeAreaUI_GL : ScreenSafeAreaUI {
	protected Texture2D _textureTopOffset;
	protected Texture2D _textureBottomOffset;

	protected Material _materialTopOffset;
	protected Material _materialBottomOffset;

	void Awake() {
		// Load both gradient masks to render them on the edge of NGUI
		_textureTopOffset = Resources.Load<Texture2D>("iPhoneX/iphone_x_top");
		_textureBottomOffset = Resources.Load<Texture2D>("iPhoneX/iphone_x_bottom");

		// Load shader
		var sharedMaterial = Resources.Load<Material>("iPhoneX/iphone_x_offset");
		// Separate instances, so SetColor on the top strip never reaches the bottom strip or the
		// shared material.
		_materialTopOffset = Instantiate(sharedMaterial);
		_materialBottomOffset = Instantiate(sharedMaterial);
	}

	void OnDestroy() {
		if (_materialTopOffset) {
			Destroy(_materialTopOffset);
		}
		if (_materialBottomOffset) {
			Destroy(_materialBottomOffset);
		}
	}

	public override void CameraPostRender(Camera camera) {
		base.CameraPostRender(camera);

		if (!_textureTopOffset || !_textureBottomOffset || !_materialTopOffset || !_materialBottomOffset) {
			return;
		}

		var topOffset = Screen.topOffset;
		var bottomOffset = Screen.bottomOffset;
		// Nothing is drawn when both offsets are under one pixel.
		if (topOffset < 1 && bottomOffset < 1) {
			return;
		}

		var rect = camera.pixelRect;

		var fullWidth = Screen.nativeWidth;
		var fullHeight = Screen.nativeHeight;
		// Example: a 1536-pixel-wide screen gives scale 2, so a texture 40 texels tall is drawn 80
		// pixels tall.
		var scale = fullWidth / 768f; // 768 is default width of our NGUI camera
		var pxTopOffset = _textureTopOffset.height * scale;
		var pxBottomOffset = _textureBottomOffset.height * scale;

		// Private GL manipulations
		GL.PushMatrix();
		GL.Viewport(new Rect(0, 0, fullWidth, fullHeight));
		// Bottom and top are swapped so y=0 is the top edge: the top strip ends at topOffset and
		// the bottom strip starts at fullHeight-bottomOffset.
		GL.LoadPixelMatrix(0, fullWidth, fullHeight, 0);

		if (topOffset > 0) {
			Graphics.DrawTexture(new Rect(0, topOffset - pxTopOffset, fullWidth, pxTopOffset), _textureTopOffset, _materialTopOffset);
		}

		if (bottomOffset > 0) {
			Graphics.DrawTexture(new Rect(0, fullHeight - bottomOffset, fullWidth, pxBottomOffset), _textureBottomOffset, _materialBottomOffset);
		}

		GL.PopMatrix();

		// Restore camera viewport
		GL.Viewport(rect);
	}

	public override void RefreshShading(int sequentialDialogsCount) {
		base.RefreshShading(sequentialDialogsCount);

		if (!_materialTopOffset || !_materialBottomOffset) {
			return;
		}

		// Each dialog blends 75% black over the colour: one gives rgb 0.25 and alpha 0.8125, two
		// give rgb 0.0625. Only the top material is tinted.
		var shadingColor = Color.white;
		for (var i = 0; i < sequentialDialogsCount; i++) {
			ShadeColor(ref shadingColor, _dialogShadingColor);
		}
		_materialTopOffset.SetColor("_TintColor", shadingColor);
	}
}
