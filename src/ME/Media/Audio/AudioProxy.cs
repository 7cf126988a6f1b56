/*
 * Plays one sound as a component added to a host object. Setup records the settings, requests the
 * clip when only a path is given and starts the _Play coroutine. _Play waits for the delay and the
 * load, adds the AudioSource and starts it; for one-shot sounds it then waits for the source to
 * stop, calls the finished callback and destroys the proxy. The applied volume is the proxy's own
 * volume times a layer volume, and it is reapplied on every GameAudio volume change. _Release runs
 * once, from either Destroy or OnDestroy, and undoes the subscription, the source, the asset
 * reference and the container membership.
 */
using System;
using System.Collections;
using UnityEngine;
using ME.Assets;
using ME.Media.Fx;

namespace ME.Media.Audio
{
    /// <summary>
    /// One sound played from a host object: the clip is given or loaded from path, starts after
    /// delay and, unless it loops or is a Play/Standalone/Background sound, removes itself once it
    /// has played. Inside an effect it is a runtime of its parent container.
    /// </summary>
    public class AudioProxy : MonoBehaviour, IEffectRuntime
    {
        /// <summary>
        /// The effect container the proxy was added to in Setup; it is cleared before Remove is
        /// called on it.
        /// </summary>
        private IEffectRuntimeContainer _parent;
        private GameObject _target;
        private AudioSource _source;
        private Asset _asset;
        private AudioClip _clip;
        private string _path;
        private ESoundType _type;
        private bool _loop;
        private float _volume = 1f;
        private float _delay;
        private float _sizeScale = 1f;
        private float _timeScale = 1f;
        private bool _isDisposed;
        private Action<AudioProxy> _finished;

        public string path { get { return _path; } }
        public ESoundType type { get { return _type; } }
        public bool loop { get { return _loop; } }
        public GameObject target { get { return _target; } }
        public bool isDisposed { get { return _isDisposed; } }

        public AudioClip audioClip
        {
            get { return _clip; }
            // Until _Play has created the source, only the field changes; _Play then copies the
            // field into the new source.
            set
            {
                _clip = value;
                if (_source != null)
                {
                    _source.clip = _clip;
                }
            }
        }

        public float volume
        {
            get { return _volume; }
            // Before the source exists only the field is stored, and _Play applies it with the
            // layer factor once the source is made.
            set
            {
                _volume = value;
                if (_source != null)
                {
                    _source.volume = _volume * _LayerVolume();
                }
            }
        }

        public float sizeScale
        {
            get { return _sizeScale; }
            set { _sizeScale = value; }
        }

        public float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value; }
        }

        /// <summary>
        /// Adds the proxy to host; with no clip given it is loaded from path first. finished is
        /// called once when a one-shot sound ends.
        /// </summary>
        public static AudioProxy Setup(IEffectRuntimeContainer parent, GameObject host, GameObject target, AudioClip clip, string path,
            ESoundType type, bool loop, float volume, Action<AudioProxy> finished, float delay)
        {
            if (host == null)
            {
                return null;
            }
            var proxy = host.AddComponent<AudioProxy>();
            proxy._parent = parent;
            // With no target given, the host itself becomes the target.
            proxy._target = target != null ? target : host;
            proxy._clip = clip;
            proxy._path = path;
            proxy._type = type;
            proxy._loop = loop;
            proxy._volume = volume;
            proxy._finished = finished;
            proxy._delay = delay;
            // Subscribed here and unsubscribed in _Release; each volume change reapplies the
            // volume through the property, so the layer factor is read again.
            GameAudio.VolumeChanged += proxy._OnVolumeChanged;
            if (parent != null)
            {
                parent.Add(proxy);
            }
            // A given clip wins over path; the asset is requested only when no clip is given and
            // the path is not empty.
            if (proxy._clip == null && !string.IsNullOrEmpty(path))
            {
                proxy._asset = RequestActivity.CreateAsset<AudioClip>(path);
            }
            proxy.StartCoroutine(proxy._Play());
            return proxy;
        }

        private IEnumerator _Play()
        {
            if (_delay > 0f)
            {
                yield return new WaitForSeconds(_delay);
            }
            if (_asset != null)
            {
                while (!_asset.isDone)
                {
                    yield return null;
                }
                // A clip set through audioClip while the load runs is kept instead of the loaded
                // one.
                if (_clip == null)
                {
                    _clip = _asset.GetObject() as AudioClip;
                }
            }

            _source = gameObject.AddComponent<AudioSource>();
            _source.clip = _clip;
            _source.loop = _loop;
            _source.volume = _volume * _LayerVolume();
            // With no clip (nothing given or nothing loaded) the source is still made but nothing
            // plays; a one-shot sound then reaches its finished step one frame later.
            if (_clip != null)
            {
                if (_type == ESoundType.UIOneShot)
                {
                    _source.PlayOneShot(_clip);
                }
                else
                {
                    _source.Play();
                }
            }

            // Looping sounds and these types keep their proxy and source until Destroy is called
            // from outside.
            if (_loop || _type == ESoundType.Play || _type == ESoundType.Standalone || _type == ESoundType.Background)
            {
                yield break;
            }

            // One-shot sounds are recycled once the source stops.
            yield return null;
            // The loop ends when the source stops playing or has been removed; it starts one frame
            // after play was called.
            while (_source != null && _source.isPlaying)
            {
                yield return null;
            }
            // The callback is taken and cleared before it runs, so it fires at most once.
            var finished = _finished;
            _finished = null;
            if (finished != null)
            {
                finished(this);
            }
            Destroy();
        }

        // A sound plays at its own volume times its layer's: music for a background track, the effects' for the
        // rest; a UI one-shot keeps its own, as its callers pass the volume they mean.
        private float _LayerVolume()
        {
            if (_type == ESoundType.Background)
            {
                return GameAudio.bgmVolume;
            }
            else if (_type == ESoundType.UIOneShot)
            {
                return 1f;
            }
            else
            {
                return GameAudio.efxVolume;
            }
        }

        private void _OnVolumeChanged(object sender, EventArgs e)
        {
            volume = _volume;
        }

        public void Destroy()
        {
            // Destroy(this) only takes effect at the end of the frame, so _Release runs now, and
            // the OnDestroy that follows finds _isDisposed already set.
            if (!_isDisposed)
            {
                Destroy(this);
                _Release();
            }
        }

        void OnDestroy()
        {
            _Release();
        }

        private void _Release()
        {
            if (_isDisposed)
            {
                return;
            }
            // Set before anything else, so a call back into Destroy from the container's Remove
            // does nothing.
            _isDisposed = true;
            GameAudio.VolumeChanged -= _OnVolumeChanged;
            if (_source != null)
            {
                _source.Stop();
                Destroy(_source);
                _source = null;
            }
            if (_asset != null)
            {
                _asset.RemoveReference();
                _asset = null;
            }
            if (_parent != null)
            {
                var parent = _parent;
                _parent = null;
                parent.Remove(this);
            }
        }
    }
}
