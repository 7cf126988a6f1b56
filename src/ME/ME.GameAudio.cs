/*
 * Keeps one scene instance that owns the game's volume levels, a camera-mounted AudioSource for UI
 * one-shots and five looping background tracks. Awake records the instance in a static field,
 * which the volume properties, Initialize, Push, Pop and the path-based Play methods check, so
 * those calls do nothing before Awake or after OnDestroy. Initialize must follow Awake to create
 * the background proxies. After that, Push and Pop keep a list of sound threads, and the last
 * thread's flags decide which tracks are heard. Bind may come before or after Awake, because
 * either one attaches the UI source once both a camera and an instance exist.
 */
using LuaInterface;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

using ME.Media.Audio;
using ME.Media.Actor;
using ME.Entity;
using ME.Utils;
using pelvavio;

namespace ME
{
	[LuaBind]
	public class GameAudio : MonoBehaviour
	{
		[SerializeField]	private float						_uiVol;
		[SerializeField]	private float						_efxVol;
		[SerializeField]	private float						_bgmVol;
		[SerializeField]	private float						_gVol;

		private static GameAudio _gInst;
		private static Camera _cam;
		private static AudioSource _uiSource;
		/// <summary>
		/// Raised with a null sender and empty args, so handlers must read the new levels from the
		/// static properties.
		/// </summary>
		public static event EventHandler VolumeChanged;

		private ESoundFlags									_soundFlags;
		private GameObject									_snode;
		/// <summary>
		/// Holds five slots, one per background track, indexed by an ESoundIndex cast to int. Bit i
		/// of the sound flags controls slot i.
		/// </summary>
		private List<AudioProxy>							_ssound;
		/// <summary>
		/// Ordered from oldest to newest. The last node's flags are the ones in force.
		/// </summary>
		private LinkedList<ISoundThread>					_threads;

		public AudioClip audio_battle;
		public AudioClip audio_watch;
		public AudioClip audio_home;
		public AudioClip audio_universe;
		public AudioClip audio_find;

		public	ESoundFlags			soundFlags	{	get { return _soundFlags; } }

		/// <summary>
		/// The instance and static volume properties do the same work. Only the master level goes
		/// to AudioListener.volume and only the UI level is pushed to _uiSource. The effect and
		/// music levels are stored and announced without touching any source here. Setting an
		/// unchanged value raises no event.
		/// </summary>
		public	float				gVolume_i
		{
			get
			{
				return _gVol;
			}
			set
			{
				if( _gVol != value ) {
					_gVol = value;
					AudioListener.volume = value; 
					OnVolumeChanged( );
				}
			}
		}
		public	float				uiVolume_i {
			get { return _uiVol; }
			set { 
				if( _uiVol != value ) {
					_uiVol = value;
					if( _uiSource != null ) {
						_uiSource.volume = value;
					}
					OnVolumeChanged( );
				}
			}
		}
		public float efxVolume_i {
			get { return _efxVol; }
			set { 
				if( _efxVol != value ) {
					_efxVol = value;
					OnVolumeChanged( );
				}
			}
		}
		public float bgmVolume_i {
			get { return _bgmVol; }
			set {
				if( _bgmVol != value ) {
					_bgmVol = value;
					OnVolumeChanged( );
				}
			}
		}
		
		/// <summary>
		/// With no instance, a set is dropped and a get returns 1.
		/// </summary>
		public static	float gVolume {
			get { return _gInst != null ? _gInst._gVol : 1f;	}
			set
			{ 
				if( _gInst != null && _gInst._gVol != value ) {
					_gInst._gVol = value;
					AudioListener.volume = value; 
					OnVolumeChanged( );
				}
			}
		}
		public static float uiVolume {
			get { return _gInst != null ? _gInst._uiVol : 1f; }
			set {
				if( _gInst != null && _gInst._uiVol != value ) {
					_gInst._uiVol = value;
					if( _uiSource != null ) {
						_uiSource.volume = value;
					}
					OnVolumeChanged( );
				}
			}
		}
		public static float efxVolume {
			get { return _gInst != null ? _gInst._efxVol : 1f; }
			set {
				if( _gInst != null && _gInst._efxVol != value ) {
					_gInst._efxVol = value;
					OnVolumeChanged( );
				}
			}
		}
		public static float bgmVolume {
			get { return _gInst != null ? _gInst._bgmVol : 1f; }
			set {
				if( _gInst != null && _gInst._bgmVol != value ) {
					_gInst._bgmVol = value;
					OnVolumeChanged( );
				}
			}
		}
		
