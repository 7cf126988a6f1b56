/*
 * Drives an orbiting planet camera and its screen effects. Setters for distance, height, rotation,
 * field of view, target and view position store target values, raise a change flag and enable the
 * component. Update then eases current values toward those targets, places this transform on an
 * orbit around its parent, and copies the pose onto the main 3D camera. Presets from CameraData
 * can be applied directly or blended between neighbours by a delta. Effect strengths go through a
 * TransitionMap keyed by the string constants, and static wrappers route calls to the last
 * awakened instance.
 */
using ME.Media.Fx.Render;
using ME.Media.Helper;
using ME.Media.Transition;
using System;
using System.Collections;
using UnityEngine;

namespace ME.Scene
{
	public class PlanetCamera : MonoBehaviour, IPerformanceApartment
	{
		/// <summary>
		/// Keys into _floatMap. The amount properties below pass the same text as literals, so
		/// changing a key means changing it in both places.
		/// </summary>
		public const string BloomThresholdEntry = "bloom-th";

		public const string BloomIntensityEntry = "bloom-in";

		public const string BloomBlurSizeEntry = "bloom-size";

		public const string MotionBlurAmountEntry = "motion-am";

		public const string GrayscaleAmountEntry = "grayscale-am";

		public const string SepiatoneAmountEntry = "sepiatone-am";

		public const string ReversedAmountEntry = "reversed-am";

		public const string ScreenBlendAmountEntry = "screenblend-am";

		/// <summary>
		/// Target of the static wrappers. It is set in Awake, so the last camera to wake wins, and
		/// OnDestroy clears it only when called on that same camera.
		/// </summary>
		private static PlanetCamera _instance;

		/// <summary>
		/// Blend fraction between preset _camDataIndex and the next one, carried between
		/// ApplySettings_lerp calls.
		/// </summary>
		private float _interLerp;

		private TransitionMap<float> _floatMap = new TransitionMap<float>();

		private PlanetScene _scene;

		private PlanetRepresent _represent;

		/// <summary>
		/// Set when the distance, rotation or height targets move. Update clears it once all three
		/// current values are within 0.01 of their targets.
		/// </summary>
		private bool _DRHChanged;

		private bool _FOVChanged;

		private bool _viewPositionChanged;

		private bool _bShake;

		/// <summary>
		/// The _c fields are the eased current values that Update writes; the _t fields are targets
		/// set through properties. _viewPosition_c already includes the _target_t offset on z,
		/// while _viewPosition_t does not.
		/// </summary>
		private Vector3 _viewPosition_c;

		private Vector3 _viewPosition_t;

		private float _fov_c;

		private float _fov_t;

		/// <summary>
		/// Additive field-of-view multiplier fed by DoFieldOfView. _fov_final = _fov_t * (1 +
		/// _fov_m), so fov 40 with _fov_m 0.25 gives 50.
		/// </summary>
		private float _fov_m;

		private float _fov_final;

		private float _rotation_t;

		private float _target_t;

		private float _distance_c;

		private float _rotation_c;

		private float _height_c;

		/// <summary>
		/// Index of the current preset in _data. ApplySettings_t records it and ApplySettings_lerp
		/// steps it.
		/// </summary>
		private int _camDataIndex;

		private CameraData _data;

		private Bloom _bloom;

		private MotionBlur _motionBlur;

		private GraphicsBlit _grayscale;

		private GraphicsBlit _screenBlend;

		private GraphicsBlit _sepiatone;

		private GraphicsBlit _reversed;

		private UnityEngine.Camera _mainCamera;

		private UnityEngine.Camera _relCamera;

		private Transform _mainCameraTransform;

		private Transform _thisTransform;

		private bool _shakeFade;

		/// <summary>
		/// Shake timing: _shakeTime_d counts down the delay first, then _shakeTime_c counts down
		/// the remaining time out of the full _shakeTime_t.
		/// </summary>
		private float _shakeTime_d;

		private float _shakeTime_t;

		/// <summary>
		/// World distance per pixel used by TranslatePixels. BindPixels recomputes it while
		/// _pixelSizeInvalid is set.
		/// </summary>
		private float _pixelUnit;

		private bool _visible = true;

		[SerializeField]
		private float _pixelSpeed = 0.15f;

		private float _shakeTime_c = 0.1f;

		private float _shakePower = 0.01f;

		private float _height_t = 6f;

		private float _distance_t = 9.1f;

		private bool _pixelSizeInvalid = true;

		public Vector2 fovRange = new Vector2(30f, 60f);

		public Vector2 targetRange = new Vector2(0f, -3f);

		public Vector2 heightRange = new Vector2(6f, 15f);

