/*
 * Extends an NGUI label with two extra ways of drawing its shadow or outline effect, chosen by
 * extraStyle; with None the base label builds its geometry unchanged. The property setters compare
 * or clamp the new value and call MarkAsChanged so that the label rebuilds. OnFill prints the text
 * once. It then repeatedly turns the newest block of glyph vertices into an effect layer and
 * appends a fresh copy of the text after it, which leaves the text last in the vertex lists.
 * Overdraw stacks many small diagonal copies out to the effect distance, while Scale enlarges each
 * glyph quad through ApplyScaleShadow.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/NGUI Label Extra")]
[ExecuteInEditMode]
public class UILabelExtra : UILabel {

    public enum ExtraStyle
    {
        None = 0,
        Overdraw = 1,
        Scale
    }

    /// <summary>
    /// These fields are serialized but hidden from the default inspector; change them through the
    /// properties below so the label is marked as changed.
    /// </summary>
    [HideInInspector][SerializeField]private ExtraStyle    mExtraStyle = ExtraStyle.None ;
    [SerializeField][HideInInspector] private float mExtraScale = 1f ;
    [HideInInspector][SerializeField] private Vector2      mExtraShadow = Vector2.one;
    [HideInInspector][SerializeField] private Color        mExtraColor = Color.black;

    public ExtraStyle extraStyle
    {
        get { return mExtraStyle; }
        set
        {
            if( mExtraStyle != value )
            {
                mExtraStyle = value;
                MarkAsChanged();
            }
        }
    }

    public float extraScale
    {
        get { return mExtraScale ; }
        set {
            // Floors the scale at 0.2, which also keeps the Overdraw loops stepping forward and
            // bounded.
            value = Mathf.Max (0.2f, value) ;
            if( mExtraScale != value )
            {
                mExtraScale = value;
                MarkAsChanged();
            }
        }
    }

    public Vector2 extraShadow
    {
        get{ return mExtraShadow ; }
        set
        {
            if( mExtraShadow != value )
            {
                mExtraShadow = value ;
                MarkAsChanged() ;
            }
        }
    }

    public Color extraColor
    {
        get{ return mExtraColor ; }
        set
        {
            if( mExtraColor != value )
            {
                mExtraColor = value ;
                MarkAsChanged() ;
            }
        }
    }


    public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
        if ( mExtraStyle != ExtraStyle.None )
        {
            
            UIFont f = bitmapFont;
            Font ttf = trueTypeFont;
            if (f == null && ttf == null) return;
        
            // Marks where this label's vertices begin in the shared lists; every effect pass works
            // on ranges measured from here.
            int offset = verts.size;
        
            Color c = color;
            c.a = finalAlpha;
        
            if (f != null && f.premultipliedAlphaShader) c = NGUITools.ApplyPMA(c);
        
            // In linear color space the tint is converted from gamma with a 2.2 power.
            if (QualitySettings.activeColorSpace == ColorSpace.Linear)
            {
                c.r = Mathf.Pow(c.r, 2.2f);
                c.g = Mathf.Pow(c.g, 2.2f);
                c.b = Mathf.Pow(c.b, 2.2f);
            }
        
            string txt = processedText;
            int start = verts.size;
            
            UpdateNGUIText();
            NGUIText.tint = c;
            NGUIText.Print(txt, verts, uvs, cols);
            
            NGUIText.bitmapFont = null;
            NGUIText.dynamicFont = null;
            
            ApplyOffset (verts, start);

            // Packed-font labels keep only the plain text: no effect layers are added and
            // onPostFill is not called.
            if (f != null && f.packedFontShader) return;

            Vector2 shadow = effectDistance;
            
            if (mExtraStyle == ExtraStyle.Overdraw)
            {
                if (effectStyle != Effect.None)
                {
                    // end starts at offset so that, without a Shadow pass, the first copy in the
                    // loop takes the printed text itself.
                    int end = offset ;
                    
                    float extWidth = shadow.x ;
                    float extHeight = shadow.y ;
                    
                    if( effectStyle == Effect.Shadow )
                    {
                        end = verts.size;
                        // The Shadow effect first gets one layer in the extra color, offset by
                        // extraShadow with y negated, at scale 1.
                        ApplyScaleShadow(verts, uvs, cols, mExtraColor , offset, end, mExtraShadow.x , -mExtraShadow.y , 1f );
                    }
                    
                    // Steps w and h by extraScale up to the effect distance and adds four diagonal
                    // copies for each pair. Example: extraScale 0.5 and distance (1, 1) give w and
                    // h of 0.5 and 1, so 4 pairs and 16 copies.
                    for( float w = mExtraScale ; w <= extWidth ; w +=  mExtraScale )
                    {
                        for( float h = mExtraScale ; h <= extHeight ; h += mExtraScale )
                        {
                            // Each call shifts the previous block, which becomes an effect layer,
                            // and appends a fresh copy of the text after it; the next call then
                            // works on that copy.
                            offset = end;
                            end = verts.size;
                            ApplyShadow(verts, uvs, cols, offset, end, w, -h);
                            
                            offset = end;
                            end = verts.size;
                            ApplyShadow(verts, uvs, cols, offset, end, -w, h);
                            
                            offset = end;
                            end = verts.size;
                            ApplyShadow(verts, uvs, cols, offset, end, w, h);
                            
                            offset = end;
                            end = verts.size;
                            ApplyShadow(verts, uvs, cols, offset, end, -w, -h);
                        }
                    }
                }
            }
            else
            {
                // The Scale style always adds one enlarged layer at (x, -y) in the effect color,
                // even when effectStyle is None; Outline adds the other three diagonals.
                int end = verts.size;
                Vector2 s = shadow ;
                Color ec = effectColor ;
                ApplyScaleShadow(verts, uvs, cols, ec, offset, end, s.x, -s.y , mExtraScale );
                if (effectStyle == Effect.Outline)
                {
                    offset = end;
                    end = verts.size;
                    ApplyScaleShadow(verts, uvs, cols, ec, offset, end,-s.x, s.y , mExtraScale );
                    
                    offset = end;
                    end = verts.size;
                    ApplyScaleShadow(verts, uvs, cols, ec, offset, end, s.x, s.y  , mExtraScale );
                    
                    offset = end;
                    end = verts.size;
                    ApplyScaleShadow(verts, uvs, cols, ec, offset, end,-s.x, -s.y , mExtraScale );
                }
            }
            
            if (onPostFill != null) onPostFill(this, offset, verts, uvs, cols);

        }else base.OnFill (verts, uvs, cols);
    }

    /// <summary>
    /// Copies each vertex in [start, end) to the end of the lists. It then moves the original by
    /// (x, y), widens its quad by scale on each side and recolors it, so the appended copies draw
    /// the text above it.
    /// </summary>
    public  void ApplyScaleShadow (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols, Color effectColor, int start, int end, float x, float y, float scale)
    {
        Color c = effectColor ;
        c.a *= finalAlpha;
        Color32 col = (bitmapFont != null && bitmapFont.premultipliedAlphaShader) ? NGUITools.ApplyPMA(c) : c;
        
        // Corner offsets for quads whose four vertices run bottom-left, top-left, top-right,
        // bottom-right. With scale 1, a quad from (0, 0) to (10, 12) grows to (-1, -1) to (11, 13)
        // before the shift.
        Vector3[] scaleOffset = new Vector3[]{new Vector3(-scale,-scale ,0f)
            , new Vector3(-scale, scale , 0f)
            , new Vector3(scale, scale , 0f)
            , new Vector3( scale,-scale , 0f) };
        
        for (int i = start; i < end; ++i)
        {
            verts.Add(verts.buffer[i]);
            uvs.Add(uvs.buffer[i]);
            cols.Add(cols.buffer[i]);
            
            Vector3 v = verts.buffer[i];
            v.x += x;
            v.y += y;
            // (i - start) % 4 picks the corner, so start must fall on the first vertex of a quad.
            v += scaleOffset[(i-start)%4];
            verts.buffer[i] = v;
            
            Color32 uc = cols.buffer[i];
            
            // Opaque vertices take the full effect color; others scale its alpha by their own.
            // Example: a vertex alpha of 128 with an effect alpha of 1 gives 128 / 255 ≈ 0.5.
            if (uc.a == 255) {
                cols.buffer[i] = col;
            }else
            {
                Color fc = c;
                fc.a = uc.a / 255f * c.a;
                cols.buffer[i] =  (bitmapFont != null && bitmapFont.premultipliedAlphaShader) ? NGUITools.ApplyPMA(fc) : fc;
            }
        }
    }
}