		public static void OnVolumeChanged( )
		{
			if( VolumeChanged != null ) {
				VolumeChanged( null, EventArgs.Empty );
			}
		}
		
		void Awake( )
		{
			_gInst = this;
			// Example: a serialized music level of 1 becomes 0.24, while 0.5 is kept.
			if( _bgmVol == 1f ) _bgmVol = 0.24f;
			_snode = GameObjectEx.Create( "_sound", gameObject );
			AudioListener.volume = _gVol; // because we cannot serialize this in cs_file
			// Attaches the UI source only if Bind has already supplied a camera. Otherwise Bind
			// does it later.
			_SetupCamera( );
			
			_threads = new LinkedList<ISoundThread>( );
			_ssound = new List<AudioProxy>(5);
			// new List(5) only reserves capacity and leaves Count at 0, so the five nulls are
			// added to make _ssound[index] assignable. Without them, _LauchBackgroundSound would
			// throw ArgumentOutOfRangeException.
			for( int i = 0; i < 5; ++i ) _ssound.Add( null );
		}
		
		/// <summary>
		/// Does nothing before Awake has run, and the background proxies exist only after this
		/// call.
		/// </summary>
		public static void Initialize()
		{
			if( _gInst != null ) {
				_gInst._Initialize( );
			}
		}
		
		void _Initialize()
		{
			// we launch background music here
			_LauchBackgroundSound( ESoundIndex.Battle, "sound/threaded/开始战斗", audio_battle );
			_LauchBackgroundSound( ESoundIndex.Watch, "sound/threaded/观察对手", audio_watch );
			_LauchBackgroundSound( ESoundIndex.Home, "sound/threaded/家园", audio_home );
			_LauchBackgroundSound( ESoundIndex.Universe, "sound/threaded/星系", audio_universe );
			_LauchBackgroundSound( ESoundIndex.Find, "sound/threaded/选择对手", audio_find );
		}

		/// <summary>
		/// The enum's int value selects the slot, so it must lie between 0 and 4, the size of
		/// _ssound.
		/// </summary>
		void _LauchBackgroundSound(ESoundIndex index, string path, AudioClip audioClip)
		{
			var audioProxy = AudioProxy.Setup(null, _snode, _snode, audioClip, path,
					ESoundType.Background, true, 0.0f, null, 0.0f);
			audioProxy.audioClip = audioClip;
			_ssound[(int)index] = audioProxy;
		}

		/// <summary>
		/// Push the specified thread. This overwrites all other threads.
		/// </summary>
		public static void Push( ISoundThread thread )
		{
			if( _gInst != null ) {
				_gInst._Push( thread );
			}
		}
		/// <summary>
		/// Remove the specified thread and restore the sound flags of the last remaining one.
		/// </summary>
		public static void Pop( ISoundThread thread )
		{
			if( _gInst != null ) {
				_gInst._Pop( thread );
			}
		}
		
		/// <summary>
		/// Pushing a thread that is already in the list moves it to the end instead of adding a
		/// duplicate, so it becomes the active one.
		/// </summary>
		public	void		_Push( ISoundThread thread )
		{
			if( _threads.Contains( thread ) ) {
				_threads.Remove( thread );
			}
			_threads.AddLast( thread );
			// overwrite BGM with specified sound flags
			_SetBackgroundSound( thread.soundFlags );
		}
		
		public	void		_Pop( ISoundThread thread )
		{
			// Only removing a thread that was in the list changes anything. The flags of the new
			// last thread are reapplied even if the popped thread was not last, which has no
			// effect when they already match. Once the list is empty, the current flags stay as
			// they are.
			if( _threads.Remove( thread ) ) {
				// reset BGM with specified sound flags
				LinkedListNode<ISoundThread> node = _threads.Last;
				if( node != null ) {
					_SetBackgroundSound( node.Value.soundFlags );
				}
			}
		}

		public static void SetBackgroundSound(ESoundFlags flags)
		{
			if( _gInst != null ) {
				_gInst._SetBackgroundSound( flags );
			}
		}
		
		// turn BGMs on/off
		private	void		_SetBackgroundSound( ESoundFlags flags )
		{
			// Skips all work when the flags match the current ones.
			if( _soundFlags != flags ) {
				_soundFlags = flags;
				for( int i = 0; i < 5; ++i ) {
					AudioProxy proxy = _ssound[i];
					if( proxy != null ) {
						// << binds tighter than &, so this tests bit i. For example, flags 5
						// (binary 101) set slots 0 and 2 to volume 1 and mute slots 1, 3 and 4.
						if( (1 << i & (int)flags) != 0 ) {
							proxy.volume = 1.0f;
						} else {
							proxy.volume = 0.0f;
						}
					}
				}
			}
		}
		
