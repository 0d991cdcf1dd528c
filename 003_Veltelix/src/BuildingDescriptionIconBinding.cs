/*
 * Sets the icon's shader to "Unlit/BW" when the bound flag is true, otherwise to
 * "Unlit/Transparent Colored".
 */
using UnityEngine;

internal class BuildingDescriptionIconBinding : NguiBooleanBinding {
	public UITexture Icon;

	protected override void ApplyNewValue(bool value) {
		if (Icon == null) {
			return;
		}
		Shader shader = value ? Shader.Find("Unlit/BW") : Shader.Find("Unlit/Transparent Colored");
		Icon.shader = shader;
	}
}
