/*
 * Value-type reference to a running effect container. It is stamped with the container's localId
 * at creation, so later checks can tell whether it still refers to the same run.
 */
namespace ME.Media.Fx
{
	public struct EffectHandle
	{
		public static readonly EffectHandle Empty = default(EffectHandle);
		
		private long             _localId;
		private int              _id;
		private RuntimeContainer _fx;

		public EffectHandle(int id, RuntimeContainer fx)
		{
			_id      = id;
			_fx      = fx;
			_localId = (_fx != null) ? _fx.localId : 0;
			visible  = true;
		}

		public int id
		{
			get { return _id; }
		}

		public bool visible { get; set; }

		public bool isValid
		{
			// Empty and stale handles fail here; a container whose localId has changed no longer
			// matches the stamp.
			get { return (_fx != null) && (_localId != 0) && (_fx.localId == _localId); }
		}

		public float sizeScale
		{
			get { return isValid ? _fx.sizeScale : 1; }
			set
			{
				if (isValid)
				{
					_fx.sizeScale = value;
				}
			}
		}

		public float timeScale
		{
			get { return isValid ? _fx.timeScale : 1; }
			set
			{
				if (isValid)
				{
					_fx.timeScale = value;
				}
			}
		}

		/// <summary>
		/// Clear resets only this copy of the struct; other copies still hold the container and
		/// depend on the localId check.
		/// </summary>
		public void Clear()
		{
			if ((_fx != null) && (_fx.localId == _localId))
			{
				if (_localId != 0)
				{
					_fx.Destroy();
				}
				_fx      = null;
				_localId = 0;
			}
		}
	}
}