		void _SetupCamera( )
		{
			// The null check on _uiSource keeps repeated Bind calls from adding a second
			// AudioSource.
			if( _cam != null && _uiSource == null ) {
				_uiSource = _cam.gameObject.AddComponent<AudioSource>( );
				_uiSource.volume		= _uiVol;
			}
		}
		
		public static void Bind( Camera cam )
		{
			if( cam != null ) {
				_cam = cam;
				if( _gInst != null ) {
					_gInst._SetupCamera( );
				}
			}
		}
		
		void OnDestroy( )
		{
			// we must destroy first, because AudioSource.OnDestroy will crash with DLL missing
			if( _uiSource != null ) {
				Object.DestroyImmediate( _uiSource );
				_uiSource = null;
			}
			// Clearing the instance makes later static calls take their no-instance paths.
			_gInst = null;
		}
		
		public static void Play( AudioClip clip, float volume )
		{
			// Clip-based plays go through the camera's UI source and stay silent until Bind and
			// Awake have both run.
			if( _uiSource != null ) {
				_uiSource.PlayOneShot( clip, volume );
			}
		}
		
		public static void Play( AudioClip clip )
		{
			Play( clip, 1f );
		}
		
		public static void Play( int soundID )
		{
			Play( soundID, 1f );
		}
		
		public static void Play( int soundID, float volume )
		{
			// The id is resolved through GameData.LoadSoundData, and the SoundData overload
			// ignores a null result.
			Play( GameData.LoadSoundData( soundID ), volume );
		}

		public static void PlayByName(string soundName)
		{
			if( _gInst != null ) {
				// Uses the current UI level as the default volume. With no instance, the call does
				// nothing.
				PlayByName( soundName, _gInst._uiVol);
			}
		}

		public static void PlayByName(string soundName, float volume)
		{
			Play( GameData.LoadSoundData( soundName ), volume );
		}

		public static void Play( SoundData soundData, float volume )
		{
			if( soundData == null ) return;
			Play( soundData.path, volume );
		}
		
		public static void Play( string path )
		{
			if( _gInst != null ) {
				Play( path, _gInst._uiVol );
			}
		}
	
		public static void Play( string path, float volume )
		{
			if( _gInst == null ) return;
			// Path-based plays do not use _uiSource. Each one builds a UIOneShot AudioProxy on
			// this object, so they work before a camera is bound.
			AudioProxy.Setup( null, _gInst.gameObject, _gInst.gameObject, null, path, ESoundType.UIOneShot, false, volume, null, 0f );
		}
		
		public static void PlayMovie( string path )
		{
			// Nothing plays without a main soldier and its actor data. If GetModelPath returns
			// "m_" and path is "end.mp4", the result is static/video/m_end.mp4, because no
			// separator is inserted. If neither variant has a model, path is used alone.
			PlayerSoldier soldier = PlayerManager.mainSoldier;
			if( soldier == null ) return;
			var ad = GameData.LoadActorData( soldier.id, soldier.socket );
			if( ad == null ) return;
			string model = ad.GetModelPath( Consts.GenderVariant );
			if( model != null ) {
				PlayMovieAt( string.Format( "static/video/{0}{1}", model, path ), false );
			} else {
				model = ad.GetModelPath( Consts.ExpGenderVariant );
				if ( model != null ) {
					PlayMovieAt( string.Format( "static/video/{0}{1}", model, path ), false );
				} else {
					PlayMovieAt( string.Format( "static/video/{0}", path ), false );
				}
			}
		}
		
		public static void PlayMovieAt( string path, bool stoppable )
		{
			// A null or empty path is ignored. stoppable picks CancelOnInput, otherwise the movie
			// controls are Hidden.
			if( !string.IsNullOrEmpty( path ) ) {
				Debug.LogFormat( "play movie at: {0}", path );
				Handheld.PlayFullScreenMovie( path, Color.black,
					stoppable ? FullScreenMovieControlMode.CancelOnInput : FullScreenMovieControlMode.Hidden,
					FullScreenMovieScalingMode.AspectFill );
			}
		}
	}//class GameAudio
}//namespace ME

//- eof -
