/*
 * Two Unity components that attach to a soldier's GameObject. PlanetSoldierFx ties effect playback
 * to its own enabled state: it starts disabled, and SetFx fills in the soldier and the effect ids
 * before enabling it. The on effect plays at that moment, and the off effect plays when Unity
 * later disables the component. PlanetTargetHint marks one soldier at a time as a target. While a
 * target is set, it outlines the soldier and listens for its death and visibility changes. It also
 * keeps a ground decal that follows the soldier's position while the soldier is visible.
 */
namespace ME.Entity
{
    using ME.Scene;
    using UnityEngine;

    /// <summary>
    /// 播放特效对象
    /// </summary>
    public class PlanetSoldierFx : MonoBehaviour
    {
        private PlanetSoldier _who;
        private int _enable_fx;
        private int _disable_fx;

        public static void SetFx(PlanetSoldier who, int on_fx, int off_fx)
        {
            // Nothing is added when both effect ids are 0, so 0 means no effect.
            if (who != null && who.gameObject != null && (on_fx != 0 || off_fx != 0))
            {
                PlanetSoldierFx fx = who.gameObject.AddComponent<PlanetSoldierFx>();
                fx._who = who;
                fx._enable_fx = on_fx;
                fx._disable_fx = off_fx;
                fx.enabled = true;
            }
        }

        private void Awake()
        {
            // Disabling here stops Unity's first OnEnable from running before _who and the effect
            // ids are assigned. Setting enabled in SetFx then triggers OnEnable with the fields
            // filled in.
            this.enabled = false;
        }

        private void OnEnable()
        {
            if (this._who != null)
            {
                this._who.PlayFx(this._enable_fx);
            }
        }

        /// <summary>
        /// Unity calls this when the component or its GameObject is disabled, including just before
        /// destruction.
        /// </summary>
        private void OnDisable()
        {
            if (this._who != null)
            {
                this._who.PlayFx(this._disable_fx);
            }
        }
    }

    /// <summary>
    /// 用于单位目标的提示
    /// </summary>
    public class PlanetTargetHint : MonoBehaviour
    {
        private int _color;
        private string _decalName;
        private float _expand;
        private float _rotateSpeed;
        private float _scaleSpeed;

        private PlanetAtmosphere _atom;
        private PlanetDecal _decal;
        private PlanetSoldier _who;

        /// <summary>
        /// 目标环绕的贴花
        /// </summary>
        public PlanetDecal decal_t { get { return this._decal; } }

        /// <summary>
        /// Builds a hint with expand 1, rotate speed 0.2 and scale speed 1, but sets no target
        /// until SetTarget is called. Returns null when gameObject is null.
        /// </summary>
        public static PlanetTargetHint CreateTargetHint(GameObject gameObject, string name, int rgb)
        {
            if (gameObject != null)
            {
                PlanetTargetHint hint = gameObject.AddComponent<PlanetTargetHint>();
                hint._color = rgb;
                hint._expand = 1f;
                hint._rotateSpeed = 0.2f;
                hint._scaleSpeed = 1f;
                hint._decalName = name;
                return hint;
            }
            return null;
        }

        /// <summary>
        /// 设置目标
        /// </summary>
        /// <param name="value">目标单位</param>
        public bool SetTarget(PlanetSoldier value)
        {
            // Passing the soldier already set does nothing and returns false. Otherwise the old
            // target is fully unhooked before the new one is hooked; a null value just clears the
            // hint.
            if (this._who != value)
            {
                this.OnHintDisabled();
                this._who = value;
                this.OnHintEnabled();
                return true;
            }
            return false;
        }

        private void OnHintEnabled()
        {
            if (this._who != null)
            {
                _atom = this._who.scene.atmosphere;
                this._who.SetOutline(true);
                // Every subscription made here has a matching removal in OnHintDisabled, and the
                // two lists must stay in step.
                this._who.Register2("Die", _who_Die, true);
                this._who.Register0("VisibilityChanged", _who_VisibilityChanged);
                // Called once directly so that a target already visible gets its decal at once,
                // not only at the next visibility change.
                this._who_VisibilityChanged();
            }
        }

        /// <summary>
        /// A dying target clears the hint and resets _who to null, so a later SetTarget with any
        /// soldier proceeds normally.
        /// </summary>
        void _who_Die(object sender, object args)
        {
            OnHintDisabled();
        }

        private void OnHintDisabled()
        {
            if (this._who != null)
            {
                this._who.SetOutline(false);
                this._who.Unregister2("Die", _who_Die);
                this._who.Unregister0("VisibilityChanged", _who_VisibilityChanged);
                this._who.PositionChanged -= _who_PositionChanged;
                // _atom is the atmosphere captured in OnHintEnabled, so the decal is hidden
                // through the same atmosphere that showed it.
                this._atom.HideDecal(ref this._decal);
                this._who = null;
            }
        }

        private void OnDestroy()
        {
            OnHintDisabled();
        }

        void _who_VisibilityChanged()
        {
            // At most one decal exists at a time. The position handler is attached only when the
            // decal is actually created and removed when it is hidden, so it is never subscribed
            // without a decal.
            if (this._who.finalVisible)
            {
                if (this._decal == null && this._decalName != null)
                {
                    // Decal size follows the target's radius. For example, radius 2 with expand 1
                    // gives 2.
                    float sc = this._who.radius * this._expand;
                    this._decal = this._atom.ShowDecal(this._decalName, Utils.ColorEx.RGB(this._color), sc, 4.101f, false);
                    if (this._decal != null)
                    {
                        this._decal.rotateSpeed = this._rotateSpeed;
                        this._decal.scaleSpeed = this._scaleSpeed;
                        this._decal.scaleRange = 0.2f;
                        this._decal.SetPosition2d(this._who.position2d);
                        this._who.PositionChanged += _who_PositionChanged;
                    }
                }
            }
            else if (this._decal != null)
            {
                this._who.PositionChanged -= _who_PositionChanged;
                this._atom.HideDecal(ref this._decal);
            }
        }

        /// <summary>
        /// Only subscribed while a decal is shown; it moves the decal to the soldier's current
        /// plane position.
        /// </summary>
        void _who_PositionChanged(object sender, System.EventArgs e)
        {
            Vector3 pos2d = this._who.position2d;
            if (this._decal != null)
            {
                this._decal.SetPosition2d(pos2d);
            }
        }
    }
}
