/*
 * Shows floating numbers and text, such as damage, healing and energy, above soldiers using pooled
 * UI Text instances cloned from template. The static Emit helpers compute a point above the
 * soldier and format the value. They go through _Emit, which needs both the 3D camera and the
 * singleton _g; _g is set in Awake and cleared in OnDestroy. Emit2D takes an instance from the
 * pool or clones a new one, restarts its alpha, position and scale tweens with curves and colors
 * picked by emit type and critical flag, and after lifeTime returns it to the pool or destroys it.
 * The static Set methods restyle the singleton's scale ranges and colors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ME.Media.Helper;
using ME.Entity;
using ME.Utils;

namespace ME.Media.UI
{
    public class FloatLabelEmitter : MonoBehaviour, IMemoryApartment
    {
        /// <summary>
        /// Distance the label travels past offset; _Emit always passes this value as the length.
        /// </summary>
        public float defaultLength = 100f;
        /// <summary>
        /// Distance from the emit point at which the movement tween starts.
        /// </summary>
        public float offset = 20f;
        /// <summary>
        /// Multiplier applied to both the random final scale and the fixed 0.25 starting scale.
        /// </summary>
        public float scale = 1f;

        /// <summary>
        /// Seconds an instance stays out before it is handed to _Delete.
        /// </summary>
        public float lifeTime = 1.5f;
        /// <summary>
        /// Maximum number of inactive instances kept; any extra returned instance is destroyed.
        /// </summary>
        public int poolSize = 10;

        public float minAngle = -120f;
        public float maxAngle = 120;

        public int fontSize = 24;

        public GameObject template;
        /// <summary>
        /// Min (x) and max (y) for the random final scale of critical labels, before multiplying by
        /// scale.
        /// </summary>
        public Vector2 criticalScale = new Vector2(2.4f, 3.2f);
        /// <summary>
        /// Min (x) and max (y) for the random final scale of normal labels.
        /// </summary>
        public Vector2 normalScale = new Vector2(0.8f, 1.2f);

        public Color damageTopColor = new Color32(255, 0, 0, 255);
        public Color damageBottomColor = new Color32(255, 122, 0, 255);
        /// <summary>
        /// damageColor and damageOutlineColor are applied to non-critical Strike labels.
        /// </summary>
        public Color damageColor = new Color32(255, 255, 0, 255);
        public Color damageOutlineColor = new Color32(51, 51, 51, 255);

        public Color damageBigTopColor = new Color32(255, 0, 0, 255);
        public Color damageBigBottomColor = new Color32(255, 122, 0, 255);
        /// <summary>
        /// damageBigColor and damageBigOutlineColor are applied to critical Strike labels.
        /// </summary>
        public Color damageBigColor = new Color32(255, 102, 0, 255);
        public Color damageBigOutlineColor = new Color32(153, 0, 0, 255);

        public Color hurtTopColor = new Color32(255, 213, 0, 255);
        public Color hurtBottomColor = new Color32(255, 239, 155, 255);
        /// <summary>
        /// Non-critical labels that are neither Strike nor Healing (Striken, Pean, Energy) use
        /// hurtColor and hurtOutlineColor.
        /// </summary>
        public Color hurtColor = new Color32(255, 255, 255, 255);
        public Color hurtOutlineColor = new Color32(26, 26, 26, 255);

        public Color hurtBigTopColor = new Color32(255, 213, 0, 255);
        public Color hurtBigBottomColor = new Color32(255, 239, 155, 255);
        /// <summary>
        /// Critical labels that are neither Strike nor Healing use the hurtBig colors.
        /// </summary>
        public Color hurtBigColor = new Color32(255, 194, 34, 255);
        public Color hurtBigOutlineColor = new Color32(26, 26, 26, 255);

        public Color healTopColor = new Color32(0, 255, 76, 255);
        public Color healBottomColor = new Color32(255, 162, 35, 255);
        public Color healColor = new Color32(255, 255, 255, 255);
        public Color healOutlineColor = new Color32(26, 26, 26, 255);

        public Color healBigTopColor = new Color32(0, 255, 76, 255);
        public Color healBigBottomColor = new Color32(255, 162, 35, 255);
        public Color healBigColor = new Color32(0, 255, 0, 255);
        public Color healBigOutlineColor = new Color32(26, 26, 26, 255);

        /// <summary>
        /// Singleton set by Awake; a later emitter's Awake replaces it, and OnDestroy clears it.
        /// </summary>
        private static FloatLabelEmitter _g;
        public static FloatLabelEmitter g { get { return _g; } }

        /// <summary>
        /// The four curves are built once in Awake and shared by every label.
        /// </summary>
        private AnimationCurve _normalPositionCurve;
        private AnimationCurve _normalScaleCurve;
        private AnimationCurve _criticalPositionCurve;
        private AnimationCurve _criticalScaleCurve;

        /// <summary>
        /// Inactive instances waiting for reuse; _New takes from the head and _Delete adds at the
        /// tail.
        /// </summary>
        private LinkedList<GameObject> _pool = new LinkedList<GameObject>();

        public static void SetScale(float scale, float critScale)
        {
            if (_g != null)
            {
                // Both ends of each range are set to the same value, which removes the random
                // spread: SetScale(1, 2.5) with scale 1 gives every normal label a final scale of
                // 1 and every critical label 2.5.
                _g.normalScale = new Vector2(scale, scale);
                _g.criticalScale = new Vector2(critScale, critScale);
            }
        }
            
        public static void SetHurt(uint color)
        {
            if (_g != null)
            {
                // Only the non-critical hurt colors change; the outline and the hurtBig colors
                // keep their values.
                _g.hurtTopColor = _g.hurtBottomColor = _g.hurtColor = ColorEx.ARGB(color);
            }
        }

        public static void SetDamage(uint color, uint outlineColor)
        {
            if (_g != null)
            {
                // Affects non-critical Strike labels only; critical Strike labels are restyled by
                // SetCrit.
                _g.damageTopColor = _g.damageBottomColor = Color.white;

                _g.damageColor = ColorEx.ARGB(color);
                _g.damageOutlineColor = ColorEx.ARGB(outlineColor);
            }
        }

        public static void SetHeal(uint color, uint outlineColor)
        {
            if (_g != null)
            {
                // Unlike SetDamage, this restyles both normal and critical healing labels with the
                // same color and outline.
                _g.healBigTopColor = _g.healBigBottomColor = Color.white;

                _g.healTopColor = _g.healBottomColor = Color.white;
                _g.healOutlineColor = ColorEx.ARGB(outlineColor);


                _g.healBigColor = _g.healColor = ColorEx.ARGB(color);
                _g.healBigOutlineColor = ColorEx.ARGB(outlineColor);
            }
        }

        public static void SetCrit(uint color, uint outlineColor)
        {
            if (_g != null)
            {
                // Affects only critical Strike labels (the damageBig colors).
                _g.damageBigTopColor = _g.damageBigBottomColor = Color.white;

                _g.damageBigColor = ColorEx.ARGB(color);
                _g.damageBigOutlineColor = ColorEx.ARGB(outlineColor);
            }
        }

        void Awake()
        {
            _g = this;

            // Covers 80% of the travel by 60% of the tween, then eases over the rest.
            _normalPositionCurve = new AnimationCurve(
                new Keyframe() { tangentMode = 0, time = 0.0f, value = 0.0f },
                new Keyframe() { tangentMode = 0, time = 0.6f, value = 0.8f },
                new Keyframe() { tangentMode = 0, time = 1f, value = 1f }
                );

            // The curve value rises from 0 to 1 by 0.2, returns to 0 by 0.4 and stays there, so
            // the scale effect peaks early.
            _normalScaleCurve = new AnimationCurve(
                new Keyframe() { tangentMode = 0, time = 0.0f, value = 0.0f },
                new Keyframe() { tangentMode = 0, time = 0.2f, value = 1f },
                new Keyframe() { tangentMode = 0, time = 0.4f, value = 0.0f },
                new Keyframe() { tangentMode = 0, time = 1f, value = 0.0f }
                );

            // Holds at 0 until 0.4, so critical labels stay in place first and only then move.
            _criticalPositionCurve = new AnimationCurve(
                new Keyframe() { tangentMode = 0, time = 0.0f, value = 0.0f },
                new Keyframe() { tangentMode = 0, time = 0.4f, value = 0.0f },
                new Keyframe() { tangentMode = 0, time = 0.6f, value = 0.8f },
                new Keyframe() { tangentMode = 0, time = 1f, value = 1f }
                );

            // Holds at 1 until 0.4 while the label is stationary, then falls to 0 by 0.6 as the
            // movement begins.
            _criticalScaleCurve = new AnimationCurve(
                new Keyframe() { tangentMode = 0, time = 0.0f, value = 1.0f },
                new Keyframe() { tangentMode = 0, time = 0.4f, value = 1f },
                new Keyframe() { tangentMode = 0, time = 0.6f, value = 0f },
                new Keyframe() { tangentMode = 0, time = 1f, value = 0.0f }
                );

            // Registration is undone in OnDestroy.
            GameMonitor.AddMemoryApartment(this);
        }

        void OnDestroy()
        {
            // With _g null, every static helper does nothing and the Emit helpers return false.
            _g = null;

            GameMonitor.RemoveMemoryApartment(this);
        }

        public void OnMemorySuppress(EMemoryDrainType type)
        {
        }

        /// <summary>
        /// Destroys each pooled instance, skipping entries already destroyed, then empties the
        /// list; instances currently on screen are not in the pool and are not touched.
        /// </summary>
        public void Clear()
        {
            var iter = _pool.First;

            while (iter != null)
            {
                var item = iter.Value;

                if (item != null)
                {
                    DestroyImmediate(item);
                }

                iter = iter.Next;
            }

            _pool.Clear();
        }

        public static bool EmitPean(PlanetSoldier who, float value)
        {
            if (who != null)
            {
                // The label point is the soldier's 3D position raised by its clearance.
                Vector3 point = who.position3d + new Vector3(0f, who.clearance, 0f);
                // CeilToInt rounds up before formatting, so 12.1 becomes "13".
                return _Emit(point, Mathf.CeilToInt(value).ToString(), EEmitType.Pean, false);
            }
            return false;
        }

        public static bool EmitEnergy(PlanetSoldier who, float value)
        {
            if (who != null)
            {
                Vector3 point = who.position3d + new Vector3(0f, who.clearance, 0f);
                return _Emit(point, Mathf.CeilToInt(value).ToString(), EEmitType.Energy, false);
            }
            return false;
        }

        public static bool EmitDamageStrike(PlanetSoldier who, float hitPoint, bool isCritical)
        {
            if (who != null)
            {
                // A positive hitPoint is shown as Healing; zero or negative is shown as Strike.
                if (hitPoint > 0)
                {
                    Vector3 point = who.position3d + new Vector3(0f, who.clearance, 0f);
                    return _Emit(point, Mathf.CeilToInt(hitPoint).ToString(), EEmitType.Healing, isCritical);
                }
                else
                {
                    // 只给客户端参战玩家看负数
                    if (!who.isMain)
                    {
                        // Only the main soldier sees a negative number: for others, -12.3 becomes
                        // 12.3 and rounds up to "13"; for the main soldier, -12.3 rounds up to
                        // "-12".
                        hitPoint = Mathf.Abs(hitPoint);
                    }

                    Vector3 point = who.position3d + new Vector3(0f, who.clearance, 0f);
                    return _Emit(point, Mathf.CeilToInt(hitPoint).ToString(), EEmitType.Strike, isCritical);
                }

            }
            return false;
        }

        public static bool EmitDamageStriken(PlanetSoldier who, float hitPoint, bool isCritical)
        {
            if (who != null)
            {
                // Same split as EmitDamageStrike, except that non-positive values are shown as
                // Striken.
                if (hitPoint > 0)
                {
                    Vector3 point = who.position3d + new Vector3(0f, who.clearance, 0f);
                    return _Emit(point, Mathf.CeilToInt(hitPoint).ToString(), EEmitType.Healing, isCritical);
                }
                else
                {
                    if (!who.isMain)
                    {
                        hitPoint = Mathf.Abs(hitPoint);
                    }

                    Vector3 point = who.position3d + new Vector3(0f, who.clearance, 0f);
                    return _Emit(point, Mathf.CeilToInt(hitPoint).ToString(), EEmitType.Striken, isCritical);
                }

            }
            return false;
        }

        /// <summary>
        /// Text labels are never critical and always use the Strike styling.
        /// </summary>
        public static bool EmitTextStrike(PlanetSoldier who, string text)
        {
            if (who != null)
            {
                Vector3 point = who.position3d + new Vector3(0f, who.clearance, 0f);
                return _Emit(point, text, EEmitType.Strike, false);
            }
            return false;
        }

        public static bool EmitTextStriken(PlanetSoldier who, string text)
        {
            if (who != null)
            {
                Vector3 point = who.position3d + new Vector3(0f, who.clearance, 0f);
                return _Emit(point, text, EEmitType.Striken, false);
            }
            return false;
        }

        /// <summary>
        /// Returns true once the singleton and camera exist; Emit2D has no failure path to report.
        /// The camera is only checked, not used.
        /// </summary>
        public static bool _Emit(Vector3 position, string text, EEmitType emitType, bool isCritical)
        {
            var camera = GameInstance.cam3d;
            if (camera != null && _g != null)
            {
                _g.Emit2D(position, text, emitType, isCritical, _g.defaultLength);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the head of the pool and reactivates it; a head entry that has already been
        /// destroyed is dropped, and a new clone is made instead.
        /// </summary>
        private GameObject _New()
        {
            var iter = _pool.First;

            while (iter != null)
            {
                var item = iter.Value;

                _pool.RemoveFirst();

                if (item != null)
                {
                    item.SetActive(true);

                    return item;
                }

                iter = iter.Next;
            }

            var obj = Instantiate<GameObject>(template);
            // The clone keeps the template's name and is placed under the emitter, on the
            // emitter's layer.
            obj.name = template.name;

            obj.transform.SetParent(transform);
            obj.layer = gameObject.layer;
            obj.SetActive(true);

            return obj;
        }

        private void _Delete(GameObject inst)
        {
            // With poolSize 10 and 10 already pooled, the returned instance is destroyed rather
            // than kept.
            if (_pool.Count < poolSize)
            {
                inst.SetActive(false);
                _pool.AddLast(inst);
            }
            else
            {
                DestroyImmediate(inst);
            }
        }

        /// <summary>
        /// point is used directly as the tween position, with offset and length added along the
        /// chosen direction.
        /// </summary>
        public void Emit2D(Vector3 point, string text, EEmitType emitType, bool isCritical, float length)
        {
            var instance = _New();

            var label = instance.GetComponent<Text>();
            var outline = instance.GetComponent<Outline>();

            if (label != null)
            {
                var alpha = instance.GetComponent<UguiTweenTextAlpha>();
                var movement = instance.GetComponent<UguiTweenPosition>();
                var scale = instance.GetComponent<TweenScale>();

                // fontSize and text are reset on every emit because pooled instances keep their
                // previous values.
                label.fontSize = fontSize;
                label.text = text;

                if (alpha != null)
                {
                    alpha.ResetToBeginning();
                    alpha.enabled = true;
                }

                if (movement != null)
                {
                    // Strike, Striken and Healing labels rise; Pean moves right and Energy moves
                    // down. With offset 20 and length 100, an upward label tweens from
                    // point+(0,20,0) to point+(0,120,0).
                    var direction = Vector3.up;
                    switch (emitType)
                    {
                        case EEmitType.Pean:
                            direction = Vector3.right;
                            break;
                        case EEmitType.Energy:
                            direction = Vector3.down;
                            break;
                    }

                    movement.animationCurve = isCritical ? _criticalPositionCurve : _normalPositionCurve;
                    movement.from = point + direction * offset;
                    movement.to = point + direction * (offset + length);
                    movement.ResetToBeginning();
                    movement.enabled = true;
                }

                // Unity's bool conversion makes this false for a missing or destroyed TweenScale;
                // label colors are set only inside this block.
                if (scale)
                {
                    scale.animationCurve = isCritical ? _criticalScaleCurve : _normalScaleCurve;

                    scale.ResetToBeginning();

                    if (isCritical)
                    {
                        // With the default range 2.4 to 3.2 and scale 1, the final scale is
                        // between 2.4 and 3.2, starting from 0.25.
                        float finalScale = UnityEngine.Random.Range(this.criticalScale.x, this.criticalScale.y) * this.scale;

                        scale.from = new Vector2(0.25f, 0.25f) * this.scale;
                        scale.to = new Vector2(finalScale, finalScale);

                        // Healing uses the healBig colors, Strike uses damageBig, and every other
                        // type uses hurtBig.
                        if (emitType == EEmitType.Healing)
                        {
                            label.color = healBigColor;
                            outline.effectColor = healBigOutlineColor;
                        }
                        else if (emitType == EEmitType.Strike)
                        {
                            label.color = damageBigColor;
                            outline.effectColor = damageBigOutlineColor;
                        }
                        else
                        {
                            label.color = hurtBigColor;
                            outline.effectColor = hurtBigOutlineColor;
                        }
                    }
                    else
                    {
                        float finalScale = UnityEngine.Random.Range(this.normalScale.x, this.normalScale.y) * this.scale;

                        if (emitType == EEmitType.Healing)//恢复的的起始值为最终值的一半 （恢复比较大，从小变大动画看起来会太夸张）
                        {
                            // Healing starts at half its final size: a final scale of 1.0 starts
                            // at 0.5.
                            scale.from = new Vector3(finalScale * 0.5f, finalScale * 0.5f, finalScale * 0.5f);
                            scale.to = new Vector3(finalScale, finalScale, finalScale);

                            label.color = healColor;
                            outline.effectColor = healOutlineColor;
                        }
                        else
                        {
                            // Other non-critical labels start at 0.25 times scale and grow to the
                            // random final scale.
                            scale.from = new Vector2(0.25f, 0.25f) * this.scale;
                            scale.to = new Vector3(finalScale, finalScale, finalScale);

                            if (emitType == EEmitType.Strike)
                            {
                                label.color = damageColor;
                                outline.effectColor = damageOutlineColor;
                            }
                            else
                            {
                                label.color = hurtColor;
                                outline.effectColor = hurtOutlineColor;
                            }
                        }
                    }

                    scale.enabled = true;
                }
            }

            // Registers a lifeTime callback on the instance that hands it to _Delete, which pools
            // or destroys it.
            WaitForAction.Setup(lifeTime, instance, (GameObject self) =>
            {
                _Delete(self);
            });
        }
    }
}