		/// <summary>
		/// distanceRange and heightRange clamp the distance and height setters.
		/// </summary>
		public Vector2 distanceRange = new Vector2(6f, 30f);

		/// <summary>
		/// Per-second lerp rates for Update's easing of distance, rotation and height; larger
		/// values close the gap faster.
		/// </summary>
		public float distanceSpeed = 9.1f;

		public float rotationSpeed = 7.1f;

		public float heightSpeed = 6.1f;

		/// <summary>
		/// translateSpeedSmooth scales the easing in Accelerate mode; translateSpeed is a constant
		/// units-per-second rate in Speed mode.
		/// </summary>
		public float translateSpeedSmooth = 11.2f;

		public float translateSpeed = 3f;

		public ECameraMode mode = ECameraMode.Accelerate;

		public bool drhChanged
		{
			get
			{
				return this._DRHChanged;
			}
		}

		public bool fovChanged
		{
			get
			{
				return this._FOVChanged;
			}
		}

		public bool posChanged
		{
			get
			{
				return this._viewPositionChanged;
			}
		}

		public CameraData data
		{
			get
			{
				return this._data;
			}
		}

		public bool visible
		{
			get
			{
				return this._visible;
			}
			// Only a real change reaches OnVisibleChanging, which stores the flag and toggles both
			// cameras.
			set
			{
				if (this._visible != value)
				{
					this.OnVisibleChanging(value);
				}
			}
		}

		/// <summary>
		/// While true, OnCameraPositionSync leaves the main camera in place, even though this
		/// transform keeps moving.
		/// </summary>
		public bool isFrozen
		{
			get;
			set;
		}

		/// <summary>
		/// Reads the target without the z offset. Writing jumps immediately through TranslateTo.
		/// </summary>
		public Vector3 position
		{
			get
			{
				return this._viewPosition_t;
			}
			set
			{
				this.TranslateTo(value, true);
			}
		}

		public UnityEngine.Camera theCamera
		{
			get
			{
				return this._mainCamera;
			}
		}

		public UnityEngine.Camera relCamera
		{
			get
			{
				return this._relCamera;
			}
		}

		public PlanetRepresent represent
		{
			get
			{
				return this._represent;
			}
		}

		public float pixelSpeed
		{
			get
			{
				return this._pixelSpeed;
			}
			// Forces BindPixels to recompute _pixelUnit on the next pixel translation.
			set
			{
				this._pixelSpeed = value;
				this._pixelSizeInvalid = true;
			}
		}

		public float target
		{
			get
			{
				return this._target_t;
			}
			// The z offset that Update adds to the view target, so changing it starts a position
			// ease.
			set
			{
				if (this._target_t != value)
				{
					this._target_t = value;
					this._viewPositionChanged = true;
					base.enabled = true;
				}
			}
		}

		public float fieldOfView
		{
			get
			{
				return this._fov_t;
			}
			// Recomputes _fov_final with the current multiplier; Update then eases the cameras'
			// field of view toward it.
			set
			{
				if (this._fov_t != value)
				{
					this._fov_t = value;
					this._fov_final = this._fov_t * (1f + this._fov_m);
					this._FOVChanged = true;
					base.enabled = true;
				}
			}
		}

		public float rotation
		{
			get
			{
				return this._rotation_t;
			}
			// Not clamped, and Rotate_t adds to it freely, so values can grow past 360.
			set
			{
				if (this._rotation_t != value)
				{
					this._rotation_t = value;
					base.enabled = true;
					this._DRHChanged = true;
				}
			}
		}

		public float distance
		{
			get
			{
				return this._distance_t;
			}
			// Clamps into distanceRange, then compares again so that a clamped value equal to the
			// current target raises no change. With range (6, 30), 40 becomes 30, which does
			// nothing if the target is already 30.
			set
			{
				if (this._distance_t != value)
				{
					if (value < this.distanceRange.x)
					{
						value = this.distanceRange.x;
					}
					else if (value > this.distanceRange.y)
					{
						value = this.distanceRange.y;
					}
					if (this._distance_t != value)
					{
						this._distance_t = value;
						base.enabled = true;
						this._DRHChanged = true;
					}
				}
			}
		}

		public float height
		{
			get
			{
				return this._height_t;
			}
			// Same clamp-and-recheck as distance, using heightRange.
			set
			{
				if (this._height_t != value)
				{
					if (value < this.heightRange.x)
					{
						value = this.heightRange.x;
					}
					else if (value > this.heightRange.y)
					{
						value = this.heightRange.y;
					}
					if (this._height_t != value)
					{
						this._height_t = value;
						base.enabled = true;
						this._DRHChanged = true;
					}
				}
			}
		}

