/*
 * A load entry whose only state is a reference count starting at 1. Update reports true until
 * Remove brings the count to zero or below, and progress stays 0.
 */
namespace ME
{
	/// <summary>
	/// 幽灵之手
	/// </summary>
	public class Phantom : ILoadEntry
	{
		private int _ref;

		public Phantom()
		{
			_ref = 1;
		}

		public string name
		{
			get
			{
				return "Phantom";
			}
		}

		public float progress
		{
			get
			{
				return 0f;
			}
		}

		public int count
		{
			get
			{
				return _ref;
			}
		}

		public void Begin()
		{
		}

		public bool Update(float deltaTime)
		{
			return _ref > 0;
		}

		public void End()
		{
		}

		public void Add()
		{
			_ref++;
		}

		public void Remove()
		{
			_ref--;
		}
	}
}
