/*
 * Makes equipment loaded from its own asset follow a bone of its owning actor. After its asset
 * loads, it waits for the actor's instance through AssetInstanced, then runs the base load step
 * and lets the actor apply its renderer filters. Each LateUpdate copies the bind point's position
 * and rotation, and the actor's local scale, onto its instance.
 */
using ME.Media.Model;
using ME.Media.Fx;
using ME.Assets;
using ME.Assets.Proxy;
using UnityEngine;
using System;

namespace ME.Media.Actor
{
	public class AttachmentProxy : GameObjectProxy
	{
		// 关联的骨骼节点, 用于将附着物伸展到合适的动作
		public ActorProxy actorProxy = null;
		// 关联的绑定点
		public BindPoint bindPoint = null;

		// 装配点
		public string attachPoint = null;

		public AttachmentProxy()
		{
		}

		#region MonoBehaviour
		protected override void OnDestroy()
		{
			// Unsubscribes, so the actor no longer calls back into a destroyed attachment.
			if (actorProxy != null)
			{
				// @NOTE: 优先级一定小于所附加的 Actor
				actorProxy.AssetInstanced -= actorProxy_AssetInstanced;
				actorProxy = null;
			}

			base.OnDestroy();
		}
		#endregion

		#region Asset
		protected override void OnAssetLoaded()
		{
			if (actorProxy == null)
			{
				// Without an owner, the method returns before base.OnAssetLoaded, which otherwise
				// runs from the handler below.
				Debug.LogError("必须附加在 ActorProxy 节点上");
				return;
			}

			// @NOTE: 优先级一定小于所附加的 Actor
			actorProxy.AssetInstanced += actorProxy_AssetInstanced;

			if (actorProxy.isInstanced)
			{
				// @WARN: 把这作为最内级的挂接, 因为 Actor 事件触发先最外层, 再到内层
				actorProxy_AssetInstanced(null, EventArgs.Empty);
			}
		}

		private void actorProxy_AssetInstanced(object sender, EventArgs e)
		{
			// 资产加载完毕则表示 GameObject 必然准备妥当
			// 至于外观, 主 Actor 直接发起过滤, 这里需要包容, 因此直接调用 Base 的方法
			base.OnAssetLoaded();
			actorProxy.ApplyFilterAttachment(this);
		}
		#endregion

		public void OnProcessRenderer(IRendererFilter filter)
		{
			if (_renderers != null && filter != null)
			{
				var child = _renderers.First;
				while (child != null)
				{
					var renderer = child.Value;

					// 部件本身的可见性
					renderer.enabled = (_isRenderable == null || _isRenderable.isRenderable) && this.enabled;
					if (renderer.enabled)
					{
						filter.OnProcessRenderer(this, renderer);
					}

					child = child.Next;
				}
			}
		}

		private void LateUpdate()
		{
			// Nothing moves until a bind point and an instance both exist, nor while the bone is
			// unresolved.
			if (bindPoint != null && _instTransform != null)
			{
				var bindTransform = bindPoint.transform;

				if (bindTransform != null)
				{
					_instTransform.position = bindTransform.position;
					_instTransform.rotation = bindTransform.rotation;
					_instTransform.localScale = actorProxy.localScale;
				}
			}
		}
	}
}
