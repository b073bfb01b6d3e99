/*
 * Static helpers for recoloring materials and putting them on renderers. ApplyColor chooses which
 * color properties to set from the material's shader name, falling back to the main color. By
 * default it works on a copy, so the material passed in is left unchanged.
 */
using UnityEngine;

public class MaterialPainter
{
	#region METHODS

	static public Material ApplyColor (Material m, Color c, bool instantiateNew = true)
	{
		if (instantiateNew) {
			m = Object.Instantiate<Material> (m);
		}

		switch (m.shader.name) {
		case "OG/MaskedStandart(Specular setup)":
			m.SetColor ("_MaskColor", c);
			break;
		case "Custom/CustomStandard (Specular setup)":
			m.SetColor ("_MaskColor", c);
			break;
		case "ColorMask/Standard":
			m.SetColor ("_RedColor", c);
			m.SetColor ("_BlueColor", c);
			m.SetColor ("_GreenColor", c);
			m.SetColor ("_AlphaColor", c);
			break;
		case "ColorMask/Standard (Specular setup)":
			m.SetColor ("_RedColor", c);
			m.SetColor ("_BlueColor", c);
			m.SetColor ("_GreenColor", c);
			m.SetColor ("_AlphaColor", c);
			break;
		default:
			m.color = c;
			break;
		}

		return m;
	}

	static public void ApplyMaterial (Material mat, int index, Renderer renderer, bool shared = false)
	{
		if (shared) {
			Material[] sharedMaterials = renderer.sharedMaterials;
			sharedMaterials [index] = mat;
			renderer.sharedMaterials = sharedMaterials;
		} else {
			// The non-shared path copies the properties of mat into the renderer's own material at
			// that index rather than replacing the slot.
			renderer.materials [index].CopyPropertiesFromMaterial (mat);
		}
	}
	#endregion
}