		public float bloomThreshold
		{
			get
			{
				return this._floatMap.GetValue("bloom-th");
			}
			// When SetValue does not accept the value, a transition bound to the bloom component
			// is created for this key. Each effect setter below follows the same pattern with its
			// own component.
			set
			{
				if (!this._floatMap.SetValue("bloom-th", value))
				{
					BloomThreshold.Create(this._floatMap, this._bloom, "bloom-th", value);
				}
			}
		}

		public float bloomIntensity
		{
			get
			{
				return this._floatMap.GetValue("bloom-in");
			}
			set
			{
				if (!this._floatMap.SetValue("bloom-in", value))
				{
					BloomIntensity.Create(this._floatMap, this._bloom, "bloom-in", value);
				}
			}
		}

		public float bloomBlurSize
		{
			get
			{
				return this._floatMap.GetValue("bloom-size");
			}
			set
			{
				if (!this._floatMap.SetValue("bloom-size", value))
				{
					BloomBlurSize.Create(this._floatMap, this._bloom, "bloom-size", value);
				}
			}
		}

		public float motionBlurAmount
		{
			get
			{
				return this._floatMap.GetValue("motion-am");
			}
			set
			{
				if (!this._floatMap.SetValue("motion-am", value))
				{
					MotionBlurAmount.Create(this._floatMap, this._motionBlur, "motion-am", value);
				}
			}
		}

		public float screenBlendAmount
		{
			get
			{
				return this._floatMap.GetValue("screenblend-am");
			}
			set
			{
				if (!this._floatMap.SetValue("screenblend-am", value))
				{
					GraphicsBlitAmount.Create(this._floatMap, this._screenBlend, "screenblend-am", value);
				}
			}
		}

		public float grayscaleAmount
		{
			get
			{
				return this._floatMap.GetValue("grayscale-am");
			}
			set
			{
				if (!this._floatMap.SetValue("grayscale-am", value))
				{
					GraphicsBlitAmount.Create(this._floatMap, this._grayscale, "grayscale-am", value);
				}
			}
		}

		public float sepiatoneAmount
		{
			get
			{
				return this._floatMap.GetValue("sepiatone-am");
			}
			set
			{
				if (!this._floatMap.SetValue("sepiatone-am", value))
				{
					GraphicsBlitAmount.Create(this._floatMap, this._sepiatone, "sepiatone-am", value);
				}
			}
		}

		public float reversedAmount
		{
			get
			{
				return this._floatMap.GetValue("reversed-am");
			}
			set
			{
				if (!this._floatMap.SetValue("reversed-am", value))
				{
					GraphicsBlitAmount.Create(this._floatMap, this._reversed, "reversed-am", value);
				}
			}
		}

		/// <summary>
		/// Clears grayscale and screen blend, then applies a preset immediately so the current
		/// values jump instead of easing from the values Awake set.
		/// </summary>
		public void Load(CameraData data)
		{
			this._data = data;
			this.grayscaleAmount = 0f;
			this.screenBlendAmount = 0f;
			this.ApplySettings_t(string.Empty, true);
		}

		/// <summary>
		/// The static entry points return false, or do nothing, when no instance is live.
		/// </summary>
		public static bool ApplySettings(string name)
		{
			return _instance != null && _instance.ApplySettings_t(name, false);
		}

		/// <summary>
		/// Finds the preset by name and records its index so later lerps start from it. With
		/// immediate set, the current values are copied first so Update sees little or no gap and
		/// the camera jumps. The setters still raise the change flags, so Update writes the final
		/// pose. Returns false when no preset is found, leaving every value untouched.
		/// </summary>
		public bool ApplySettings_t(string name, bool immediate)
		{
			CameraPreset cameraPreset = this._data.Get(name);
			if (cameraPreset != null)
			{
				this._camDataIndex = this._data.IndexOf(cameraPreset.name);
				if (immediate)
				{
					this._distance_c = cameraPreset.distance;
					this._fov_c = cameraPreset.fov;
					this._height_c = cameraPreset.height;
					this._rotation_c = cameraPreset.rotation;
				}
				this.distance = cameraPreset.distance;
				this.fieldOfView = cameraPreset.fov;
				this.height = cameraPreset.height;
				this.rotation = cameraPreset.rotation;
				this.target = cameraPreset.target;
				return true;
			}
			return false;
		}

		public static bool ApplySettings()
		{
			return _instance != null && _instance.ApplySettings_t();
		}

