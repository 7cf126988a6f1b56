using ME.Entity;
using ME.Media.Audio;
using UnityEngine;

namespace ME.Media.Fx
{
	/// <summary>
	/// Plays a sound on the receiver, or in the scene when there is none. The sound is a runtime
	/// of the parent container, so stopping the effect stops a looping sound.
	/// </summary>
	public class SoundFx : IEffectEntry
	{
		private string _path;
		private bool _loop;
		private float _volume;
		private ESoundType _type;
		private float _delay;

		public SoundFx(string path, bool loop, float volume, ESoundType type, float delay)
		{
			_path = path;
			_loop = loop;
			_volume = volume;
			_type = type;
			_delay = delay;
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
		{
			return _Instantiate(parent, who_r != null ? who_r.gameObject : null);
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
		{
			return _Instantiate(parent, who_r != null ? who_r.gameObject : null);
		}

		public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
		{
			return _Instantiate(parent, null);
		}

		private IEffectRuntime _Instantiate(IEffectRuntimeContainer parent, GameObject host)
		{
			if (string.IsNullOrEmpty(_path))
			{
				return null;
			}
			if (host == null)
			{
				var scene = GameStory.GetActiveScene();
				if (scene == null)
				{
					return null;
				}
				host = scene.sfxRoot.gameObject;
			}
			return AudioProxy.Setup(parent, host, host, null, _path, _type, _loop, _volume, null, _delay);
		}
	}
}
