/*
 * Static wrappers that send named events to Unity Analytics through Analytics.CustomEvent. Each
 * event carries either no parameters or a single key-value pair. Awake and Diagnostics are empty,
 * so every call is a plain static call and does not depend on a component instance.
 */
using LuaInterface;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Analytics;
using Debug = ME.Utils.DebugEx;

using Object = UnityEngine.Object;

namespace ME
{
    public class GameAnalytics : MonoBehaviour
    {
        void Awake()
        {
        }

        public static void EnterGame()
        {
        	Analytics.CustomEvent( "EnterGame", null );
        }
        // 简单事件
        public static void SimpleEvent( string eventName )
        {
        	Analytics.CustomEvent( eventName, null );
        }

        // 带id的登陆事件
        public static void Login( string id )
        {
        	Analytics.CustomEvent( "Login", new Dictionary<string, object>
		        {
		            { "id", id }
		        });
        }
        
		// 战斗次数统计
		public static void BattleClick( int count )
        {
        	Analytics.CustomEvent( "BattleClick", new Dictionary<string, object>
		        {
		            { "count", count }
		        });
        }
        
		/// <summary>
		/// Sends exactly one parameter per call. A null paramName makes the dictionary initializer
		/// throw ArgumentNullException before anything is sent.
		/// </summary>
		public static void CustomEvent(string eventName, string paramName, object paramValue)
        {
			Analytics.CustomEvent( eventName, new Dictionary<string, object>
		        {
		            { paramName, paramValue }
		        });
        }
        
        public static void Diagnostics( )
		{
		}
    }
}