		/// <summary>
		/// Reapplies the preset at _camDataIndex through the easing setters, for example after
		/// lerps have moved the values.
		/// </summary>
		public bool ApplySettings_t()
		{
			CameraPreset cameraPreset = this._data.Get(this._camDataIndex);
			if (cameraPreset != null)
			{
				this.distance = cameraPreset.distance;
				this.fieldOfView = cameraPreset.fov;
				this.height = cameraPreset.height;
				this.rotation = cameraPreset.rotation;
				this.target = cameraPreset.target;
				return true;
			}
			return false;
		}

		public static bool ApplySettings(float delta)
		{
			return _instance != null && _instance.ApplySettings_lerp(delta);
		}

		/// <summary>
		/// Moves a blend point along the preset list: _interLerp plus delta, carried over
		/// whole-preset steps. For example, index 2 with _interLerp 0.8 and delta 0.5 sums to 1.3,
		/// which becomes 0.3 at index 3 if 3 is below size - 2. The camera then eases toward 30% of
		/// the way from preset 3 to preset 4. At either end the sum is pinned to 0 or 1. Only
		/// distance, field of view and height blend; rotation and target stay.
		/// </summary>
		public bool ApplySettings_lerp(float delta)
		{
			float num = this._interLerp + delta;
			if (num < 0f)
			{
				if (this._camDataIndex > 0)
				{
					do
					{
						num += 1f;
						this._camDataIndex--;
					}
					while (num < 0f && this._camDataIndex > 0);
				}
				else
				{
					num = 0f;
				}
			}
			else if (num > 1f)
			{
				// size - 2 is the last index that still has a following preset to blend toward.
				int num2 = this.data.size - 2;
				if (this._camDataIndex < num2)
				{
					do
					{
						num -= 1f;
						this._camDataIndex++;
					}
					while (num > 1f && this._camDataIndex < num2);
				}
				else
				{
					num = 1f;
				}
			}
			// Returns false when the blend did not move, such as when pushing further past an end
			// that is already pinned.
			if (this._interLerp != num)
			{
				this._interLerp = num;
				CameraPreset cameraPreset = this._data.Get(this._camDataIndex);
				CameraPreset cameraPreset2 = this._data.Get(this._camDataIndex + 1);
				if (cameraPreset != null && cameraPreset2 != null && cameraPreset != cameraPreset2)
				{
					this.distance = Mathf.Lerp(cameraPreset.distance, cameraPreset2.distance, this._interLerp);
					this.fieldOfView = Mathf.Lerp(cameraPreset.fov, cameraPreset2.fov, this._interLerp);
					this.height = Mathf.Lerp(cameraPreset.height, cameraPreset2.height, this._interLerp);
					return true;
				}
			}
			return false;
		}

		public static void Rotate(float angle)
		{
			if (_instance != null)
			{
				_instance.Rotate_t(angle);
			}
		}

		/// <summary>
		/// Adds to the target yaw. A zero angle does nothing, so idle input does not wake the
		/// component.
		/// </summary>
		public void Rotate_t(float angle)
		{
			if (angle != 0f)
			{
				this._rotation_t += angle;
				base.enabled = true;
				this._DRHChanged = true;
			}
		}

		/// <summary>
		/// When immediate, the target and the current position both jump, the represent is updated
		/// now, and zero is returned. Otherwise only the target moves, and the result is the new
		/// target minus the current position, where the current position includes the _target_t
		/// offset.
		/// </summary>
		public Vector3 TranslateTo(Vector3 posRp, bool immediate)
		{
			if (immediate)
			{
				this._viewPosition_t = posRp;
				this._represent.positionRp = (this._viewPosition_c = new Vector3(this._viewPosition_t.x, this._viewPosition_t.y, this._viewPosition_t.z + this._target_t));
				this._viewPositionChanged = false;
				return Vector3.zero;
			}
			this._viewPosition_t = posRp;
			this._viewPositionChanged = true;
			base.enabled = true;
			return this._viewPosition_t - this._viewPosition_c;
		}

		/// <summary>
		/// Stops movement where it is by setting the target back from the current position minus
		/// the z offset, so Update sees no gap.
		/// </summary>
		public void StopTranslate()
		{
			this._viewPosition_t = new Vector3(this._viewPosition_c.x, this._viewPosition_c.y, this._viewPosition_c.z - this._target_t);
			this._represent.positionRp = this._viewPosition_c;
			this._viewPositionChanged = false;
		}

