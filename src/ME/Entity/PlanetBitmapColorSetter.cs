/*
 * Tints this object's renderer to match a bitmap's foreground color. It subscribes to the static
 * PlanetBitmap.ForegroundChanged from Start until OnDestroy, and on each change maps the sender's
 * foreground id to one of ten inspector colors written to the material's _TintColor.
 */
using UnityEngine;

namespace ME.Entity {

public class PlanetBitmapColorSetter : MonoBehaviour {
	private PlanetBitmap _bitmap;
	
	public	Color color0;
	public	Color color1;
	public	Color color2;
	public	Color color3;
	public	Color color4;
	public	Color color5;
	public	Color color6;
	public	Color color7;
	public	Color color8;
	public	Color color9;

	/// <summary>
	/// Ids 1 to 9 pick their own color; 0 and any other value fall back to color0.
	/// </summary>
	private Color _ToColor(int color_id) {
		switch (color_id) {
		case	1: return color1;
		case	2: return color2;
		case	3: return color3;
		case	4: return color4;
		case	5: return color5;
		case	6: return color6;
		case	7: return color7;
		case	8: return color8;
		case	9: return color9;
		default:   return color0;
		}
	}
    private void Start() {
        PlanetBitmap.ForegroundChanged += this.Bitmap_ForegroundChanged;
    }
    private void OnDestroy() {
        PlanetBitmap.ForegroundChanged -= this.Bitmap_ForegroundChanged;
    }
    /// <summary>
    /// The event is static, so this reacts to a foreground change on any PlanetBitmap.
    /// </summary>
    private void Bitmap_ForegroundChanged(object sender, System.EventArgs e) {
        var bitmap  = sender as PlanetBitmap;
        if (bitmap != null) {
            var renderer    = GetComponent<Renderer>();
            if (renderer != null) {
                renderer.material.SetColor("_TintColor", _ToColor(bitmap.foreground));
            }
        }
    }
}

}
