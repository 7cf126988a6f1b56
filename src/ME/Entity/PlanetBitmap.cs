/*
 * Drives a square grid of PlanetPixel tiles, PixelCount per side, that shows a bit pattern stored
 * as one ushort per row, with bit x as column x. Two shared materials pick a foreground and a
 * background color cell from one texture. Callers queue a target pattern in _pMatrix with Flip or
 * FlipEmpty, or change the foreground color; _StartFlip marks the bitmap dirty and runs _Step
 * through the _TaskRunner coroutine, which brings the target into the shown _fMatrix, repaints the
 * tiles step by step, then raises Completed. A foreground change made while busy waits for a wipe
 * to the background first, and static events announce creation and every foreground change.
 */
using UnityEngine;
using System.Collections;
using ME.Utils;

namespace ME.Entity {
	
public class PlanetBitmap : MonoBehaviour
{
    /// <summary>
    /// Side length of the grid; the instance matrices below are sized from it when an instance is
    /// constructed, so it has to be set before instances exist.
    /// </summary>
    private static int _pixelCount = 13;
    public static int PixelCount {
        set {
			PlanetBitmap._pixelCount = value;
        }
        get {
			return PlanetBitmap._pixelCount;
        }
    }
	
    /// <summary>
    /// Total time for one diagonal sweep; _Step divides it over 2*PixelCount-1 steps, e.g. 2.0 / 25
    /// = 0.08 s per step for a 13-wide grid.
    /// </summary>
    public float   time  = 2.0f;
	/// <summary>
	/// Only used as the box height drawn by OnDrawGizmos.
	/// </summary>
	public float   height;
	/// <summary>
	/// Read once in Awake to choose the shader variant.
	/// </summary>
	public bool    noFog;
	
	/// <summary>
	/// Set by each Awake and cleared by OnDestroy, so it refers to the most recently awakened
	/// instance.
	/// </summary>
	static private PlanetBitmap _singleton;
	static public PlanetBitmap singleton {
		get {
			return PlanetBitmap._singleton;
		}
	}
	
	public bool          autoGet;
    /// <summary>
    /// Size in texels of one color cell in the texture; a color index times this selects the cell.
    /// </summary>
    [SerializeField] private float _packSize = 38;
    [SerializeField] private float _speed    = 10;
    [SerializeField] private Texture _texture;
	public        bool    skipRandom;
    /// <summary>
    /// Scroll feeds the new pattern in row by row from the bottom; Rotate reveals it along
    /// diagonals.
    /// </summary>
    [System.NonSerialized] public EBitmapStyle style;
	
	// Fields
	private System.Collections.IEnumerator _StepTask;
	
    public AudioClip flipSound {
		get {
            return _flipSound;
        }
        set {
            _flipSound = value;
        }
    }
	
    public Texture texture {
        get {
            return _texture;
        }
        set {
            if (_texture != value) {
                _texture = value;
                _OnTextureChanged();
            }
        }
    }
    public float packSize {
        get {
            return _packSize;
        }
        set {
            if (_packSize != value) {
                _packSize = value;
                _OnTextureChanged();
            }
        }
    }
    public float speed {
        get {
            return _speed;
        }
        set {
            if (_speed != value) {
                _speed = value;
                _OnSpeedChanged();
            }
        }
    }	
	
	[SerializeField] private AudioClip  _flipSound;
	private Material   _fore;
    private Material   _back;
	private bool       _dirty;
	/// <summary>
	/// Set when a foreground change must wait for the wipe in _Step; while set, _OnTextureChanged
	/// leaves the foreground offset alone.
	/// </summary>
	private bool       _forePending;
    private PlanetPixel[,] _pixels;
    /// <summary>
    /// _fMatrix holds the rows currently shown and _pMatrix the target rows for the next animation;
    /// both are indexed by row y, with bit x for column x.
    /// </summary>
    private ushort[]       _fMatrix = new ushort[PixelCount];
    private ushort[]	   _pMatrix = new ushort[PixelCount];
	private int _backColor;
	private int _foreColor;
    private Mesh _sharedMesh;
    public	bool dirty { get {
        return _dirty;
    }}
	public	bool flipping { get{
		return _StepTask != null;
	}}
	public	int background { get {
		return _backColor;
	} set {
		if (_backColor != value) {
			_backColor = value;
            _OnTextureChanged();
		}
	}}