		/// <summary>
		/// Estimates surface distance per pixel. Rays through screen point (half width, 0) and
		/// through a point 10 pixels left and up from it are cast onto the planet sphere, and the
		/// distance between the hits times _pixelSpeed becomes _pixelUnit. If either ray misses,
		/// the flag stays set and the previous _pixelUnit is kept, which is 0 before the first hit.
		/// </summary>
		private void BindPixels()
		{
			if (this._pixelSizeInvalid && this._represent != null && this._represent.initialized)
			{
				Vector3 vector = new Vector3((float)Screen.width * 0.5f, 0f, 0f);
				Vector3 vector2 = Vector3.zero;
				Vector3 vector3 = Vector3.zero;
				Ray ray = this._mainCamera.ScreenPointToRay(vector);
				Ray ray2 = this._mainCamera.ScreenPointToRay(vector + new Vector3(-10f, 10f, 0f));
				if (this._represent.RaycastSphere(ray, ref vector2) && this._represent.RaycastSphere(ray2, ref vector3))
				{
					Vector3 vector4 = vector2 - vector3;
					this._pixelUnit = vector4.magnitude * this._pixelSpeed;
					this._pixelSizeInvalid = false;
				}
			}
		}

		/// <summary>
		/// Turns a screen drag into a ground move. Drag x maps to world x and drag y to world z,
		/// both rotated by the target yaw, and the result is subtracted from the target so the view
		/// moves opposite to the drag.
		/// </summary>
		public void TranslatePixels(Vector2 deltaPixels)
		{
			this.BindPixels();
			if (deltaPixels.x != 0f || deltaPixels.y != 0f)
			{
				this._viewPosition_t -= Quaternion.Euler(0f, this._rotation_t, 0f) * new Vector3(deltaPixels.x, 0f, deltaPixels.y) * this._pixelUnit;
				this._viewPositionChanged = true;
				base.enabled = true;
			}
		}

		public static void Shake(float time, float power, bool fade, float delay)
		{
			if (_instance != null)
			{
				_instance.DoShake(time, power, fade, delay);
			}
		}

		public static void Blur(float size, float time)
		{
			if (_instance != null)
			{
				_instance.DoBlur(size, time);
			}
		}

		public static void Black(float time, float power, float delay)
		{
			if (_instance != null)
			{
				_instance.DoBlack(time, power, delay);
			}
		}

		public static void Reversed(float time, float power, float delay)
		{
			if (_instance != null)
			{
				_instance.DoReversed(time, power, delay);
			}
		}

		/// <summary>
		/// Adds size to the motion blur amount and schedules its removal after time seconds, so
		/// overlapping blurs stack and unwind independently.
		/// </summary>
		public void DoBlur(float size, float time)
		{
			if (time > 0f && size != 0f)
			{
				this.motionBlurAmount += size;
				WaitForAction.SetupNew(time, base.gameObject, delegate(GameObject go)
				{
					this.motionBlurAmount -= size;
				});
			}
		}

		/// <summary>
		/// Adds power to the multiplier now, or after delay, and removes it at time + delay;
		/// repeated calls stack. For example, fov 40 with power 0.1 widens to 44 for the duration.
		/// </summary>
		public void DoFieldOfView(float power, float time, float delay)
		{
			if (time > 0f && power != 0f)
			{
				if (delay <= 0f)
				{
					this._fov_m += power;
					this._fov_final = this._fov_t * (1f + this._fov_m);
					this._FOVChanged = true;
					base.enabled = true;
				}
				else
				{
					WaitForAction.SetupNew(delay, base.gameObject, delegate(GameObject go)
					{
						this._fov_m += power;
						this._fov_final = this._fov_t * (1f + this._fov_m);
						this._FOVChanged = true;
						base.enabled = true;
					});
				}
				WaitForAction.SetupNew(time + delay, base.gameObject, delegate(GameObject go)
				{
					this._fov_m -= power;
					this._fov_final = this._fov_t * (1f + this._fov_m);
					this._FOVChanged = true;
					base.enabled = true;
				});
			}
		}

		/// <summary>
		/// A new shake replaces the timing and power of any shake already running; Update does the
		/// actual work.
		/// </summary>
		public void DoShake(float time, float power, bool fade, float delay)
		{
			if (time > 0f && power > 0f)
			{
				this._shakeFade = fade;
				this._shakeTime_c = time;
				this._shakeTime_t = time;
				this._shakeTime_d = delay;
				this._shakePower = power;
				this._bShake = true;
				base.enabled = true;
			}
		}

		public void DoBlack(float time, float power, float delay)
		{
			base.StartCoroutine(this._DoBlack(time, power, delay));
		}

		/// <summary>
		/// Ends by setting the amount to 0 rather than restoring the earlier value.
		/// </summary>
		private IEnumerator _DoBlack(float time, float power, float delay)
		{
			if (delay > 0f)
			{
				yield return new WaitForSeconds(delay);
			}
			this.screenBlendAmount = power;
			yield return new WaitForSeconds(time);
			this.screenBlendAmount = 0f;
			yield break;
		}

