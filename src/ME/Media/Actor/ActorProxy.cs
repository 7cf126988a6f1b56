/*
 * Drives a character's model, animation, bind points, equipment and merged avatar parts from a
 * stack of ActorData entries, where the last entry is the one in effect. Push, Replace and Pop all
 * end in OnActorDataChanged, which points the animation controller at the top entry's sheet,
 * merges its bind point definitions and starts loading the model for the current variant. When an
 * instance is ready, Retarget hooks the controller to it, combines part meshes if it carries
 * AvatarMain, and resolves every bind point to a bone. Enabling and disabling pull the instance
 * from the asset's pool and return it, and switch the controller and attachments on or off. Most
 * Play and CrossFade calls divide their speed by the animation scale.
 */
using System;
using System.Collections.Generic;
using ME;
using ME.Media.Model;
using ME.Utils;
using ME.Assets;
using ME.Assets.Proxy;
using UnityEngine;

namespace ME.Media.Actor
{
	/// <summary>
	/// The Last node of _actorStack is the top, and each top-of-stack reader falls back to a
	/// default when the stack is empty. _bindings outlives stack changes: aliases are only added or
	/// updated here, never removed, so BindPoint objects handed to attachments stay valid.
	/// </summary>
	public class ActorProxy : GameObjectProxy, IScalable
	{
		// 定义好的 Actor 变体, 用于特殊需求, 此定义仅影响模型的选择.
		private int _variant = 0;
		// 动画控制器, 该对象始终关联以动画表中的第一项
		private AnimationActor _animActor = null;

		// 时间控制比例
		private float _timeScale = 0f;

		/// <summary>
		/// Set by Retarget from the instance; when non-null, part meshes are combined into the
		/// instance and OnDisable keeps the instance out of the pool.
		/// </summary>
		private AvatarMain _avatarMain = null; // 切换生成的 AvatarMain 对象

		// 动画播放控制标志
		private bool _animPlay = true;
		// 动画表的运行时缩放, 用于缩放动画表的速度时间与位移
		protected float _animScale = 1f;
		// 动画表的运行时缩放
		protected float _invAnimScale = 1f;

		/// <summary>
		/// 资源实例化优先级
		/// </summary>
		private int _priority = 1000;

		// 记录已经绑定的节点.
		private Dictionary<string, BindPoint> _bindings = new Dictionary<string, BindPoint>();
		// 记录 Actor 数据
		private LinkedList<ActorStackEntry> _actorStack = new LinkedList<ActorStackEntry>();
		// 记录已经装配的节点.
		private LinkedList<AttachmentProxy> _attachments = new LinkedList<AttachmentProxy>();
		// 记录已经合并了的部件, 部件本生只有预设没有实例.
		private LinkedList<AvatarPartProxy> _avatarParts = new LinkedList<AvatarPartProxy>();

		public ActorProxy()
		{
		}

		// 制作外观滤镜处理完毕
		public event EventHandler ApplyFilterAttachmentDone;

		#region Property
		public AnimationActor animActor
		{
			get { return _animActor; }
		}

		public int variant
		{
			get { return _variant; }
		}

		#region Data