	public	int foreground { get {
		return _foreColor;
	} set {
		if (_foreColor != value) {
			_foreColor = value;
			_ChangeForeground();
		}
	}}
    /// <summary>
    /// Returns null for out-of-range coordinates or before Initialize has built the grid.
    /// </summary>
    public	PlanetPixel GetPixel(int x, int y) {
        if (0 <= x && 0 <= y && x < PixelCount && y < PixelCount
        && _pixels != null) return _pixels[x, y];
        return null;
    }
    /// <summary>
    /// Pixels created later take _speed in Initialize, so only existing ones need updating here.
    /// </summary>
    private void _OnSpeedChanged() {
        if (_pixels != null) {
            for (int row = 0; row < PixelCount; ++row) {
                for (int col = 0; col < PixelCount; ++col) {
                    var pixel = _pixels[row, col];
                    if (pixel != null) {
                        pixel.speed = _speed;
                    }
                }
            }
        }
    }
	
	// MonoBehaviour members
	
	private void Awake() {
        var shader = Shader.Find(this.noFog ? "ME/Scene/Bitmap (P)" : "ME/Scene/Bitmap");
		// The materials must exist before _OnTextureChanged can apply the texture, and
		// BitmapCreated fires only after this setup.
		_singleton  = this;
        _foreColor  = 1;
        _backColor  = 0;
		_fore       = new Material(shader);
		_back       = new Material(shader);
        _OnTextureChanged();
        if (BitmapCreated != null) BitmapCreated(this, System.EventArgs.Empty);
	}
	