		public void DoReversed(float _time, float _power, float _delay)
		{
			base.StartCoroutine(this._DoReversed(_time, _power, _delay));
		}

		/// <summary>
		/// Same timing as _DoBlack, but drives the reversed blit.
		/// </summary>
		private IEnumerator _DoReversed(float time, float power, float delay)
		{
			if (delay > 0f)
			{
				yield return new WaitForSeconds(delay);
			}
			this.reversedAmount = power;
			yield return new WaitForSeconds(time);
			this.reversedAmount = 0f;
			yield break;
		}

		/// <summary>
		/// Uses the UI touch position only when there is a current touch and exactly one input
		/// source; otherwise it uses the mouse position. Returns false with a default ray when
		/// there is no main camera.
		/// </summary>
		public bool GetScreenPointRay(out Ray ray)
		{
			if(this._mainCamera != null)
			{
				Vector3 pos = Vector3.zero;
				UICamera.MouseOrTouch mouseOrTouch = UICamera.currentTouch;
				if(mouseOrTouch != null && UICamera.CountInputSources() == 1)
				{
					pos = new Vector3(mouseOrTouch.pos.x, mouseOrTouch.pos.y, 0f);
				}
				else
				{
					pos = Input.mousePosition;
				}
				return this.GetScreenPointRay(pos, out ray);
			}
			ray = default(Ray);
			return false;
		}

		public bool GetScreenPointRay(Vector3 position, out Ray ray)
		{
			if (this._mainCamera != null)
			{
				ray = this._mainCamera.ScreenPointToRay(position);
				return true;
			}
			ray = default(Ray);
			return false;
		}

		/// <summary>
		/// Stops pending coroutine effects and restores the values that Awake sets, so a later Load
		/// is needed to get a usable pose.
		/// </summary>
		public void Reset()
		{
			base.StopAllCoroutines();
			this._fov_c = (this._fov_t = 1f);
			this._fov_m = 0f;
			this._fov_final = 1f;
			this._distance_t = (this._distance_c = 100f);
			this._height_t = (this._height_c = 100f);
			this._rotation_t = (this._rotation_c = 0f);
			this.screenBlendAmount = 0.01f;
			this.screenBlendAmount = 0f;
			this.grayscaleAmount = 0f;
		}

		/// <summary>
		/// Order matters here. The main camera and its effect components are cached before the
		/// effect setters below run, because those setters pass the components to new transitions.
		/// Blits are picked by a substring of their shader name; blits without a shader are
		/// skipped, and a later match replaces an earlier one.
		/// </summary>
		private void Awake()
		{
			PlanetCamera._instance = this;
			this._thisTransform = base.transform;
			this._mainCamera = GameInstance.cam3d;
			this._mainCameraTransform = this._mainCamera.transform;
			this._motionBlur = this._mainCamera.GetComponent<MotionBlur>();
			this._bloom = this._mainCamera.GetComponent<Bloom>();
			if (this._thisTransform.childCount > 0)
			{
				this._relCamera = this._thisTransform.GetComponentInChildren<UnityEngine.Camera>();
			}
			GraphicsBlit[] components = this._mainCamera.GetComponents<GraphicsBlit>();
			int i = 0;
			int num = components.Length;
			while (i < num)
			{
				GraphicsBlit graphicsBlit = components[i];
				if (graphicsBlit.shader != null)
				{
					string name = graphicsBlit.shader.name;
					if (name.Contains("Grayscale"))
					{
						this._grayscale = graphicsBlit;
					}
					else if (name.Contains("Sepiatone"))
					{
						this._sepiatone = graphicsBlit;
					}
					else if (name.Contains("Reversed"))
					{
						this._reversed = graphicsBlit;
					}
					else if (name.Contains("Screen Blend"))
					{
						this._screenBlend = graphicsBlit;
					}
				}
				i++;
			}
			// These values are overwritten when Load applies a preset immediately.
			this._fov_c = (this._fov_t = 1f);
			this._fov_m = 0f;
			this._fov_final = 1f;
			this._distance_t = (this._distance_c = 100f);
			this._height_t = (this._height_c = 100f);
			this._rotation_t = (this._rotation_c = 0f);
			// Assigning 0.01 and then 0 sends both values through the setter, which creates the
			// screen blend transition if SetValue does not accept the first.
			this.screenBlendAmount = 0.01f;
			this.screenBlendAmount = 0f;
			// Screen resizes and planet radius changes both invalidate _pixelUnit.
			UICamera.onScreenResize = (UICamera.OnScreenResize)Delegate.Combine(UICamera.onScreenResize, new UICamera.OnScreenResize(this._OnScreenResized));
			this._scene = base.GetComponentInParent<PlanetScene>();
			this._represent = this._scene.represent;
			if (this._represent != null)
			{
				this._represent.RadiusChanged += new EventHandler(this.represent_RadiusChanged);
			}
			else
			{
				Debug.LogError("没有关联 PlanetRepresent");
			}
			// Registers for performance callbacks, then asks GameMonitor for a tuning pass.
			GameMonitor.AddPerformanceApartment(this);
			GameMonitor.OnPerformanceTunning();
		}

