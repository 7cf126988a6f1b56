/*
 * Frame forwards its Unity lifecycle callbacks (Awake, Start, OnEnable, OnDisable, OnDestroy) and
 * its open and close calls into the static UIManager. UIManager turns each of these into a named
 * event on a shared dispatcher. UIManager keeps a registry of frames keyed by object name with any
 * "(Clone)" suffix removed, plus a linked list ordered by most recent enable, which Peek reads.
 * Load<T> creates a bare object, attaches a UIProxy-derived component, parents and stretches it,
 * then has the proxy load the prefab. Initialize must run before root and topRoot return anything,
 * and after Release every register or dispatch call does nothing.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using ME.Utils;
using ME.Assets;

namespace ME.UI
{
	public abstract class Frame : MonoBehaviour, IFrame 
	{
		/// <summary>
		/// Set by OnOpen and cleared by OnClose.
		/// </summary>
		private bool _isOpen;
		private bool _isReady;
		/// <summary>
		/// Set by OnClose and not cleared by any code here, so a frame that is opened again still
		/// reports isClose.
		/// </summary>
		private bool _isClose;

		public bool isOpen { get { return _isOpen; } }
		public bool isReady { get { return _isReady; } }
		public bool isClose { get { return _isClose; } }

		/// <summary>
		/// 获取不创建的child(path)
		/// </summary>
		/// <returns>The child.</returns>
		/// <param name="name">路径(a/b/c)或单个(a).</param>
		public virtual Transform FindChild(string name)
		{
			// Splits a path like "a/b/c" into segments and walks them from depth 0 with the
			// FindPath extension; a plain name gives a one-element array.
			return transform.FindPath(0, name.Split('/'));
		}

		public virtual AudioClip GetClickSound()
		{
            return null;
		}
		#region Unity's MonoBehaviour Interfaces
		protected virtual void Awake()
		{
			// Each lifecycle override forwards to the matching UIManager hook, so a subclass that
			// overrides one must call base or the frame drops out of the registry, the stack or
			// the events.
			UIManager.OnAwake(this);
		}

		protected virtual void OnDestroy ()
		{
			UIManager.OnDestroy(this);
		}

		protected virtual void Start()
		{
			// Set before notifying so handlers of the ready event already see isReady as true.
			_isReady = true;
			UIManager.OnReady(this);
		}

		protected virtual void OnEnable()
		{
			UIManager.OnEnable(this);
		}

		protected virtual void OnDisable()
		{
			UIManager.OnDisable(this);
		}
		#endregion

		#region IFram's Interfaces
		/// <summary>
		/// 是否激活(显示)
		/// </summary>
		/// <returns></returns>
		public virtual bool IsActived()
		{
			// Uses activeInHierarchy, so a frame under an inactive parent counts as inactive even
			// when its own object is active.
			return gameObject.activeInHierarchy;
		}

		public virtual bool Load(string name)
		{
			// The default declines; UIManager.Load asks each active frame in turn and stops at the
			// first that returns true.
			return false;
		}

		/// <summary>
		/// 打开
		/// </summary>
		public virtual void OnOpen()
		{
			_isOpen = true;
			UIManager.OnOpen(this);
		}

		/// <summary>
		/// 关闭
		/// </summary>
		public virtual void OnClose()
		{
			_isOpen = false;
			_isClose = true;
			UIManager.OnClose(this);
		}

		/// <summary>
		/// 关闭窗口
		/// </summary>
		public virtual void Close()
		{
			OnClose();
		}

		public virtual void DestoryUI()
		{
			// Close runs first so the close event fires while the object still exists.
			Close();

			// When a UIProxy sits above this frame, the whole proxy object is destroyed along with
			// everything under it; otherwise only this object goes.
			var proxy = gameObject.GetComponentInParent<UIProxy>();

			if(proxy != null)
			{
                // DestroyImmediate runs OnDisable and OnDestroy at once, so the frame leaves the
                // stack and its registry entry is nulled before this call returns.
                DestroyImmediate(proxy.gameObject);
			}
			else
			{
				DestroyImmediate(gameObject);
			}
		}

		// workaround
		void IFrame.SendMessage(string method, SendMessageOptions opt)
		{
			// These explicit members route IFrame's members to the inherited Unity ones, so code
			// holding only an IFrame can reach them.
			base.SendMessage(method, opt);
		}

		// workaround
		string IFrame.name { get { return name; } }

		GameObject IFrame.gameObject
		{
			get
			{
				return gameObject;
			}
		}

		bool IFrame.enabled { get { return enabled; } }
		#endregion
	}

	[LuaBind]
	public static class UIManager
	{
		internal static UIAtlas mainAtlas { get { return _atlas; } }
		internal static void ReplaceAtlas(UIAtlas atlas)
		{
			// Compares by reference, so assigning the same atlas again raises no AtlasChanged
			// event.
			if (_atlas != atlas)
			{
				_atlas = atlas;
				Dispatch(EVT_ATLAS_CHANGED);
			}
		}

		public static GameObject root { get { return _root; } }

		public static GameObject topRoot { get { return _topRoot; } }

		[NoToLua]
		public static void Initialize()
		{
			// GameObject.Find only returns active objects, so both canvases must be active when
			// this runs or the roots stay null.
			_root = GameObject.Find(NODE_ROOT);
			_topRoot = GameObject.Find(NODE_ONTOP);
		}

		[NoToLua]
		public static void Release()
		{
			if (_dispatcher != null)
			{
				_dispatcher.Clear();
				_dispatcher = null;
			}
		}

		[NoToLua]
		public static void OnMemorySuppress(EMemoryDrainType type)
		{
		}

		public static void ForEach(System.Action<IFrame> callback)
		{
			// Iterates a copy of the values so callbacks may load or destroy frames, which writes
			// to _reg, without disturbing the loop; destroyed entries hold null and are skipped.
			var items = new List<IFrame>(_reg.Values);
			foreach(var item in items)
				if (item != null)
					callback(item);
		}

		public static void ShowGameUI()
		{
			GameInstance.cam2d.enabled = true;
		}

		public static void HideGameUI()
		{
			GameInstance.cam2d.enabled = false;
		}

		public static bool IsReady(string name)
		{
			IFrame frm;
			// The three state queries return false both for unknown names and for destroyed
			// frames, because OnDestroy leaves a null entry behind.
			return _reg.TryGetValue(GetName(name), out frm) ? (frm != null ? frm.isReady : false) : false;
		}

		public static bool IsOpen(string name)
		{
			IFrame frm;
			return _reg.TryGetValue(GetName(name), out frm) ? (frm != null ? frm.isOpen : false) : false;
		}

		public static bool IsClose(string name)
		{
			IFrame frm;
			return _reg.TryGetValue(GetName(name), out frm) ? (frm != null ? frm.isClose : false) : false;
		}

		public static IFrame Find(string name)
		{
			IFrame frm;
			// The name is normalized first, so "Bag(Clone)" and "Bag" find the same frame; the
			// name of a destroyed frame still has a key and yields null.
			if (_reg.TryGetValue(GetName(name), out frm))
			{
				return frm;
			} else {
				return null;
			}
		}

		public static void Close(string name)
		{
			var frm = Find(name);

			// Only Frame instances are destroyed; an unknown name, or an IFrame of another type,
			// is ignored.
			var _frm = frm as Frame;

            if (null != _frm)
            {
				_frm.DestoryUI();
            }
		}

		public static void CloseAll()
		{
			// Copied because DestoryUI nulls registry entries while the loop runs.
			var items = new List<IFrame>(_reg.Values);

			foreach(var item in items)
			{
				var _frm = item as Frame;

				if (null == _frm)
					continue;

				_frm.DestoryUI();
			}
		}

		public static int Count()
		{
			// Counts keys, including names whose frames were destroyed and left as null, so this
			// is not the number of live frames.
			return _reg.Count;
		}

		[NoToLua]
		public static T Load<T>(string ui_name) where T : UIProxy
		{
			// The parent defaults to the normal-layer root, and loading is synchronous.
			return Load<T>(ui_name, _root,true);
		}

		[NoToLua]
		public static T Load<T>(string ui_name,GameObject parent) where T : UIProxy
		{
			return Load<T>(ui_name,parent,true);
		}

		public static UIProxy LoadProxy(string ui_name)
		{
			return Load<UIProxy>(ui_name, _root);
		}

		public static UIProxy LoadProxyAsync(string ui_name)
		{
			return Load<UIProxy>(ui_name, _root,false);
		}

		public static UIProxy LoadProxy(string ui_name,GameObject parent)
		{
			return Load<UIProxy>(ui_name,parent,true);
		}

		public static UIProxy LoadProxy(string ui_name,GameObject parent,bool bSync)
		{
			return Load<UIProxy>(ui_name,parent,bSync);
		}

		/// <summary>
		/// 加载ui
		/// </summary>
		/// <param name="ui_name">ui名字对应lb.prefab_path</param>
		/// <param name="parent">UIProxy的父节点</param>
		/// <param name="bSync">是否同步加载</param>
		/// <returns>已加载的UIProxy</returns>
		[NoToLua]
		public static T Load<T>(string ui_name,GameObject parent,bool bSync) where T : UIProxy
		{
			//预制名称是多国语言的key值，需要转换
			string path = Strings.GetUIPath(ui_name);

			// A name with no mapped path logs an error and returns null before anything is
			// created.
			if (string.IsNullOrEmpty(path))
			{
				Debug.LogErrorFormat("no such ui_name: {0}", ui_name);
				return null;
			}

			// 新建一个游戏对象, reset
			var go = GameObjectEx.Create(ui_name);

			// 动态增加代理器
			var proxy = go.AddComponent<T>();

			// 创建UI需要顺序是：新建对象 -> 增加代理器 -> 设置父节点 -> 动态增加recttransform组件 -> 加载预制
			// 设置父节点
			proxy.SetParent(parent ?? _root);

			// 动态增加rectTransorm
			RectTransform rect = go.AddMissingComponent<RectTransform>();
			// Anchors from 0 to 1 with zero offsets stretch the proxy to fill its parent exactly;
			// the pivot sits at the centre.
			rect.anchorMax = Vector2.one;
			rect.anchorMin = Vector2.zero;
			rect.offsetMax = Vector2.zero;
			rect.offsetMin = Vector2.zero;
			rect.pivot = Vector2.one * 0.5f;

			// 加载prefab
			proxy.LoadFrom<GameObject>(path, Asset.PriorityValue(bSync), false);

			return proxy;
		}

		public static bool Load(string name)
		{
			// An already registered name succeeds without loading again.
			if(Find(name) != null)
			{
				return true;
			}

			switch(name)
			{
			// "guideui" is served by loading the "guide" proxy rather than by asking frames.
			case "guideui":
				LoadProxy("guide");
				return true;
			}

			var count = _reg.Count;

			if(count > 0)
			{
				// Values are copied so a frame's Load may change the registry; frames are asked in
				// dictionary order and the first that returns true ends the search.
				var items = new IFrame[count];
				_reg.Values.CopyTo(items, 0);
				for(int i = 0; i < count; ++i)
				{
					var frm = items[i];
					if(frm != null && frm.IsActived())
					{
						var ok = frm.Load(name);
						if(ok)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		private static string GetName(string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return string.Empty;
			}
			else
			{
				// Only one trailing "(Clone)" is removed, so "Panel(Clone)" becomes "Panel"; null
				// or empty input becomes an empty key.
				return name.EndsWith(KEY_POSTFIX_CLONE) ?
					name.Remove(name.Length - KEY_POSTFIX_CLONE.Length) :
					name;
			}
		}

		public static IFrame Peek()
		{
			var node = _stack.Last;
			// Trims null entries off the end before reading, so Peek returns the most recently
			// enabled frame still held, or null when the list is empty.
			while(node != null && node.Value == null)
			{
				_stack.RemoveLast();
				node = _stack.Last;
			}
			return node != null ? node.Value : null;
		}

		private static void _PushFrame(IFrame f)
		{
			if(f != null)
			{
				// Removing first keeps each frame in the list at most once and moves a re-enabled
				// frame to the end.
				_stack.Remove(f);
				_stack.AddLast(f);
			}
		}

		private static void _PopFrame(IFrame f)
		{
			if(f != null)
			{
				_stack.Remove(f);
			}
		}
		#region Frame's Events

		public static void OnAwake(IFrame f)
		{
			if (f != null)
			{
				var name = GetName(f.name);
				// UIProxy instances raise the awake event but are not added to the registry.
				if (!(f is UIProxy))
				{
					// A later frame with the same normalized name replaces the earlier one.
					_reg[name] = f;
				}
				Dispatch(EVT_FRM_AWAKE, name, f);
			}
		}

		public static void OnDestroy(IFrame f)
		{
			if (f != null)
			{
				var name = GetName(f.name);
				// The key is kept with a null value rather than removed, and any frame with this
				// name nulls it, UIProxy or not.
				_reg[name] = null;
				Dispatch(EVT_FRM_DESTROY, name, f);
			}
		}

		public static void OnReady(IFrame f)
		{
			if (f != null)
			{
				var name = GetName(f.name);
				Dispatch(EVT_FRM_READY, name, f);
			}
		}

		public static void OnEnable(IFrame f)
		{
			if (f != null)
			{
				var name = GetName(f.name);
				// Enable and disable maintain the stack that Peek reads.
				_PushFrame(f);
				Dispatch(EVT_FRM_ENABLE, name, f);
			}
		}

		public static void OnDisable(IFrame f)
		{
			if (f != null)
			{
				var name = GetName(f.name);
				_PopFrame(f);
				Dispatch(EVT_FRM_DISABLE, name, f);
			}
		}

		public static void OnOpen(IFrame f)
		{
			if (f != null)
			{
				var name = GetName(f.name);
				Dispatch(EVT_FRM_OPEN, name, f);
			}
		}

		public static void OnClose(IFrame f)
		{
			if (f != null)
			{
				var name = GetName(f.name);
				Dispatch(EVT_FRM_CLOSE, name, f);
			}
		}
		#endregion

		#region Dispatch's Events
		public static void RegisterEvt(string eventName, System.Action func, bool isOneShot = false)
		{
			// Each register and unregister call does nothing once Release has dropped the
			// dispatcher; isOneShot is passed straight through.
			if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
		}

		public static void RegisterEvt(string eventName, System.Action<object> func, bool isOneShot = false)
		{
			if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
		}

		public static void RegisterEvt(string eventName, System.Action<object, object> func, bool isOneShot = false)
		{
			if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
		}

		public static void RegisterEvtFunc(string eventName, System.Func<bool> func, bool isOneShot = false)
		{
			if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
		}

		public static void RegisterEvtFunc(string eventName, System.Func<object, bool> func, bool isOneShot = false)
		{
			if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
		}

		public static void RegisterEvtFunc(string eventName, System.Func<object, object, bool> func, bool isOneShot = false)
		{
			if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
		}

		public static void UnregisterEvt(string eventName, System.Action func)
		{
			if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
		}

		public static void UnregisterEvt(string eventName, System.Action<object> func)
		{
			if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
		}

		public static void UnregisterEvt(string eventName, System.Action<object, object> func)
		{
			if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
		}

		public static void UnregisterEvtFunc(string eventName, System.Func<bool> func)
		{
			if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
		}

		public static void UnregisterEvtFunc(string eventName, System.Func<object, bool> func)
		{
			if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
		}

		public static void UnregisterEvtFunc(string eventName, System.Func<object, object, bool> func)
		{
			if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
		}

		public static void UnregisterEvtAll()
		{
			if (_dispatcher != null) { _dispatcher.Clear(); }
		}

		public static void Dispatch(string eventName)
		{
			// Arguments not supplied are passed as null.
			if (_dispatcher != null) { _dispatcher.Dispatch(eventName, null, null); }
		}

		public static void Dispatch(string eventName, object arg0)
		{
			if (_dispatcher != null) { _dispatcher.Dispatch(eventName, arg0, null); }
		}

		public static void Dispatch(string eventName, object arg0, object arg1)
		{
			if (_dispatcher != null) { _dispatcher.Dispatch(eventName, arg0, arg1); }
		}

		public static bool IsPending(string eventName)
		{
			return (_dispatcher != null) ? _dispatcher.Count(eventName) > 0 : false;
		}
		#endregion

		/// <summary>
		/// Absolute scene paths for Initialize; the leading slash makes GameObject.Find match from
		/// a root object.
		/// </summary>
		const string NODE_ROOT = "/UI/Canvas/Normal";
		const string NODE_ONTOP = "/UI/Canvas/OnTop";

		const string EVT_ATLAS_CHANGED = "AtlasChanged";

		/// <summary>
		/// Event names raised by the frame hooks, each dispatched with the normalized name as first
		/// argument and the frame as second.
		/// </summary>
		const string EVT_FRM_AWAKE = "OnAwake";
		const string EVT_FRM_ENABLE = "OnEnable";
		const string EVT_FRM_READY = "OnReady";
		const string EVT_FRM_OPEN = "OnOpen";
		const string EVT_FRM_CLOSE = "OnClose";

		const string EVT_FRM_DISABLE = "OnDisable";
		const string EVT_FRM_DESTROY = "OnDestroy";

		/// <summary>
		/// Unity appends this to the names of instantiated copies; GetName strips it so registry
		/// keys match prefab names.
		/// </summary>
		const string KEY_POSTFIX_CLONE = "(Clone)";

		private static UIAtlas _atlas;

		private static GameObject _root;

		private static GameObject _topRoot;

		private static Dispatcher _dispatcher = new Dispatcher();
		/// <summary>
		/// Registry keyed by normalized name; values become null on destroy instead of being
		/// removed.
		/// </summary>
		private static System.Collections.Generic.Dictionary<string, IFrame> _reg = new System.Collections.Generic.Dictionary<string, IFrame>();
		/// <summary>
		/// The most recently enabled frame is last.
		/// </summary>
		private static System.Collections.Generic.LinkedList<IFrame> _stack = new System.Collections.Generic.LinkedList<IFrame>();

        static System.Collections.Generic.Dictionary<string, int> akd;

	}
}
