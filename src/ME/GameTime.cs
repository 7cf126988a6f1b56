/*
 * Provides a game clock. Once Synchronize has been called, it derives server and account time from
 * a snapshot plus the real time elapsed since then; before that, it falls back to the local UTC
 * clock. Update samples the frame count and real time and marks the cached times dirty. The now
 * and accountNow getters then recompute lazily through ForceUpdate. Helpers convert Unix seconds
 * to and from DateTime, format durations, price durations in gems and set Unity's time scale.
 */
using UnityEngine;
using System;
using ME.Localization;

namespace ME
{
	static public class GameTime
	{
		static public readonly DateTime epoch;
		static private bool _synchronized;
		static private bool _needUpdate;
		static private int _frame;
		static private float _realtime;

		static private DateTime _accountSync;
		static private DateTime _remoteSync;
		static private float _realtimeSync;

		static private DateTime _remoteNow;
		static private DateTime _accountNow;
		static private float _timeScale;

		static GameTime()
		{
			_needUpdate = true;
			_timeScale = 1f;
			epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			_remoteSync = DateTime.UtcNow;
			_realtimeSync = _realtime;
		}

		static public DateTime now
		{
			get
			{
				if (_needUpdate) ForceUpdate();
				return _remoteNow;
			}
		}

		static public int seconds
		{
			get
			{
				return (int)(now - epoch).TotalSeconds;
			}
		}

		static public DateTime accountNow
		{
			get
			{
				if (_needUpdate) ForceUpdate();
				return _accountNow;
			}
		}

		static public int frame { get { return _frame; } }
		static public bool isSynchronized { get { return _synchronized; } }
		static public float realtime { get { return _realtime; } }

		static public void Update()
		{
			_needUpdate = true;
			_frame = Time.frameCount;
			_realtime = Time.realtimeSinceStartup;
		}

		static public void ForceUpdate()
		{
			// Elapsed time uses _realtime from the last Update, so synchronized time advances in
			// per-Update steps. When not synchronized, _needUpdate stays set, so each read samples
			// DateTime.UtcNow again and _accountNow keeps its previous value.
			if (_synchronized == true)
			{
				double delta = _realtime - _realtimeSync;
				_needUpdate = false;
				_remoteNow = _remoteSync.AddSeconds(delta);
				_accountNow = _accountSync.AddSeconds(delta);
			}
			else
			{
				_remoteNow = DateTime.UtcNow;
			}
		}

		static public DateTime FromSeconds(uint secs)
		{
			return epoch.AddSeconds((double)secs);
		}

		static public DateTime FromSeconds(long secs)
		{
			return epoch.AddSeconds((double)secs);
		}

		static public DateTime FromSeconds(int secs)
		{
			return epoch.AddSeconds((double)secs);
		}

		static public double ToSeconds(DateTime from)
		{
			return (from - epoch).TotalSeconds;
		}

		static public double GetDeltaSeconds(DateTime from)
		{
			return (now - from).TotalSeconds;
		}

		static public double GetDeltaSeconds(DateTime from, DateTime to)
		{
			return (to - from).TotalSeconds;
		}

		/// <summary>
		/// remote_t Server的UTC时间, account_t 对应登录账户的UTC时间
		/// </summary>
		static public void Synchronize(long remote_t, long account_t)
		{
			// The real-time snapshot taken here is the zero point for both offsets. For example,
			// if the sync happens at realtime 10 and a later Update records 70, now is remote_t
			// plus 60 seconds.
			_realtimeSync = _realtime;
			_remoteSync = FromSeconds(remote_t);
			_accountSync = FromSeconds(account_t);
			_synchronized = true;
		}

		static public string TimeToString(int time)
		{
			// Shows only the two largest units and drops a trailing zero unit. For example, 90061
			// gives 1d1h, 3600 gives 1h, 125 gives 2m5s and 0 gives 0s.
			int day = time / (86400);
			int hor = (time % 86400) / 3600;
			int min = (time % 3600) / 60;
			int sec = (time % 60);

			if (day > 0)
			{
				if (hor == 0) return string.Format("{0}d", day);	// 1 天
				else return string.Format("{0}d{1}h", day, hor);	// 1 天 2 时
			}
			else if (hor > 0)
			{
				if (min == 0) return string.Format("{0}h", hor);	//1 时
				else return string.Format("{0}h{1}m", hor, min);	//1 时 3 分
			}
			else if (min > 0)
			{
				if (sec == 0) return string.Format("{0}m", min);	//2 分
				else return string.Format("{0}m{1}s", min, sec);	//2 分 6 秒
			}
			else return string.Format("{0}s", sec);					//	6 秒
		}

		static public string _TimeToString(int time)
		{
			int day = time / (86400);
			int hor = (time % 86400) / 3600;
			int min = (time % 3600) / 60;

			if (day > 0) return string.Format("{0}d", day);		// 1 天
			else if (hor > 0) return string.Format("{0}h", hor);	//1 时
			else if (min > 0) return string.Format("{0}m", min);	//2 分
			else return string.Format(StringProvider.LoadString("ui", "@现在"));							//现在
		}

		static public int TimeToGem(int second)
		{
			if (second <= 0) return 0;
			if (second < 60) return 1;
			// A piecewise-linear price rounded up, with the segments meeting at 20 at one hour and
			// 260 at one day. For example, 90 s gives ceil(30/3540*19+1) = 2, and 604800 s gives
			// 1000, with no cap beyond that.
			if (second < 3600) return Mathf.CeilToInt(((second - 60) / (3540f)) * 19f + 1);
			if (second < 86400) return Mathf.CeilToInt(((second - 3600) / (82800f)) * 240f + 20);
			return Mathf.CeilToInt(((second - 86400) / (518400f)) * 740f + 260);
		}


		/// <summary>
		/// 游戏聚焦时速度改变，DebugMenu里面使用
		/// </summary>
		static public void SetTimeScale(float speed)
		{
			Time.timeScale = speed;
			// The base scale is stored so SetTimeScaleByRadio works relative to it. For example, a
			// base of 2 and a radio of 0.5 set Time.timeScale to 1.
			_timeScale = speed;
		}

		static public void SetTimeScaleByRadio(float radio)
		{
			Time.timeScale = _timeScale * radio;
		}
	}
}