	private void Start() {
        // autoGet shows the main player's bitmap in foreground color 8 and takes focus off the
        // parent soldier.
        if (autoGet) {
            ushort[] mBitmap;
            uint     mId;
            int      mPower;
            PlayerManager.mainPlayer.GetBitmap(out mBitmap, out mId, out mPower);
            this.foreground = 8;
            this.Flip(mBitmap);
            var mSoldier    = GetComponentInParent<PlanetSoldier>();
            if (mSoldier != null) {
                mSoldier.Focus(false);
            }
        } else {
            // Otherwise a parent PlanetSoldierBitmap takes control of this view; without one, and
            // unless skipRandom is set, the bitmap cycles through the demo patterns in Scroll
            // style with a random foreground from 0 to 8.
            var bitmap = GetComponentInParent<PlanetSoldierBitmap>();
            if (bitmap != null) {
                bitmap.SetView(this);
            } 
			else {
                if (!this.skipRandom) {
		            this.style = EBitmapStyle.Scroll;
                    this.foreground = UnityEngine.Random.Range(0, 9);
                    // Removing before adding keeps a single subscription; calling the handler
                    // directly starts the first pattern, and each Completed then starts the next.
                    Completed -= tempcode_Completed;
                    Completed += tempcode_Completed;
                    tempcode_Completed(this, System.EventArgs.Empty);
                }
            }
        }
        var camera = GetComponentInChildren<Camera>();
        if (camera != null) {
            // Fits the camera to the grid, rounding odd sizes up: 13 gives (13 + 1) * 0.05 = 0.7.
            camera.orthographicSize = (_pixelCount + _pixelCount % 2) * 0.05f;
        }
	}
    /// <summary>
    /// Ends the cycling by unsubscribing, switching to Rotate and setting foreground 8 without a
    /// wipe; an animation already running still finishes.
    /// </summary>
    public void StopRandom() {
        if (!this.skipRandom) {
            this.style  = EBitmapStyle.Rotate;
            this.SetForegroundImmediate(8);
            Completed   -= tempcode_Completed;
        }
    }
    /// <summary>
    /// Static, so several cycling bitmaps advance one common index through the patterns.
    /// </summary>
    static private int _tempQueueIndex = 0;
    static private ushort[] [] _tempQueueData = new ushort[][] {
        new ushort[] { 0, 0, 1022, 1022, 96, 96, 96, 96, 1022, 1022, 0, 0, 0 },
        new ushort[] { 0, 0, 1020, 1020, 876, 876, 876, 780, 780, 780, 0, 0, 0 },
        new ushort[] { 0, 0, 1020, 1020, 768, 768, 768, 768, 768, 768, 0, 0, 0 },
        new ushort[] { 0, 0, 1020, 1020, 768, 768, 768, 768, 768, 768, 0, 0, 0 },
        new ushort[] { 0, 0, 1020, 772, 772, 772, 772, 772, 1020, 1020, 0, 0, 0 },
        new ushort[] { 0, 120, 764, 120, 0, 120, 764, 120, 0, 0, 0, 0, 0 }
    };
    private void tempcode_Completed(object sender, System.EventArgs e)
    {
        // Wraps back to the first pattern after the last.
        if (_tempQueueIndex >= _tempQueueData.Length) _tempQueueIndex = 0;
        Flip(_tempQueueData[_tempQueueIndex++]);
    }
    /// <summary>
    /// Null or any length other than PixelCount gives an all-clear pattern; tiles are drawn from
    /// _fMatrix only when Initialize builds them, so on an already built grid this only changes the
    /// stored state.
    /// </summary>
    public void Initialize(ushort[] bitmap) {
        if (bitmap == null || bitmap.Length != PlanetBitmap.PixelCount) {
            System.Array.Clear(_fMatrix, 0, PlanetBitmap.PixelCount);
        } else System.Array.Copy(bitmap, _fMatrix, PlanetBitmap.PixelCount);
        this.Initialize();
    }
	public	void Initialize() {
		if (_pixels != null) return;
		var self    = transform;
        // Offset that centers the grid on the transform: for 13, wp = 13 - 7 = 6, so tiles sit at
        // local -6 through 6 on x and z.
        float   wp  = PixelCount - (PixelCount + 1) * 0.5f;
        _pixels = new PlanetPixel[PixelCount, PixelCount];
        float hsize = 0.5f;
        // One quad in the XZ plane is shared by all tiles and destroyed in OnDestroy.
        _sharedMesh = new Mesh();
        _sharedMesh.name      = "quad";
        _sharedMesh.vertices  = new Vector3[] {
            new Vector3(-hsize, 0, -hsize),
            new Vector3(-hsize, 0,  hsize),
            new Vector3( hsize, 0,  hsize),
            new Vector3( hsize, 0, -hsize)
        };
        _sharedMesh.uv        = new Vector2[] {
            new Vector2(0, 0), new Vector2(0, 1),
            new Vector2(1, 1), new Vector2(1, 0)
        };
        _sharedMesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        for (int row = 0; row < PixelCount; row++) {
            for (int col = 0; col < PixelCount; col++) {
                var node = GameObjectEx.Create("pixel");
                var trans = node.transform;
                var pixel = node.AddComponent<PlanetPixel>();
                node.layer = this.gameObject.layer;
                // Tiles are hidden from the hierarchy and not saved with the scene.
                node.hideFlags = HideFlags.HideAndDontSave;
                trans.parent = self;
                trans.localPosition = new Vector3( row - wp, 0, col - wp);
                trans.localRotation = Quaternion.identity;
                trans.localScale    = Vector3.one;
                pixel.bitmap        = this;
                pixel.x             = row;
                pixel.y             = col;
                pixel.speed         = _speed;
                pixel.CreateNode(_sharedMesh);
                // Each tile starts on the background, then takes the foreground if its bit is set
                // in _fMatrix.
                pixel.Flip(_back);
                pixel.Flip((_fMatrix[col] & (1 << row)) != 0 ? _fore : _back);
                _pixels[row, col] = pixel;
            }
        }
        // Applies the current foreground cell to the fore material and clears any pending wipe.
        _ChangeForegroundImmediate();
    }

