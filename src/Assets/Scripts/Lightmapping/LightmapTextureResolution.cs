/*
 * Holds one named set of lightmap atlas size, texel density and padding values for a bake; each
 * field's tooltip names the lightmap editor setting it is copied into.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Lightmapping
{
	[Serializable]
	public class LightmapTextureResolution
	{
		/// <summary>
		/// Label for this resolution set; nothing in this class reads it.
		/// </summary>
		public string Name;
		[Tooltip("Applied to LightmapEditorSettings.maxAtlasWidth before baking. Overrides scene settings.")]
		public int MaxAtlasWidth = 4096;
		[Tooltip("Applied to LightmapEditorSettings.maxAtlasHeight before baking. Overrides scene settings.")]
		public int MaxAtlasHeight = 4096;
		[Tooltip("Applied to LightmapEditorSettings.bakeResolution before baking. Overrides scene settings.")]
		public int BakedTexelsPerWorldUnit = 50;
		[Tooltip("Applied to LightmapEditorSettings.resolution before baking. Typically an order of magnitude less than Baked GI resolution. Overrides scene settings.")]
		public int IndirectTexelsPerWorldUnit = 5;
		[Tooltip("Applied to LightmapEditorSettings.padding before baking. Value in texels. Overrides scene settings.")]
		public int Padding = 2;
	}
}
