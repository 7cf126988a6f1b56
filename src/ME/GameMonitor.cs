/*
 * Samples the frame rate every three seconds of real time and, while automatic tuning is on, steps
 * a static quality level between minLevel and maxLevel, setting the performance level to Low or
 * High when either end is reached. A change of performance level goes to every registered
 * performance listener through OnPerformanceTunning. That method reads the level from the instance
 * stored by Awake, so static calls use the most recently awakened instance. Memory listeners are
 * kept in a separate list and are told to shed memory by SuppressMemory, which for high enough
 * drain types also collects garbage and unloads unused assets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ME
{
	/// <summary>
	/// 监视进程类
	/// </summary>
	public class GameMonitor : MonoBehaviour
	{
		public const float		FPS_INTERVAL = 3f;
		/// <summary>
		/// _fps stays -1 until the first sampling interval ends.
		/// </summary>
		private static int 		_fps = -1;
		/// <summary>
		/// The real time, in seconds since startup, at which the current interval ends; the
		/// interval began FPS_INTERVAL seconds earlier.
		/// </summary>
		private static float 	_nextTime;
		/// <summary>
		/// Starts at 0 and is moved by at most one step per reading in CheckPerformance.
		/// </summary>
		private static int 		_level;
		/// <summary>
		/// Static copy of the automatic flag; Update checks this copy, not the instance field.
		/// </summary>
		private static bool 	_automatic_s;

		private static List<IPerformanceApartment> 			_pfList = new List<IPerformanceApartment> (200);
		private static LinkedList<IMemoryApartment> 		_memList = new LinkedList<IMemoryApartment> ();
		
		/// <summary>
		/// 单实例
		/// </summary>
		private static GameMonitor 	_inst;
		/// <summary>
		/// 帧率
		/// </summary>
		private int _frames = 0;
		
		/// <summary>
		/// 是否自动调整画质
		/// </summary>
		[SerializeField]
		private bool _automatic = true;
		
		public bool automatic
		{
			get{ return this._automatic ; }
			set
			{
				// Writes the instance field and the static flag together, so Update sees the
				// change.
				if( this._automatic != value )
					GameMonitor._automatic_s = this._automatic = value ;
			}
		}
		
		public static bool automatic_s
		{
			get{ return GameMonitor._automatic_s ; }
			set
			{
				// Changes only the static flag; Update copies it into the instance field at its
				// next reading while the flag is true.
				if( GameMonitor._automatic_s != value )
					_automatic_s = value ;
			}
		}
		
		/// <summary>
		/// 性能等级
		/// </summary>
		[SerializeField]
		private EPerformanceLevel _pLevel = EPerformanceLevel.High;
		
		public EPerformanceLevel performance_i
		{
			get{ return this._pLevel ; }
			set
			{
				if(this._pLevel != value)
				{
					this._pLevel = value ;
					// Listeners are notified only when the level actually changes.
					GameMonitor.OnPerformanceTunning() ;
				}
			}
		}
		
		/// <summary>
		/// 当前采用画质等级
		/// </summary>
		public static int level
		{
			get{ return _level ; }
		}
		
		public static int fps
		{ get{ return _fps ; } }

		/// <summary>
		/// 目标帧率
		/// </summary>
		public int frameRate = 30 ;
		
		//低画质的阙值
		public int threshold = 20;
		
		//画质等级的最小值
		public int minLevel = -3 ;
		
		//画质等级的最大值
		public int maxLevel = 2 ;

		public static int GetMemoryApartmentCount()
		{
			return GameMonitor._memList.Count;
		}

		public static int GetPerformanceApartmentCount()
		{
			return GameMonitor._pfList.Count ;
		}
		
		void Awake()
		{
			GameMonitor._inst = this ;
			GameMonitor._automatic_s = this._automatic ;
			Application.targetFrameRate = this.frameRate ;
			Profiler.maxNumberOfSamplesPerFrame = -1 ;
		}
		
		void OnEnable()
		{
			// Restarting the interval here and in Start makes the first reading cover time since
			// the component became active.
			_nextTime = Time.realtimeSinceStartup + FPS_INTERVAL ;
		}
		
		void Start()
		{
			_nextTime = Time.realtimeSinceStartup + FPS_INTERVAL ;
		}
		
		void OnDisable()
		{
		}
		
		void Update()
		{
			float now = Time.realtimeSinceStartup;
			this._frames ++;
			if (now > _nextTime)
			{
				// Divides the frame count by the real time since the interval began, which can
				// exceed FPS_INTERVAL by up to a frame. Example: the interval began at 10 s, so
				// _nextTime is 13; at now = 13.05 with 90 frames the rate is 90 / 3.05 ≈ 29.5,
				// truncated to 29.
				int fps = (int)(this._frames / (now - (_nextTime - FPS_INTERVAL)));
				
				_nextTime = now + FPS_INTERVAL;
				this._frames = 0 ;
				
				// Each reading steps the level, so a steady low rate keeps lowering it down to
				// minLevel.
				_fps = fps;
				
				if (_automatic_s) 
				{
					this._automatic = _automatic_s ;
					this.CheckPerformance () ;
				}
			}
		}
		
		/// <summary>
		/// 检查速度
		/// </summary>
		private void CheckPerformance()
		{
			// Skips tuning while _nextTime is at most 15 seconds, which means readings taken in
			// about the first 12 seconds of real time are ignored.
			if (_nextTime > 15f) 
			{
				// A rate below threshold lowers the level, a rate at or above frameRate raises it,
				// and rates in between leave it alone. With the defaults, 18 fps lowers the level,
				// 25 fps keeps it and 30 fps raises it.
				if (_fps < this.threshold) 
				{
					if (GameMonitor._level > this.minLevel) 
					{
						GameMonitor._level -- ;

						// Performance becomes Low only on reaching minLevel (-3 by default) and
						// High only on reaching maxLevel (2); intermediate levels leave it
						// unchanged.
						if (GameMonitor._level == this.minLevel) 
							this.performance_i = EPerformanceLevel.Low ;
					}
				} 
				else if ( _fps >= this.frameRate && GameMonitor._level < this.maxLevel ) //优秀等级可能是正数也可能是零
                {
                    GameMonitor._level++;
					
					if(GameMonitor._level == this.maxLevel)
						this.performance_i = EPerformanceLevel.High ;
                }

			}
		}
		
		public static void AddPerformanceApartment(IPerformanceApartment pf)
		{
			GameMonitor._pfList.Add(pf);
		}
		
		public static void RemovePerformanceApartment(IPerformanceApartment pf)
		{
			GameMonitor._pfList.Remove(pf);
		}
		
		public static void OnPerformanceTunning()
		{
			// Without an awakened instance there is no performance level to send, so no listener
			// is called.
			if(GameMonitor._inst != null)
			{
				int len = GameMonitor._pfList.Count ;
				EPerformanceLevel l = GameMonitor._inst._pLevel ;
				for (int i = 0; i < len; i++) 
				{
					IPerformanceApartment pf = GameMonitor._pfList[i] ;
					pf.OnPerformanceTunning(l);
				}
			}
		}

		public static void AddMemoryApartment(IMemoryApartment mem)
		{
			GameMonitor._memList.AddLast(mem);
		}
		
		public static void RemoveMemoryApartment(IMemoryApartment mem)
		{
			GameMonitor._memList.Remove (mem);
		}

		public static void SuppressMemory(EMemoryDrainType type)
		{
			if(!Application.isPlaying)
				return ;
			
			// Drain types at or above 99 collect garbage before the listeners run, and again after
			// unused assets are unloaded.
			if((int)type >= (int)(99))
			{
				GC.Collect() ;
			}

			// Negative drain types skip the listeners.
			if((int)type >= 0)
			{
				int count = GameMonitor._memList.Count ;
				if(count > 0)
				{
					// Listeners are called from a copy of the list, so a callback that adds or
					// removes an apartment does not disturb this loop.
					IMemoryApartment[] mems = new IMemoryApartment[count] ;
					GameMonitor._memList.CopyTo(mems, 0);
					for (int i = 0; i < count; i++) 
					{
						IMemoryApartment ma = mems[i] ;
						if(ma != null)
						{
							ma.OnMemorySuppress (type) ;
						}
					}
				}
			}

			if((int)type >= (int)(99))
			{
				Resources.UnloadUnusedAssets() ;
				GC.Collect() ;
			}
		}

		static public void Report ()
		{
			// GetTotalMemory(true) forces a collection before measuring; the byte count is cast to
			// int for the formatter.
			Debug.Log ( Utils.Converter.ReadableBytes( (int)GC.GetTotalMemory( true )) );
		}
		
		static public void Cleanup ()
		{
			Resources.UnloadUnusedAssets() ;
			GC.Collect() ;
		}

		/// <summary>
		/// 处理低内存消息。根据Unity反应，当收到这个消息时，可能系统是处于低运行状态甚至会被强制杀死进程。
		/// </summary>
		public void OnCriticalMemorySuppress()
		{
			GameMonitor.SuppressMemory(EMemoryDrainType.Critical) ;
		}
	}
}