	private void OnDrawGizmos() {
		Matrix4x4 _oldMatrix = Gizmos.matrix;
		Gizmos.matrix = transform.localToWorldMatrix;
		// Editor outline of the grid footprint, drawn in local space and then restoring the
		// previous gizmo matrix.
		Gizmos.DrawWireCube(Vector3.zero, new Vector3(PixelCount, height, PixelCount));
		Gizmos.matrix =_oldMatrix;
	}
	private void _ChangeForeground() {
		// When idle the new color applies at once; during an animation it is deferred so _Step can
		// wipe to background, switch the color, then redraw. ForegroundChanged is raised in both
		// cases.
		if (!_dirty && _StepTask == null)
			_ChangeForegroundImmediate();
		else {
			_forePending = true;
			this._StartFlip(true);
		}
		if (ForegroundChanged != null) {
			ForegroundChanged(this, System.EventArgs.Empty);
		}
	}
    public void Flip(ushort[] matrix) {
        if (matrix != null) {
            // Only the first PixelCount entries are taken; a shorter input leaves the remaining
            // target rows as they were.
            System.Array.Copy(matrix, _pMatrix, Mathf.Min(matrix.Length, PixelCount));
            this._StartFlip(true);
        } else {
            this.FlipEmpty();
        }
    }
	public	void FlipEmpty () {
		System.Array.Clear(_pMatrix, 0, PixelCount);
		this._StartFlip(true);
	}
	/// <summary>
	/// Both getters return the live arrays, so changes a caller makes to them affect the bitmap
	/// directly.
	/// </summary>
	public	ushort[] GetState() {
		return _fMatrix;
	}
    public	ushort[]	GetPendingState () {
        return _pMatrix;
    }
	/// <summary>
	/// Tests bit x of row y, the same layout Flip(int, int) toggles.
	/// </summary>
	public	bool GetState(int x, int y) {
		return (_fMatrix[y] & (1 << x)) == 0 ? false : true;
	}
	/// <summary>
	/// Toggles one tile at once with a sound, building the grid first if needed; writing the row
	/// into both matrices keeps a later animation from reverting the change. Out-of-range
	/// coordinates are ignored.
	/// </summary>
	public	void Flip(int x, int y) {
        this.Initialize();
		if (0 <= x && 0 <= y && x < PixelCount && y < PixelCount) {
			ushort dword = _fMatrix[y];
			int flag = (1 << x);
			if ((dword & flag) != 0) {
				dword &= (ushort)~(flag);
				_pixels[x, y].Flip(_back);
                this.PlaySound();
			}
			else {
				dword |= (ushort)flag;
				_pixels[x, y].Flip(_fore);
                this.PlaySound();
			}
			_fMatrix[y] = dword;
			_pMatrix[y] = dword;
		}
	}

