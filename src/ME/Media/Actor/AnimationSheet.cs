/*
 * Holds the clips of one sheet in two groups: entries without a context, keyed by name so a later
 * one replaces an earlier one, and context entries kept in insertion order as overrides.
 * Initialize copies both groups into one array with base entries first. ForEach, lookup by id and
 * Apply read only that array, so Initialize must run after the last SetAnimation. Lookup by name
 * prefers the first override with a matching context and otherwise falls back to the base entry.
 */
using System.Collections.Generic;
using System;
using ME.Utils;

namespace ME.Media.Actor
{
    public class AnimationSheet
    {
        private string _name;
        private AnimationInfo[] _vect;
        private LinkedList<AnimationInfo> _override;
        private Dictionary<string, AnimationInfo> _settings = new Dictionary<string, AnimationInfo>();

        public AnimationSheet(string name)
        {
            _name = name;
        }

        public string name => _name;

        /// <summary>
        /// Counts only base entries, not overrides.
        /// </summary>
        public int count => _settings.Count;

        public void Initialize()
        {
            if (_override != null)
            {
                var n = _settings.Count + _override.Count;
                _vect = new AnimationInfo[n];
                _settings.Values.CopyTo(_vect, 0);
                _override.CopyTo(_vect, _settings.Count);
            }
            else
            {
                var n = _settings.Count;
                _vect = new AnimationInfo[n];
                _settings.Values.CopyTo(_vect, 0);
            }
        }

        public void ForEach(Action<AnimationInfo> cb)
        {
            for (int i = 0, n = _vect.Length; i < n; ++i)
            {
                cb(_vect[i]);
            }
        }

        public AnimationInfo GetAnimationInfo(int clipId)
        {
            // Returns the first entry in the array with this id, or null.
            for (int i = 0, n = _vect.Length; i < n; ++i)
            {
                var animInfo = _vect[i];
                if (animInfo.id == clipId)
                {
                    return animInfo;
                }
            }
            return null;
        }

        public AnimationInfo GetAnimationInfo(string clipName, string clipContext) {
            // Example: with a base run and an override run in context water, run with water gives
            // the override, while run with sand or no context gives the base.
            if (_override != null && !string.IsNullOrEmpty(clipContext))
            {
                for (var it = _override.First; it != null; it = it.Next) {
                    var animInfo = it.Value;
                    if (animInfo.context == clipContext && animInfo.name == clipName) {
                        return animInfo;
                    }
                }
            }

            AnimationInfo value;
            if (clipName != null && _settings.TryGetValue(clipName, out value))
            {
                return value;
            }
            return null;
        }

        public void SetAnimation(AnimationInfo newInfo)
        {
            if (!string.IsNullOrEmpty(newInfo.context)) {
                if (_override == null)
                {
                    _override = new LinkedList<AnimationInfo>();
                }
                // Overrides with the same name and context are all kept, and the first one added
                // wins lookups.
                _override.AddLast(newInfo);
            } else {
                _settings[newInfo.name] = newInfo;
            }
        }

        public void Apply(UnityEngine.Animation animation)
        {
            // States missing from the component are skipped. Overrides come after base entries in
            // the array, so when both name the same state, the override's wrap mode and layer are
            // set last and stay.
            for (int i = 0, n = _vect.Length; i < n; ++i)
            {
                var animInfo = _vect[i];
                var anim = animation[animInfo.anim];
                if (anim != null)
                {
                    anim.wrapMode = animInfo.wrapMode;
                    anim.layer = animInfo.layer;
                }
            }
        }
    }
}
