/*
 * Drives a Unity Animation component for one actor by resolving clip names or ids through an
 * AnimationSheet, and remembers each accepted request as an AnimationPlayInfo record. Play and
 * CrossFade store the record first and then apply it, so requests made before any model instance
 * exists are kept and reported as success. ReplaceInstance binds the Animation found under a new
 * instance and replays the records that have not run out. The enabled and timeScale setters push
 * changes to the states named by the records. StopSameLayer versus any other play mode decides how
 * many older records survive a new request.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ME.Media.Actor
{
    public class AnimationActor : IAnimationActor
    {
        private AnimationSheet _animSheet;
        private Animation _animation;
        private bool _enabled;
        /// <summary>
        /// _timeScale is added to 1 in every speed formula. Its default of 0 means normal speed, 1
        /// doubles the speed, and -1 or less stops the clip because the result is clamped to 0.
        /// </summary>
        private float _timeScale;
        /// <summary>
        /// Requests accepted since the last stop, in the order they were made. ReplaceInstance
        /// replays from this list.
        /// </summary>
        private List<AnimationPlayInfo> _playingInfo = new List<AnimationPlayInfo>();

        public AnimationActor(AnimationSheet animSheet)
        {
            _animSheet = animSheet;
        }

        public AnimationSheet animSheet => _animSheet;

        public bool enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                // The handlers run only on a real change, and the flag starts false.
                if (_enabled != value)
                {
                    _enabled = value;
                    if (_enabled)
                    {
                        _OnEnable();
                    }
                    else
                    {
                        _OnDisable();
                    }
                }
            }
        }

        public float timeScale
        {
            get
            {
                return _timeScale;
            }
            set
            {
                if (_timeScale != value)
                {
                    _timeScale = value;
                    _OnTimeScaleChanged();
                }
            }
        }

        /// <summary>
        /// Null until ReplaceInstance finds an Animation component.
        /// </summary>
        public Animation GetRef()
        {
            return _animation;
        }

        /// <summary>
        /// Existing records keep their old AnimationInfo, and only later lookups use the new sheet.
        /// </summary>
        public void ReplaceSheet(AnimationSheet animSheet)
        {
            if (_animSheet != animSheet)
            {
                _animSheet = animSheet;
            }
        }

        public AnimationInfo GetAnimInfoByName(string clipName, string context)
        {
            return _animSheet == null || string.IsNullOrEmpty(clipName)
                ? null
                : _animSheet.GetAnimationInfo(clipName, context);
        }

        public AnimationInfo GetAnimInfoById(int clipId)
        {
            return _animSheet != null ? _animSheet.GetAnimationInfo(clipId) : null;
        }

        public int GetInfoCount_Internal()
        {
            return _playingInfo.Count;
        }

        /// <summary>
        /// The index must be below GetInfoCount_Internal, and the record comes back as a struct
        /// copy.
        /// </summary>
        public AnimationPlayInfo GetInfoByIndex_Internal(int index)
        {
            return _playingInfo[index];
        }

        public AnimationState GetStateByName(string name)
        {
            return _animation != null ? _animation[name] : null;
        }
        public AnimationClip GetClipByName(string name)
        {
            var state = _animation != null ? _animation[name] : null;
            return state != null ? state.clip : null;
        }

        private void _OnEnable()
        {
            if (_animation != null)
            {
                _animation.enabled = true;
                // Only the states named by records are toggled, together with the component
                // itself.
                for (int i = _playingInfo.Count, j = 0; j < i; ++j)
                {
                    var p = _playingInfo[j];
                    var state = _animation[p.anim];
                    if (state != null)
                    {
                        state.enabled = true;
                    }
                }
            }
        }

        private void _OnDisable()
        {
            if (_animation != null)
            {
                _animation.enabled = false;
                for (int i = _playingInfo.Count, j = 0; j < i; ++j)
                {
                    var p = _playingInfo[j];
                    var state = _animation[p.anim];
                    if (state != null)
                    {
                        state.enabled = false;
                    }
                }
            }
        }

        private void _OnTimeScaleChanged()
        {
            if (_animation != null)
            {
                for (int i = _playingInfo.Count, j = 0; j < i; ++j)
                {
                    var p = _playingInfo[j];
                    var state = _animation[p.anim];
                    if (state != null)
                    {
                        // Example: record speed 1, sheet speed 1.5 and timeScale 0.2 give 1 × 1.5
                        // × 1.2 = 1.8.
                        state.speed = Mathf.Max(0, p.speed * p.animInfo.speed * (1f + _timeScale));
                    }
                }
            }
        }

        public bool Play(string clipName, string context, float speed, float lenght, PlayMode playMode)
        {
            // An empty name, a missing sheet or an unknown clip returns false without recording
            // anything.
            if (string.IsNullOrEmpty(clipName) || _animSheet == null)
                return false;
            var animInfo = _animSheet.GetAnimationInfo(clipName, context);
            if (animInfo == null)
                return false;
            return _Play(animInfo, speed, lenght, playMode, false);
        }

        public bool Play(int clipId, float speed, float lenght, PlayMode playMode)
        {
            // Clip id 0 is treated as no clip.
            if (clipId == 0 || _animSheet == null)
                return false;
            var animInfo = _animSheet.GetAnimationInfo(clipId);
            if (animInfo == null)
                return false;
            return _Play(animInfo, speed, lenght, playMode, false);
        }

        public bool CrossFade(string clipName, string context, float speed, float lenght, float fade, PlayMode playMode)
        {
            if (string.IsNullOrEmpty(clipName) || _animSheet == null)
                return false;
            var animInfo = _animSheet.GetAnimationInfo(clipName, context);
            if (animInfo == null)
                return false;
            return _CrossFade(animInfo, speed, lenght, fade, playMode, false);
        }

        public bool CrossFade(int clipId, float speed, float lenght, float fade, PlayMode playMode)
        {
            if (clipId == 0 || _animSheet == null)
                return false;
            var animInfo = _animSheet.GetAnimationInfo(clipId);
            if (animInfo == null)
                return false;
            return _CrossFade(animInfo, speed, lenght, fade, playMode, false);
        }

        private bool _Play(AnimationInfo animInfo, float speed, float length, PlayMode playMode, bool restoring)
        {
            // Restoring calls come from ReplaceInstance while it iterates _playingInfo. They must
            // not record again, or the list would change under that loop.
            if (!restoring)
            {
                _SavePlayingInfo(animInfo, speed, length, 0, playMode);
            }

            // Without a component, the request stays recorded and true is returned, so
            // ReplaceInstance can apply it later.
            if (_animation != null)
            {
                // An inactive object returns false, yet the record made above remains.
                if (!_animation.gameObject.activeInHierarchy)
                    return false;

                var anim = _animation[animInfo.anim];
                if (anim != null)
                {
                    anim.wrapMode = animInfo.wrapMode;
                    anim.layer = animInfo.layer;
                    // Stretches the clip to the requested length: speed 1, clip 2s, length 4 gives
                    // speed 1 × 2/4 = 0.5.
                    if (length != 0 && anim.length != 0)
                    {
                        anim.speed = Mathf.Max(0, speed * animInfo.speed * (1 + _timeScale)) * anim.length / length;
                    }
                    else
                    {
                        anim.speed = Mathf.Max(0, speed * animInfo.speed * (1 + _timeScale));
                    }
                    // The state takes the component's enabled flag, matching what _OnEnable and
                    // _OnDisable set.
                    anim.enabled = _animation.enabled;
                    _animation.Play(animInfo.anim, playMode);
                    return true;
                }

                return false;
            }

            return true;
        }

        private bool _CrossFade(AnimationInfo animInfo, float speed, float length, float fade, PlayMode playMode, bool restoring)
        {
            if (!restoring)
            {
                _SavePlayingInfo(animInfo, speed, length, fade, playMode);
            }

            if (_animation != null)
            {
                if (_animation.gameObject.activeInHierarchy)
                {
                    var anim = _animation[animInfo.anim];
                    if (anim != null)
                    {
                        // A negative fade means the sheet's fade for this clip. The record keeps
                        // the negative value, so ReplaceInstance sees a nonzero fade and restores
                        // the clip by cross-fade as well.
                        if (fade < 0)
                        {
                            fade = animInfo.fade;
                        }
                        anim.wrapMode = animInfo.wrapMode;
                        anim.layer = animInfo.layer;
                        if (length != 0 && anim.length != 0)
                        {
                            anim.speed = Mathf.Max(0, speed * animInfo.speed * (1 + _timeScale)) * anim.length / length;
                        }
                        else
                        {
                            anim.speed = Mathf.Max(0, speed * animInfo.speed * (1 + _timeScale));
                        }
                        anim.enabled = _animation.enabled;
                        _animation.CrossFade(animInfo.anim, fade);
                        return true;
                    }
                }
                return false;
            }
            return true;
        }

        public void ReplaceInstance(GameObject new_instance)
        {
            if (new_instance != null)
            {
                // The new component replaces the old reference, or leaves it null if none is
                // found. In that case later requests are only recorded.
                _animation = new_instance.GetComponentInChildren<Animation>();
                if (_animation != null)
                {
                    _animation.Stop();
                    // AlwaysAnimate keeps the component animating even when its renderers are not
                    // visible.
                    _animation.cullingType = AnimationCullingType.AlwaysAnimate;
                    for (int i = _playingInfo.Count, j = 0; j < i; ++j)
                    {
                        var playInfo = _playingInfo[j];
                        var animInfo = playInfo.animInfo;
                        var wmode = animInfo.wrapMode;
                        // Only one-shot clips with a positive speed or length are checked for
                        // expiry. Looping, ping-pong and clamp-forever clips are never skipped by
                        // this check.
                        if (wmode != WrapMode.Loop &&
                            wmode != WrapMode.PingPong &&
                            wmode != WrapMode.ClampForever &&
                            (playInfo.speed > 0 || playInfo.length > 0))
                        {
                            var anim = _animation[animInfo.anim];
                            if (anim != null)
                            {
                                // The end time is start plus length when a length is given, and
                                // otherwise start plus clip length divided by speed. Example: a 2
                                // s clip started at 10 s with length 0 and speed 0.5 ends at 14 s,
                                // so at 15 s it is skipped. Skipped records stay in the list.
                                if (playInfo.length != 0)
                                {
                                    if (Time.time > playInfo.time + playInfo.length)
                                        continue;
                                }
                                else if (Time.time > playInfo.time + anim.length / playInfo.speed)
                                    continue;
                            }
                        }
                        // CrossFade requests made with fade 0 are replayed through Play.
                        if (playInfo.fade == 0)
                        {
                            _Play(animInfo, playInfo.speed, playInfo.length, playInfo.playMode, true);
                        }
                        else
                        {
                            _CrossFade(animInfo, playInfo.speed, playInfo.length, playInfo.fade, playInfo.playMode, true);
                        }
                    }
                }
            }
        }

        public void StopAnimation()
        {
            if (_animation != null)
            {
                _animation.Stop();
            }
            // Records are cleared even without a component, so a later ReplaceInstance replays
            // nothing.
            _playingInfo.Clear();
        }

        public void StopAnimation(string clipName)
        {
            if (_animSheet == null || string.IsNullOrEmpty(clipName))
                return;
            // Records are matched by sheet clip name, so every record with this name is stopped,
            // context overrides included.
            _StopAnimation(clipName);
        }

        public void StopAnimation(int clipId)
        {
            if (_animSheet == null || clipId == 0)
                return;
            var animInfo = _animSheet.GetAnimationInfo(clipId);
            // The id is turned into its clip name, so other records sharing that name are stopped
            // too.
            if (animInfo != null)
                _StopAnimation(animInfo.name);
        }

        private void _StopAnimation(string clipName)
        {
            // j advances only when nothing is removed, because RemoveAt shifts the next record
            // into slot j. i shrinks along with the list.
            for (int i = _playingInfo.Count, j = 0; j < i;)
            {
                var p = _playingInfo[j];
                if (p.name == clipName)
                {
                    if (_animation != null)
                    {
                        var state = _animation[p.anim];
                        if (state != null)
                        {
                            // Stop is called only when the component has a state for the clip.
                            _animation.Stop(p.anim);
                        }
                    }
                    _playingInfo.RemoveAt(j);
                    --i;
                }
                else
                {
                    ++j;
                }
            }
        }

        /// <summary>
        /// Only forgets the records on this layer; their states are not stopped here.
        /// </summary>
        private void _Remove(int layer)
        {
            for (int i = _playingInfo.Count, j = 0; j < i;)
            {
                var p = _playingInfo[j];
                if (p.layer == layer)
                {
                    _playingInfo.RemoveAt(j);
                    --i;
                }
                else
                {
                    ++j;
                }
            }
        }

        private void _SavePlayingInfo(AnimationInfo animInfo, float speed, float length, float fade, PlayMode playMode)
        {
            if (_animSheet == null)
                return;
            // StopSameLayer replaces the records on the new clip's layer and keeps those on other
            // layers, while any other mode leaves only the new record. Example: with records on
            // layers 0 and 1, a new StopSameLayer clip on layer 1 leaves the layer 0 record plus
            // the new one.
            if (playMode == PlayMode.StopSameLayer)
            {
                _Remove(animInfo.layer);
                _playingInfo.Add(new AnimationPlayInfo(animInfo, speed, length, fade, playMode));
            }
            else
            {
                _playingInfo.Clear();
                _playingInfo.Add(new AnimationPlayInfo(animInfo, speed, length, fade, playMode));
            }
        }
    }
}