    /// <summary>
    /// Releases the mesh and materials this component created with new, and clears the singleton.
    /// </summary>
    private void OnDestroy() {
        if (_sharedMesh != null) {
            DestroyImmediate(_sharedMesh);
            _sharedMesh = null;
        }
        if (_fore != null) {
            DestroyImmediate(_fore);
            _fore = null;
        }
        if (_back != null) {
            DestroyImmediate(_back);
            _back = null;
        }
        _singleton = null;
    }
	/// <summary>
	/// Color cells lie side by side along x, packSize texels wide; both materials sample (packSize
	/// - 1) texels and the back material is shifted to its color's cell. For a 380-texel-wide
	/// texture, packSize 38 and background 2: scale.x = 37/380 and offset.x = 2 * 38/380 = 0.2.
	/// </summary>
	private	void _OnTextureChanged() {
		if (_back != null && _fore != null) {
			_fore.mainTexture = this._texture;
			_back.mainTexture = this._texture;
            if (_texture != null) {
                float wunit  = 1.0f / _texture.width;
                float hunit  = 1.0f / _texture.height;
                var   fore   = new Vector2((_packSize - 1) * wunit, (_packSize - 1) * hunit);
                var   back   = new Vector2(_packSize * wunit, _packSize * hunit);
                var   offset = new Vector2(0, 0);
                _fore.mainTextureScale = fore;
                _back.mainTextureScale = fore;
                _back.mainTextureOffset   = new Vector2(offset.x + back.x * this._backColor, offset.y);
                // A deferred foreground keeps its old offset until _Step has wiped the tiles.
                if (!_forePending) _ChangeForegroundImmediate();
    		}
        }
	}
    /// <summary>
    /// Skips the wipe and does not raise ForegroundChanged.
    /// </summary>
    public	void SetForegroundImmediate(int color) {
		if (_foreColor != color) {
			_foreColor = color;
			_ChangeForegroundImmediate();
		}
	}
    private	void _ChangeForegroundImmediate() {
		if (_fore != null && _texture != null) {
            float wunit  = 1.0f / _texture.width;
            float hunit  = 1.0f / _texture.height;
            var   back   = new Vector2(_packSize * wunit, _packSize * hunit);
            var   offset = new Vector2(0, 0);
            _fore.mainTextureOffset   = new Vector2(offset.x + back.x * this._foreColor, offset.y);
		}
		this._forePending = false;
	}
	/// <summary>
	/// Only runs in play mode on an active object. Restarting _TaskRunner keeps the existing _Step
	/// enumerator, so a second request resumes the same animation rather than starting a parallel
	/// one, and _dirty makes _Step loop once more for the new target.
	/// </summary>
	private	void _StartFlip(bool markAsDirty) {
        
        if (markAsDirty) this._dirty = true;
        if (_dirty && Application.isPlaying && gameObject.activeInHierarchy) {
            if (_StepTask == null) _StepTask = this._Step();
            this.StopCoroutine("_TaskRunner");
            this.StartCoroutine("_TaskRunner");
        }
	}
    public event System.EventHandler Completed;
    public static event System.EventHandler BitmapCreated;
    public static event System.EventHandler ForegroundChanged;
    /// <summary>
    /// Steps _Step and passes its wait instructions to Unity, then clears the task and raises
    /// Completed once the enumerator ends.
    /// </summary>
    System.Collections.IEnumerator _TaskRunner() {
        while (_StepTask.MoveNext()) {
            if (_StepTask == null) break;
            yield return _StepTask.Current;
        }
        _StepTask = null;
        _OnCompleted();
    }
	private	void PlaySound() {
		NGUITools.PlaySound(_flipSound);
	}
	/// <summary>
	/// Loops while _dirty is set, so targets queued mid-animation get their own pass. Each pass
	/// builds the grid, or wipes for a pending foreground and leaves _dirty set so the next pass
	/// draws the pattern in the new color, or clears _dirty and draws _pMatrix.
	/// </summary>
	private	IEnumerator _Step() {
		int size_p = PixelCount - 1;
		while (_dirty) {
			var wait = new WaitForSeconds(time / (2 * PixelCount - 1));
            if (_pixels == null) {
                this.Initialize();
            } else if (_forePending) {
                // Sweeps anti-diagonals starting at tile (0,0): this loop covers x + y = 0 to
                // PixelCount - 2, and the next loop continues from x + y = PixelCount - 1, with
                // one wait per diagonal.
                for (int line = 0; line < size_p; ++line) {
                    for (int v = 0; v <= line; ++v) {
                        int x = v;
                        int y = line - v;
                        _pixels[x, y].Flip(_back);
                        this.PlaySound();
                    }
                    yield return wait;
                }
                for (int line = PixelCount; line >= 0; --line) {
                    for (int v = line; v > 0; --v) {
                        // For line = PixelCount the tiles run from (0, PixelCount - 1) to
                        // (PixelCount - 1, 0); each lower line moves one diagonal toward the far
                        // corner.
                        int x = PixelCount - v;
                        int y = PixelCount - 1 - (line - v);
                        _pixels[x, y].Flip(_back);
                        this.PlaySound();
                    }
                    yield return wait;
                }
                this._ChangeForegroundImmediate();
            } else {
                this._dirty = false;
                if (this.style == EBitmapStyle.Rotate) {
                    // Rotate takes the whole target at once and reveals it in the same diagonal
                    // order.
                    System.Array.Copy(_pMatrix, _fMatrix, PixelCount);
                    for (int line = 0; line < size_p; ++line) {
                        for (int v = 0; v <= line; ++v) {
                            int x = v;
                            int y = line - v;
                            _pixels[x, y].Flip((_fMatrix[y] & (1 << x)) != 0 ? _fore : _back);
                            this.PlaySound();
                        }
                        yield return wait;
                    }
                    for (int line = PixelCount; line >= 0; --line) {
                        for (int v = line; v > 0; --v) {
                            int x = PixelCount - v;
                            int y = PixelCount - 1 - (line - v);
                            _pixels[x, y].Flip((_fMatrix[y] & (1 << x)) != 0 ? _fore : _back);
                            this.PlaySound();
                        }
                        yield return wait;
                    }
                } else {
                    // Scroll shifts the shown rows up one per step and appends target row s at the
                    // bottom, so after PixelCount steps _fMatrix equals _pMatrix; every tile is
                    // repainted without animation on each step.
                    for (int s = 0; s < PixelCount; ++s) {
                        for (int y = 1; y < PixelCount; ++y) {
                            _fMatrix[y - 1] = _fMatrix[y];
                        }
                        _fMatrix[PixelCount - 1] = _pMatrix[s];
                        for (int x = 0; x < PixelCount; ++x) {
                            for (int y = 0; y < PixelCount; ++y) {
                                _pixels[x, y].FlipImmediate((_fMatrix[y] & (1 << x)) != 0 ? _fore : _back);
                            }
                        }
                        yield return wait;
                    }
                }
			}
		}
        _StepTask    = null;
    }
    private void _OnCompleted() {
        if (Completed != null) Completed(this, System.EventArgs.Empty);
    }
    /// <summary>
    /// Parses '*'-separated decimal numbers, exactly PixelCount fields; null or empty input, or a
    /// wrong field count, gives all zeros. A field that is not a number in ushort range makes
    /// Convert.ToUInt16 throw.
    /// </summary>
    public	static ushort[] ConvertStringToBitmap(string bitmapStr) {
        var result  = new ushort[PixelCount];
        if (string.IsNullOrEmpty(bitmapStr)) {
            System.Array.Clear(result, 0, PixelCount);
            return result;
        }
        string[] ss = bitmapStr.Split('*');
        if (ss != null) {
            ushort[] mBitmap      = new ushort[ss.Length];
            for (int i = 0; i < ss.Length; ++i) {
                mBitmap[i]    =   System.Convert.ToUInt16(ss[i]);
            }
            if (mBitmap != null && mBitmap.Length == PixelCount) {
                System.Array.Copy(mBitmap, result, PixelCount);
                return result;
            }
        }
        return result;
    }
    /// <summary>
    /// Inverse of ConvertStringToBitmap: {3, 0, 5} becomes "3*0*5". Needs at least one element.
    /// </summary>
    public static string ConvertBitmapToString(ushort[] bitmap)
    {
        string bitmapstr = string.Empty;
        for (int i = 0; i < bitmap.Length - 1; i++)
        {
            bitmapstr = bitmapstr + bitmap[i].ToString() + "*";
        }
        bitmapstr = bitmapstr + bitmap[bitmap.Length - 1];
        return bitmapstr;
    }
}

}// EOF namespace