		/// <summary>
		/// With an empty stack these readers return null, 0 or None; these defaults come from here,
		/// not from ActorStackEntry.
		/// </summary>
		public ActorData data
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.data : null;
			}
		}

		public EActorMode mode
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.mode : EActorMode.None;
			}
		}

		public AnimationSheet animSheet
		{
			get
			{
				return _animActor != null ? _animActor.animSheet : null;
			}
		}

		public ActorStackEntry topEntry
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value : null;
			}
		}

		public int id
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.id : 0;
			}
		}

		public string topModel
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.model : null;
			}
		}

		public float topWalkSpeed
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.walk : 0;
			}
		}

		public float topRunSpeed
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.run : 0;
			}
		}

		public float topRadius
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.radius : 0;
			}
		}

		public float topHeight
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.height : 0;
			}
		}

		/// <summary>
		/// An empty stack gives 0 here, while a top entry whose data is null gives 1 through
		/// ActorStackEntry.scale.
		/// </summary>
		public float topScale
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.scale : 0;
			}
		}

		#endregion

		#region Renderable

		public bool isRenderable
		{
			get
			{
				// With no renderable source, visibility depends only on this component being
				// enabled; the filter methods below repeat this test.
				return (_isRenderable == null || _isRenderable.isRenderable) && this.enabled;
			}
		}

		public bool isSemiTransparent
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.isSemiTransparent : false;
			}
		}

		#endregion

		#region Transforms

		/// <summary>
		/// 按照平面一致缩放变换
		/// </summary>
		override public float scale
		{
			set
			{
				// 变化引发模型、动画变化
				if (_scale != value)
				{
					base.scale = value;

					if (_actorStack.Last != null && _actorStack.Last.Value.isAnymScaleSync)
					{
						animationScale = value;
					}
				}
			}
		}

		/// <summary>
		/// 范例特效增幅
		/// </summary>
		public float fxScale
		{
			get
			{
				var entry = _actorStack.Last;
				return entry != null ? entry.Value.fxScale : 1f;
			}
		}
		#endregion

		#region Animation

		/// <summary>
		/// 动画表缩放
		/// </summary>
		public float animationScale
		{
			get { return _animScale; }
			set
			{
				if (_animScale != value)
				{
					// Zero becomes 0.01 so the inverse is 100 instead of infinite; negative values
					// pass through as they are.
					if (value == 0)
					{
						value = 0.01f;
					}
					_animScale = value;
					_invAnimScale = 1f / value;
				}
			}
		}

		/// <summary>
		/// 时间速度控制(>1表示加速)
		/// </summary>
		public float timeScale
		{
			get { return _timeScale; }

			set
			{
				if (_timeScale != value)
				{
					_timeScale = value;

					// Forwarded only when a controller exists at the time of the change.
					if (_animActor != null)
					{
						_animActor.timeScale = _timeScale;
					}
				}
			}
		}

		/// <summary>
		/// 动画播放控制标志
		/// </summary>
		public bool animationPlay
		{
			get { return _animPlay; }
			set
			{
				if (_animPlay != value)
				{
					_animPlay = value;

					// The controller runs only while both this flag and the component are enabled;
					// OnEnable and OnDisable apply the same rule.
					if (_animActor != null)
					{
						_animActor.enabled = _animPlay && this.enabled;
					}
				}
			}
		}

		/// <summary>
		/// 获取动作名.
		/// </summary>
		public string GetClipName(int clipId)
		{
			if (_animActor != null)
			{
				AnimationInfo info = _animActor.GetAnimInfoById(clipId);

				if (info != null)
				{
					return info.name;
				}
			}

			// Null covers both a missing controller and an unknown clip id.
			return null;
		}

		/// <summary>
		/// 获取动作名或者ID.
		/// </summary>
		public int GetClipId(string clipName, string context)
		{
			if (_animActor != null)
			{
				AnimationInfo info = _animActor.GetAnimInfoByName(clipName, context);

				if (info != null)
				{
					return info.id;
				}
			}
			// 0 is returned both when there is no controller and when the name is unknown in the
			// given context.
			return 0;
		}

		/// <summary>
		/// 刷新播放前动作
		/// </summary>
		public void RefreshAnim(string context)
		{
			if (_animActor == null)
			{
				return;
			}

			// Re-issues every animation the controller has recorded, by index, through the
			// CrossFade overload that multiplies the stored speed by the current inverse animation
			// scale.
			var count = _animActor.GetInfoCount_Internal();
			for (var i = 0; i < count; i++)
			{
				var info = _animActor.GetInfoByIndex_Internal(i);

				// 交叉淡化方式播放
				CrossFade(info.name, context, info.speed, info.length, info.fade, info.playMode);
			}
		}

		/// <summary>
		/// 直接播放动作方式
		/// </summary>
		public bool Play(string clipName)
		{
			// The two overloads without a speed pass 1 unscaled with StopAll; the overloads that
			// take a speed divide it by the animation scale.
			return _animActor != null ? _animActor.Play(clipName, null, 1f, 0f, PlayMode.StopAll) : false;
		}

		public bool Play(string clipName, string context)
		{
			return _animActor != null ? _animActor.Play(clipName, context, 1f, 0f, PlayMode.StopAll) : false;
		}

		public bool Play(string clipName, string context, float speed, UnityEngine.PlayMode playMode)
		{
			return _animActor != null ? _animActor.Play(clipName, context, speed * _invAnimScale, 0f, playMode) : false;
		}

		public bool Play(string clipName, string context, float speed, float length, UnityEngine.PlayMode playMode)
		{
			return _animActor != null ? _animActor.Play(clipName, context, speed * _invAnimScale, length, playMode) : false;
		}

		/// <summary>
		/// 交叉淡化方式播放动作
		/// </summary>
		public bool CrossFade(string clipName)
		{
			// Unlike Play(clipName), the speedless CrossFade overloads scale the default speed of
			// 1; -1 is passed as the fade and StopSameLayer as the mode unless given.
			return _animActor != null ? _animActor.CrossFade(clipName, null, 1f * _invAnimScale, 0f, -1f, PlayMode.StopSameLayer) : false;
		}

		public bool CrossFade(string clipName, string context)
		{
			return _animActor != null ? _animActor.CrossFade(clipName, context, 1f * _invAnimScale, 0f, -1f, PlayMode.StopSameLayer) : false;
		}

		public bool CrossFade(string clipName, string context, float speed)
		{
			return _animActor != null ? _animActor.CrossFade(clipName, context, speed * _invAnimScale, 0f, -1f, PlayMode.StopSameLayer) : false;
		}

		public bool CrossFade(string clipName, string context, float speed, float length)
		{
			return _animActor != null ? _animActor.CrossFade(clipName, context, speed * _invAnimScale, length, -1f, PlayMode.StopSameLayer) : false;
		}

		public bool CrossFade(string clipName, string context, float speed, float length, float fade)
		{
			return _animActor != null ? _animActor.CrossFade(clipName, context, speed * _invAnimScale, length, fade, PlayMode.StopSameLayer) : false;
		}

		public bool CrossFade(string clipName, string context, float speed, float length, float fade, PlayMode playMode)
		{
			return _animActor != null ? _animActor.CrossFade(clipName, context, speed * _invAnimScale, length, fade, playMode) : false;
		}

		public bool CrossFadeWalk(string clipName, string context, float moveSpeed)
		{
			if (_animActor == null)
			{
				return false;
			}

			// A zero move speed counts as success without starting any clip; in this overload a
			// controller is checked for first.
			if (moveSpeed == 0f)
			{
				return true;
			}

			// 动画切换基础速度=动画表速度*（移动速度/动画表速度）
			float animSpeed = topWalkSpeed == 0f ? 1f : moveSpeed / topWalkSpeed * _invAnimScale;
			return _animActor.CrossFade(clipName, context, animSpeed, 0f, -1f, PlayMode.StopSameLayer);
		}

		public bool CrossFadeRun(string clipName, string context, float moveSpeed)
		{
			if (_animActor == null)
			{
				return false;
			}

			if (moveSpeed == 0f)
			{
				return true;
			}

			// 动画切换基础速度=动画表速度*（移动速度/动画表速度）
			float animSpeed = topRunSpeed == 0f ? 1f : moveSpeed / topRunSpeed * _invAnimScale;
			return _animActor.CrossFade(clipName, context, animSpeed, 0f, -1f, PlayMode.StopSameLayer);
		}

		public bool Play(int clipId)
		{
			// The clip id overloads without a speed pass 1 unscaled; the others divide the speed
			// by the animation scale.
			return _animActor != null ? _animActor.Play(clipId, 1f, 0f, PlayMode.StopAll) : false;
		}

		public bool Play(int clipId, float speed)
		{
			return _animActor != null ? _animActor.Play(clipId, speed * _invAnimScale, 0f, PlayMode.StopAll) : false;
		}

		public bool Play(int clipId, float speed, float length)
		{
			return _animActor != null ? _animActor.Play(clipId, speed * _invAnimScale, length, PlayMode.StopAll) : false;
		}

		public bool Play(int clipId, float speed, float length, PlayMode playMode)
		{
			return _animActor != null ? _animActor.Play(clipId, speed * _invAnimScale, length, playMode) : false;
		}

		/// <summary>
		/// 交叉淡化方式播放动作
		/// </summary>
		public bool CrossFade(int clipId)
		{
			// Unlike CrossFade(clipName), the default speed here is not scaled.
			return _animActor != null ? _animActor.CrossFade(clipId, 1f, 0f, -1f, PlayMode.StopSameLayer) : false;
		}

		public bool CrossFade(int clipId, float speed)
		{
			return _animActor != null ? _animActor.CrossFade(clipId, speed * _invAnimScale, 0f, -1f, PlayMode.StopSameLayer) : false;
		}

		public bool CrossFade(int clipId, float speed, float length)
		{
			return _animActor != null ? _animActor.CrossFade(clipId, speed * _invAnimScale, length, -1f, PlayMode.StopSameLayer) : false;
		}

		public bool CrossFade(int clipId, float speed, float length, float fade, PlayMode playMode)
		{
			return _animActor != null ? _animActor.CrossFade(clipId, speed * _invAnimScale, length, fade, playMode) : false;
		}

		public bool CrossFadeWalk(int clipId, float moveSpeed)
		{
			// The zero-speed check comes before the controller check, so this returns true even
			// with no controller.
			if (moveSpeed == 0f)
			{
				return true;
			}

			if (_animActor == null)
			{
				return false;
			}

			// 动画切换基础速度=动画表速度*（移动速度/动画表速度）
			float animSpeed = topWalkSpeed == 0 ? 1f : moveSpeed / topWalkSpeed * _invAnimScale;
			return _animActor.CrossFade(clipId, animSpeed, 0f, -1f, PlayMode.StopSameLayer);
		}

		public bool CrossFadeRun(int clipId, float moveSpeed)
		{
			if (moveSpeed == 0f)
			{
				return true;
			}

			if (_animActor == null)
			{
				return false;
			}

			// 动画切换基础速度=动画表速度*（移动速度/动画表速度）
			float animSpeed = topRunSpeed == 0 ? 1f : moveSpeed / topRunSpeed * _invAnimScale;
			return _animActor.CrossFade(clipId, animSpeed, 0f, -1f, PlayMode.StopSameLayer);
		}

		/// <summary>
		/// 停止播放
		/// </summary>
		public void StopAnimation(string clipName)
		{
			if (_animActor != null)
			{
				_animActor.StopAnimation(clipName);
			}
		}

		public void StopAnimation(int clipId)
		{
			if (_animActor != null)
			{
				_animActor.StopAnimation(clipId);
			}
		}

		public void StopAnimation()
		{
			if (_animActor != null)
			{
				_animActor.StopAnimation();
			}
		}

		#endregion

		#region Bone

		/// <summary>
		/// 获取记录的所有绑点
		/// </summary>
		public void ForEachBindPoint(Action<BindPoint> iter)
		{
			// A null callback is ignored. The callback must not add bind points, for example
			// through GetBindPoint with auto-create, because that changes the dictionary being
			// enumerated.
			if (iter != null)
			{
				foreach (var kvp in _bindings)
				{
					iter(kvp.Value);
				}
			}
		}

		public BindPoint GetBindPoint(string alias)
		{
			return GetBindPoint(alias, true);
		}

		public BindPoint GetBindPoint(string alias, bool auto_create)
		{
			// Returning early keeps a null key away from the dictionary lookup, which would throw.
			if (alias == null)
			{
				return null;
			}

			BindPoint bindPoint;

			if (_bindings.TryGetValue(alias, out bindPoint))
			{
				return bindPoint;
			}

			if (auto_create)
			{
				// An auto-created bind point uses the alias as its bone name and is resolved
				// against the current instance at once; each later Retarget resolves it again.
				bindPoint = _bindings[alias] = new BindPoint(alias, alias);
				_ConnectBindPoint(bindPoint);
				return bindPoint;
			}

			return null;
		}

		#endregion

		#endregion

		#region Loading

		/// <summary>
		/// 附加一个裸数据
		/// </summary>
		public ActorStackEntry Push(ActorData newData)
		{
			// The new entry becomes the top and triggers a full reload: sheet, bind points and
			// model.
			var entry = new ActorStackEntry(newData);
			_actorStack.AddLast(entry);
			OnActorDataChanged();
			return entry;
		}

		/// <summary>
		/// 替换栈顶数据
		/// </summary>
		public ActorStackEntry Replace(ActorData newData)
		{
			// Replaces the data of the last entry, which is the top of the stack, and returns
			// that entry. With an empty stack it pushes instead.
			var node = _actorStack.Last;
			if (node == null)
			{
				return Push(newData);
			}

			node.Value.data = newData;
			OnActorDataChanged();
			// The top is read again after the reload instead of reusing node.
			node = _actorStack.Last;
			return node != null ? node.Value : null;
		}

		/// <summary>
		/// 回退外观
		/// </summary>
		public ActorData Pop(ActorStackEntry entry)
		{
			// Searches from the top down and removes only the first entry matching by reference,
			// so a lower entry can be removed without touching those above it. The reload runs
			// whenever entry is non-null, even if nothing matched.
			var node = _actorStack.Last;

			if (entry != null)
			{
				while (node != null)
				{
					if (node.Value == entry)
					{
						_actorStack.Remove(node);
						break;
					}
					node = node.Previous;
				}
				OnActorDataChanged();
			}

			node = _actorStack.Last;
			return node != null ? node.Value.data : null;
		}

		/// <summary>
		/// 回退外观
		/// </summary>
		public ActorData Pop(int id)
		{
			var node = _actorStack.Last;

			// An id of 0 leaves the stack alone and skips the reload. Entries with null data
			// report id 0, so they never match here.
			if (id != 0)
			{
				while (node != null)
				{
					if (node.Value.id == id)
					{
						_actorStack.Remove(node);
						break;
					}
					node = node.Previous;
				}
				OnActorDataChanged();
			}

			node = _actorStack.Last;
			return node != null ? node.Value.data : null;
		}

		/// <summary>
		/// 设置装备全局可见
		/// </summary>
		private void _SetAttachmentState(bool visible)
		{
			// Attachments are shown only when visibility is requested and the top data lacks
			// HideWeapon, so OnEnable with HideWeapon set still leaves them disabled.
			bool result = visible && (data == null || (data.mode & EActorMode.HideWeapon) == 0);

			var node = _attachments.First;
			while (node != null)
			{
				var attachment = node.Value;
				if (attachment != null)
				{
					attachment.enabled = result;
				}
				node = node.Next;
			}
		}
		#endregion

		#region Asset
		protected override void OnEnable()
		{
			// The instance is pulled from the pool before base.OnEnable, and filters are applied
			// last, once the controller and attachments are enabled.
			OnAssetInstancedRetain();
			base.OnEnable();

			if (_animActor != null)
			{
				_animActor.enabled = _animPlay;
			}

			_SetAttachmentState(true);

			ApplyFilter();
		}

		protected override void OnDisable()
		{
			// The instance goes back to the pool before base.OnDisable; all attachments are then
			// disabled whatever the mode.
			OnAssetInstancedReturn();
			base.OnDisable();

			if (_animActor != null)
			{
				_animActor.enabled = false;
			}

			_SetAttachmentState(false);
		}

		#endregion

		#region Attachment

		/// <summary>
		/// 移除装备.
		/// </summary>
		public void RemoveAttachment(string attachPoint)
		{
			// Does nothing while the object is inactive. Only the first attachment at the point is
			// removed, and it is destroyed at once.
			if (gameObject == null || !gameObject.activeInHierarchy)
			{
				return;
			}

			// 查找已有的、重叠的并移除
			var node = _attachments.First;
			while (node != null)
			{
				var attachment = node.Value;

				if (attachment != null && attachment.attachPoint == attachPoint)
				{
					_attachments.Remove(node);
					UnityEngine.Object.DestroyImmediate(attachment);
					break;
				}

				node = node.Next;
			}
		}

		/// <summary>
		/// 装配一个部件
		/// </summary>
		public AttachmentProxy Attach(string attachPoint, string bindBone, string path)
		{
			if (null == gameObject || !gameObject.activeInHierarchy)
			{
				Debug.LogWarning("gameObject == null || !gameObject.activeInHierarchy");
				return null;
			}

			// Keeps at most one attachment per attach point: any previous one there is destroyed
			// first.
			RemoveAttachment(attachPoint);

			// 增加新的
			AttachmentProxy result = gameObject.AddComponent<AttachmentProxy>();
			_attachments.AddLast(result);

			// @NOTE: 这个 enabled 将控制部件的显示与否
			result.enabled = this.enabled;
			result.actorProxy = this;
			result.attachPoint = attachPoint;
			// A missing bind bone is auto-created, with the bone name as both alias and bone.
			result.bindPoint = GetBindPoint(bindBone);
			result.LoadFrom<GameObject>(path);
			return result;
		}
		#endregion

		#region Actor

		public static ActorProxy CreateActorProxy(GameObject go, ActorData actorData)
		{
			return CreateActorProxy(go, actorData, 0);
		}

		public static ActorProxy CreateActorProxyImmediate(GameObject go, ActorData actorData)
		{
			// Same as the variant-0 call, but with the priority from Asset.PriorityValue(true)
			// instead of the default 1000.
			return CreateActorProxy(go, actorData, 0, Asset.PriorityValue(true));
		}

		public static ActorProxy CreateActorProxy(GameObject go, ActorData actorData, int variant)
		{
			return CreateActorProxy(go, actorData, variant, 1000);
		}

		public static ActorProxy CreateActorProxy(GameObject go, ActorData actorData, int variant, int priority)
		{
			if (go == null)
			{
				return null;
			}

			var instance = go.AddComponent<ActorProxy>();
			instance._priority = priority;
			instance._variant = variant;
			// Disabled before Push, so the controller created by the first OnActorDataChanged
			// starts disabled and stays so until the caller enables the proxy.
			instance.enabled = false;
			instance.Push(actorData);
			return instance;
		}

		/// <summary>
		/// Rebuilds from the top entry after every stack change: controller sheet, bind points,
		/// then the model load.
		/// </summary>
		private void OnActorDataChanged()
		{
			var entry = _actorStack.Last;

			if (entry != null)
			{
				var data = entry.Value;
				// ActorStackEntry.animSheet loads through GameData on each read, so it is read
				// only once here.
				var animSheet = data.animSheet;

				if (_animActor == null)
				{
					_animActor = new AnimationActor(animSheet);
					_animActor.enabled = this.enabled && _animPlay;
				}
				else
				{
					_animActor.ReplaceSheet(animSheet);
				}

				// Definitions are merged by alias: existing BindPoint objects are changed in
				// place, so attachments holding them keep them, and new aliases get a fresh
				// BindPoint that is not resolved to a bone until Retarget.
				data.ForEachBindPoint((delegate(BindPointDef newBindPoint)
				{
					BindPoint bindPoint;

					if (_bindings.TryGetValue(newBindPoint.alias, out bindPoint))
					{
						bindPoint.Change(newBindPoint);
					}
					else
					{
						_bindings[newBindPoint.alias] = new BindPoint(newBindPoint.alias, newBindPoint.bone);
					}
				}));

				// 这将引发模型加载链, 装备结构
				LoadFrom<GameObject>(data.GetModelPath(_variant), _priority, true);
			}
			else
			{
				// 清空数据, 释放资源
				LoadFrom<GameObject>(string.Empty);
			}
		}
		#endregion

		#region Avatar Part
		/// <summary>
		/// 部件合并
		/// </summary>
		public AvatarPartProxy Combine(string part_name, string part_path)
		{
			// Returns null while inactive. A part with the same name is reloaded in place instead
			// of being added twice; otherwise a new AvatarPartProxy component is added to this
			// GameObject.
			if (gameObject != null && gameObject.activeInHierarchy)
			{
				// 查找已有的、重叠的并移除
				var node = _avatarParts.First;
				while (node != null)
				{
					var avatarPart = node.Value;

					if (avatarPart != null && avatarPart.partName == part_name)
					{
						avatarPart.LoadPart(part_name, part_path);
						return avatarPart;
					}

					node = node.Next;
				}
				{
					// 增加新的
					AvatarPartProxy result = gameObject.AddComponent<AvatarPartProxy>();
					_avatarParts.AddLast(result);

					result.actorProxy = this;
					result.LoadPart(part_name, part_path);
					return result;
				}
			}

			return null;
		}

		public void ForEachAvatarPartProxy(Action<AvatarPartProxy> callback)
		{
			var node = _avatarParts.First;
			while (node != null)
			{
				var avatarPart = node.Value;
				if (avatarPart != null)
				{
					// Null entries are skipped; the callback is invoked without a null check, so
					// it must be non-null when any part exists.
					callback(avatarPart);
				}
				node = node.Next;
			}
		}

		private GameObject[] FindAvatarPartsPrefab()
		{
			int count = _avatarParts.Count;
			GameObject[] result = null;
			if (count > 0)
			{
				var node = _avatarParts.First;
				result = new GameObject[count];
				while (node != null)
				{
					// The array is filled from the end, so parts come out in reverse order of
					// addition: A, B, C give [C, B, A]. With no parts the result is null.
					result[--count] = node.Value.GetPrefab();
					node = node.Next;
				}
			}
			return result;
		}
		#endregion

		#region ResourceRetarget(abstract)
		override public void Retarget(bool exEnabled)
		{
			// While inactive the whole step is skipped, including base.Retarget.
			if (gameObject == null || !gameObject.activeInHierarchy)
			{
				return;
			}

			if (_instTransform != null)
			{
				// With an instance present, it is linked to the controller, part meshes are
				// combined only when it carries AvatarMain, and every bind point is then resolved
				// against it.
				GameObject instObject = _instTransform.gameObject;
				_avatarMain = instObject.GetComponent<AvatarMain>();

				// 动画控制器关联模型
				if (_animActor != null)
				{
					_animActor.ReplaceInstance(instObject);
				}

				// 合并部件
				if (_avatarMain != null)
				{
					MeshCombine.Combine(instObject, FindAvatarPartsPrefab());
				}

				foreach (var kvp in _bindings)
				{
					_ConnectBindPoint(kvp.Value);
				}
			}
			else
			{
				// With no instance, AvatarMain is cleared, the controller is detached and every
				// bind point's transform is unset, so attachments stop following bones.
				_avatarMain = null;

				if (_animActor != null)
				{
					_animActor.ReplaceInstance(null);
				}

				foreach (var kvp in _bindings)
				{
					kvp.Value.transform = null;
				}
			}

			base.Retarget(exEnabled);
		}

		private void _ConnectBindPoint(BindPoint bindPoint)
		{
			string bone = bindPoint.bone;
			// The bone is looked up in the actor instance first, then in each attachment's
			// transform in list order, and the first hit wins; with no hit the transform stays
			// null.
			Transform bone_transform = _instTransform.FindAny(bone);
			bindPoint.transform = bone_transform;

			if (bone_transform == null)
			{
				// 查找装备节点下面的骨骼
				var node = _attachments.First;
				while (node != null)
				{
					var attachment = node.Value;
					if (attachment != null)
					{
						bone_transform = attachment.transform.FindAny(bone);

						if (bone_transform != null)
						{
							bindPoint.transform = bone_transform;
							break;
						}
					}

					node = node.Next;
				}
			}
		}
		#endregion

		#region ReferencePool

		private void OnAssetInstancedReturn()
		{
			// Pooling is skipped when the instance has AvatarMain, because Retarget may have
			// combined part meshes into it. It is also skipped when the model was replaced or when
			// there is no instance or asset.
			if (_avatarMain != null || _isReplaced || _instTransform == null || this.asset == null)
			{
				return;
			}

			if (gameObject == null || !gameObject.activeInHierarchy)
			{
				return;
			}

			// The pool root is a top-level object named actor pool; it is looked up by path on
			// each return and created when missing.
			var parent = GameObject.Find("/actor pool");

			if (parent == null)
			{
				parent = GameObjectEx.Create("actor pool");
			}

			if (parent != null)
			{
				var transform = _instTransform;
				// _instTransform is cleared before Retarget(false), which then takes the
				// no-instance branch and unbinds the controller and bind points.
				_instTransform = null;

				var go = transform.gameObject;
				go.transform.parent = parent.transform;
				// The instance is deactivated before it is pushed, so pooled instances stay
				// hidden.
				go.SetActive(false);

				asset.PushInstance(go);
				Retarget(false);
			}
		}

		private void OnAssetInstancedRetain()
		{
			// A pooled instance is pulled only when there is none, an asset exists and the model
			// was not replaced; a pooled object that is not a GameObject is ignored.
			if (_instTransform == null && this.asset != null && !_isReplaced)
			{
				var o = asset.PullInstance();
				GameObject go = o as GameObject;

				if (go != null)
				{
					go.SetActive(true);
					_instTransform = go.transform;

					// Both instancing callbacks run, in the same order as for a fresh load.
					OnAssetInstancing();
					OnAssetInstanced();
				}
			}
		}

		#endregion

		#region MonoBehaviour
		protected override void OnDestroy()
		{
			// base.OnDestroy runs first. Each attachment that is still active and enabled is then
			// destroyed at once; disabled ones are only dropped from the list.
			base.OnDestroy();

			// 附加的部件必须先于模型本身销毁
			int count = _attachments.Count;

			if (count > 0)
			{
				// A single attachment avoids the array copy. With more, the list is copied and
				// cleared before any DestroyImmediate, so the loop walks the copy and the list is
				// already empty while attachments are destroyed.
				if (count == 1)
				{
					var attachment = _attachments.First.Value;
					_attachments.Clear();

					if (attachment.isActiveAndEnabled)
					{
						UnityEngine.Object.DestroyImmediate(attachment);
					}
				}
				else
				{
					var attachments = new AttachmentProxy[count];
					_attachments.CopyTo(attachments, 0);
					_attachments.Clear();

					for (int i = 0; i < count; ++i)
					{
						var attachment = attachments[i];
						if (attachment.isActiveAndEnabled)
						{
							UnityEngine.Object.DestroyImmediate(attachment);
						}
					}
				}
			}
		}
		#endregion

		#region IRendererFilterable

		protected override void OnApplyFilterAdditional()
		{
			// Runs only when filters exist. Each attachment goes through ApplyFilterAttachment,
			// which raises ApplyFilterAttachmentDone once per attachment.
			if (_attachments != null && _rFilters != null)
			{
				var node = _attachments.First;
				while (node != null)
				{
					ApplyFilterAttachment(node.Value);
					node = node.Next;
				}
			}
		}

		protected override void OnApplyFilterAdditional(ME.Media.Fx.IRendererFilter filter)
		{
			if (_attachments != null)
			{
				var node = _attachments.First;
				// Each attachment's visibility is reset from the actor's renderable state and
				// enabled flag, and only visible ones get the single filter; unlike
				// ApplyFilterAttachment, no event is raised here.
				bool visible = (_isRenderable == null || _isRenderable.isRenderable) && this.enabled;

				while (node != null)
				{
					var attachment = node.Value;
					if (attachment != null)
					{
						attachment.visible = visible;
						if (attachment.visible)
						{
							attachment.ApplyFilter(filter);
						}
					}

					node = node.Next;
				}
			}
		}
		#endregion

		/// <summary>
		/// Called for each attachment by OnApplyFilterAdditional, and by AttachmentProxy once the
		/// actor's instance is ready. Hidden attachments skip the filters, but the event is raised
		/// on every call, also when hidden or when there are no filters.
		/// </summary>
		public void ApplyFilterAttachment(AttachmentProxy attachment)
		{
			// 装备可见操作
			attachment.visible = (_isRenderable == null || _isRenderable.isRenderable) && this.enabled;

			// 可见装备启动外观滤镜处理
			if (attachment.visible && _rFilters != null)
			{
				var child = _rFilters.First;
				while (child != null)
				{
					attachment.OnProcessRenderer(child.Value);
					child = child.Next;
				}
			}

			// 完成外观滤镜处理
			if (ApplyFilterAttachmentDone != null)
			{
				ApplyFilterAttachmentDone(this, EventArgs.Empty);
			}
		}
	}
}