		private void _OnScreenResized()
		{
			this._pixelSizeInvalid = true;
		}

		private void represent_RadiusChanged(object sender, EventArgs e)
		{
			this._pixelSizeInvalid = true;
		}

		private void OnVisibleChanging(bool value)
		{
			this._visible = value;
			if (this._mainCamera != null)
			{
				this._mainCamera.enabled = value;
			}
			if (this._relCamera != null)
			{
				this._relCamera.enabled = value;
			}
		}

		private void OnDestroy()
		{
			if (PlanetCamera._instance == this)
			{
				PlanetCamera._instance = null;
			}
			GameMonitor.RemovePerformanceApartment(this);
		}

		/// <summary>
		/// Copies this transform's world pose to the main camera; the orbit math moves this
		/// transform, not the camera itself.
		/// </summary>
		public void OnCameraPositionSync()
		{
			if (this.isFrozen)
			{
				return;
			}
			if (this._mainCameraTransform != null)
			{
				this._mainCameraTransform.position = this._thisTransform.position;
				this._mainCameraTransform.rotation = this._thisTransform.rotation;
			}
		}

		/// <summary>
		/// Runs four stages in order: effect transitions, field of view, view position, then orbit
		/// and shake. Each flagged stage does nothing once its flag is cleared.
		/// </summary>
		private void Update()
		{
			float deltaTime = Time.deltaTime;
			this._floatMap.Update(deltaTime);
			if (this._FOVChanged)
			{
				// Eases at a rate of 10 per second and snaps to _fov_final once within 0.1, which
				// also clears the flag.
				float num = this._fov_c - this._fov_final;
				if (num < -0.1f || num > 0.1f)
				{
					this._fov_c = Mathf.Lerp(this._fov_c, this._fov_final, deltaTime * 10f);
					this._mainCamera.fieldOfView = this._fov_c;
					if (this._relCamera != null)
					{
						this._relCamera.fieldOfView = this._fov_c;
					}
				}
				else
				{
					this._mainCamera.fieldOfView = this._fov_final;
					if (this._relCamera != null)
					{
						this._relCamera.fieldOfView = this._fov_final;
					}
					this._FOVChanged = false;
				}
			}
			// The goal is the target plus the z offset. A squared gap below 0.03, about 0.17
			// units, ends the move.
			if (this._viewPositionChanged && this._represent != null)
			{
				Vector3 vector = new Vector3(this._viewPosition_t.x, this._viewPosition_t.y, this._viewPosition_t.z + this._target_t);
				float sqrMagnitude = (this._viewPosition_c - vector).sqrMagnitude;
				if (sqrMagnitude < 0.03f)
				{
					this._viewPositionChanged = false;
				}
				else if (this.mode != ECameraMode.Accelerate)
				{
					// Speed mode moves at translateSpeed units per second and lands exactly on the
					// goal when the next step would overshoot. Modes other than Accelerate and
					// Speed leave the position unchanged while the flag stays set.
					if (this.mode == ECameraMode.Speed)
					{
						Vector3 a = vector - this._viewPosition_c;
						Vector3 normalized = Vector3.Normalize(a);
						float num2 = deltaTime * this.translateSpeed;
						if (a.magnitude < num2)
						{
							this._viewPosition_c = vector;
							this._represent.positionRp = this._viewPosition_c;
							this._viewPositionChanged = false;
						}
						else
						{
							this._viewPosition_c += normalized * num2;
							this._represent.positionRp = this._viewPosition_c;
						}
					}
				}
				else
				{
					// Accelerate mode scales the lerp by atan(0.8 * squared gap) * 1.05. A squared
					// gap of 1 gives about 0.71, and a large gap approaches about 1.65, so far
					// moves start fast and near ones slow down.
					float num3 = Mathf.Atan(sqrMagnitude * 0.8f) * 1.05f;
					this._viewPosition_c = Vector3.Lerp(this._viewPosition_c, vector, deltaTime * this.translateSpeedSmooth * num3);
					this._represent.positionRp = this._viewPosition_c;
				}
			}
			if (this._DRHChanged)
			{
				// Distance, rotation and height ease separately. Once all three are within 0.01,
				// the transform is placed from the targets and the flag clears.
				bool flag = Mathf.Abs(this._distance_c - this._distance_t) > 0.01f;
				bool flag2 = Mathf.Abs(this._rotation_c - this._rotation_t) > 0.01f;
				bool flag3 = Mathf.Abs(this._height_c - this._height_t) > 0.01f;
				if (!flag && !flag2 && !flag3)
				{
					// Orbit placement: (0, 0, -distance) turned by the yaw, raised by height, and
					// looking at the parent. Yaw 0, distance 9.1 and height 6 give local position
					// (0, 6, -9.1).
					this._thisTransform.localPosition = Quaternion.Euler(0f, this._rotation_t, 0f) * new Vector3(0f, 0f, -this._distance_t) + new Vector3(0f, this._height_t, 0f);
					this._thisTransform.LookAt(this._thisTransform.parent.position);
					this.OnCameraPositionSync();
					this._DRHChanged = false;
				}
				else
				{
					// Orbit changes alter the on-screen surface scale, so _pixelUnit is recomputed
					// on the next pixel translation.
					this._pixelSizeInvalid = true;
					if (flag)
					{
						this._distance_c = Mathf.Lerp(this._distance_c, this._distance_t, deltaTime * this.distanceSpeed);
					}
					if (flag2)
					{
						this._rotation_c = Mathf.Lerp(this._rotation_c, this._rotation_t, deltaTime * this.rotationSpeed);
					}
					if (flag3)
					{
						this._height_c = Mathf.Lerp(this._height_c, this._height_t, deltaTime * this.heightSpeed);
					}
					// While shaking, the shake stage below writes the transform from the same
					// eased values.
					if (!this._bShake)
					{
						this._thisTransform.localPosition = Quaternion.Euler(0f, this._rotation_c, 0f) * new Vector3(0f, 0f, -this._distance_c) + new Vector3(0f, this._height_c, 0f);
						this._thisTransform.LookAt(this._thisTransform.parent.position);
						this.OnCameraPositionSync();
					}
				}
			}
			if (this._bShake)
			{
				// The delay runs first; the shake duration only starts counting after it.
				if (this._shakeTime_d > 0f)
				{
					this._shakeTime_d -= deltaTime;
				}
				else
				{
					this._shakeTime_c -= deltaTime;
					// At the end, the unshaken orbit pose is restored.
					if (this._shakeTime_c <= 0f)
					{
						this._thisTransform.localPosition = Quaternion.Euler(0f, this._rotation_c, 0f) * new Vector3(0f, 0f, -this._distance_c) + new Vector3(0f, this._height_c, 0f);
						this._thisTransform.LookAt(this._thisTransform.parent.position);
						this.OnCameraPositionSync();
						this._bShake = false;
					}
					else
					{
						// The offset uses this frame's power before fading. With fade on, each
						// frame multiplies the power by the remaining fraction of the duration, so
						// the decrease compounds over frames.
						Vector3 b = UnityEngine.Random.insideUnitSphere * this._shakePower;
						if (this._shakeFade)
						{
							this._shakePower = Mathf.Lerp(0f, this._shakePower, this._shakeTime_c / this._shakeTime_t);
						}
						this._thisTransform.localPosition = Quaternion.Euler(0f, this._rotation_c, 0f) * new Vector3(0f, 0f, -this._distance_c) + new Vector3(0f, this._height_c, 0f) + b;
						this._thisTransform.LookAt(this._thisTransform.parent.position);
						this.OnCameraPositionSync();
					}
				}
			}
		}

		/// <summary>
		/// Null-checked because some effect components may not exist on the camera.
		/// </summary>
		private void SetSupport(ImageEffectBase image, bool isSupported)
		{
			if (image != null)
			{
				image.isSupported = isSupported;
			}
		}

		/// <summary>
		/// Below High, bloom, motion blur, sepiatone and screen blend are turned off. Reversed and
		/// grayscale stay supported at every level.
		/// </summary>
		public void OnPerformanceTunning(EPerformanceLevel level)
		{
			if (level == EPerformanceLevel.High)
			{
				this.SetSupport(this._bloom, true);
				this.SetSupport(this._motionBlur, true);
				this.SetSupport(this._sepiatone, true);
				this.SetSupport(this._screenBlend, true);
				this.SetSupport(this._reversed, true);
				this.SetSupport(this._grayscale, true);
			}
			else
			{
				this.SetSupport(this._bloom, false);
				this.SetSupport(this._motionBlur, false);
				this.SetSupport(this._sepiatone, false);
				this.SetSupport(this._screenBlend, false);
				this.SetSupport(this._reversed, true);
				this.SetSupport(this._grayscale, true);
			}
		}
	}
}
