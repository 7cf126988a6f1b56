/*
 * Turns a player's click on the battlefield into an action for the main soldier. A click first
 * tries a ranged spell at the clicked 2D point; if none is used, it keeps, restarts or replaces
 * the first attack skill, or moves the soldier toward the point. A retarget that fails or a plain
 * move shows a reusable click marker and plays a sound. Awake and Start only defer to the base
 * controller.
 */
using System;
using System.Collections;
using UnityEngine;
using ME.Media.Fx;
using ME.Scene;
using LuaInterface;
using UnityEngine.EventSystems;

namespace ME.Entity
{
    [LuaBind]
    public class GuideController : BattleController
    {
        protected override void Awake()
        {
            base.Awake();
        }
        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Waits three seconds, then calls Ready on the scene.
        /// </summary>
        IEnumerator _Delay()
        {
            yield return new WaitForSeconds(3);
            _scene.Ready();
        }

        protected override void OnPlayerClick(PointerEventData eventData, Vector3 wrap2d, Vector3 pos3d)
        {
            PlanetRepresent represent = _scene.represent;

            PlanetSoldier player = _bPlayer.GetMainSoldier();
            if (player != null)
            {
                // Dead or managed soldiers ignore clicks entirely.
                if (player.isDead)
                {
                    return;
                }
                if (player.isManaged)
                {
                    return;
                }

                ESkillUseResult result = player.UseSpellWithRangeAt(wrap2d);
                // Any result other than Null means a spell took the click, so no attack or move
                // follows.
                if(result != ESkillUseResult.Null)
                {
                    return;
                }

                Skill skill = player.shapes.GetAttack(0);
                bool setTarget = true;
                // Radius around the click used to pick a target for the attack skill.
                float range = 1.5f;
                if (skill != null && skill.isCasting)
                {
                    PlanetSoldier tgt = skill.TryGetTarget(wrap2d, range);
                    // If the attack being cast already targets the soldier found near the click,
                    // the click is ignored so the cast is not restarted.
                    if (skill.target.CompareTo(tgt))
                    {
                        setTarget = false;
                    }
                }

                if (setTarget)
                {
                    // The current skill must be cancelled before a new attack or move is set; if
                    // cancelling fails, nothing changes.
                    bool cancelSkillResult = player.shapes.Cancel();
                    if (cancelSkillResult)
                    {
                        if (skill != null)
                        {
                            var useResult = skill.UseAt(wrap2d, range);
                            // On Pass, threats are cleared so the chosen skill drives the soldier,
                            // and the early return means attack clicks show no marker.
                            if (useResult == ESkillUseResult.Pass)
                            {
                                player.threats.Clear();
                                player.SetIntentSkill(skill, true);
                                return;
                            }
                            else
                            {
                                // A failed use discards the skill and falls back to walking to the
                                // clicked point.
                                skill.Discard();
                                player.SetIntentPoint(wrap2d);
                            }
                        }
                        else
                        {
                            player.SetIntentPoint(wrap2d);
                        }

                        PlayMouseFx(represent, wrap2d);
                    }
                    else
                    {
                        GameLog.Verbose(ELogCat.Scene, "无法打断当前技能");
                        setTarget = false;
                    }
                }
            }
            else
            {
                GameLog.Verbose(ELogCat.Player, "角色不存在或操作锁定");
            }
        }

        void PlayMouseFx(PlanetRepresent represent, Vector3 wrap2d)
        {
            // The marker is created once and reused by later clicks.
            if (_mouseHint == null)
            {
                _mouseHint = PlanetStaticFx.CreateStaticFx(_scene, "battlefx/zuobiao");
                _mouseHint.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                _mouseHint.layerName = "MEProjector";
            }

            _mouseHint.enabled = true;
            _mouseHint.SetPosition2d(wrap2d);

            if (_mouseHint != null)
            {
                Animator animator = _mouseHint.GetComponentInChildren<Animator>();
                if (animator != null)
                {
                    // Normalized time 0 restarts the animation on every click.
                    animator.Play("zuobiao", -1, 0f);
                }
            }

            GameAudio.PlayByName("点击地面");
        }
    }
}
