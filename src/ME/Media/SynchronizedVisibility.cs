/*
 * Keeps a PrefabProxy's visible flag equal to an ActorProxy's visible flag. Setup finds or adds
 * this component on the effect's GameObject, records the effect, and calls SetActorProxy.
 * SetActorProxy moves the VisibilityChanged subscription from the old proxy to the new one and
 * syncs once right away. When there is no actor proxy, the effect is hidden. OnDestroy removes the
 * handler so the actor proxy no longer calls into a destroyed component.
 */
using UnityEngine;
using System;
using ME.Media.Fx;
using ME.Media.Actor;

namespace ME.Media
{
    /// <summary>
    /// 同步可视表现,可视性与角色proxy的可视性同步.
    /// </summary>
    public class SynchronizedVisibility : MonoBehaviour
    {
        private PrefabProxy _fx;
        private ActorProxy _actorProxy;

        public PrefabProxy fx
        {
            get { return _fx; }
        }

        /// <summary>
        /// ActorProxy组件
        /// </summary>
        public ActorProxy actorProxy
        {
            get { return _actorProxy; }
            set { SetActorProxy(value); }
        }

        /// <summary>
        /// 设置角色代理
        /// </summary>
        /// <param name="value"></param>
        public void SetActorProxy(ActorProxy value)
        {
            // Passing the current proxy again changes nothing and skips the immediate sync, even
            // when Setup has just assigned a different _fx.
            if (_actorProxy != value)
            {
                //取消原来角色表现和特效表现的关联
                if (_actorProxy != null)
                {
                    _actorProxy.VisibilityChanged -= actorProxy_VisibilityChanged;
                }

                _actorProxy = value;

                //加入的角色表现的可视性响应
                if (_actorProxy != null)
                {
                    _actorProxy.VisibilityChanged += actorProxy_VisibilityChanged;
                }
                // Syncs right away so the effect matches the new proxy without waiting for its
                // next event; with a null proxy this hides the effect.
                actorProxy_VisibilityChanged(_actorProxy, EventArgs.Empty);
            }
        }

        void OnDestroy()
        {
            //取消角色表现和特效表现的关联
            if (_actorProxy != null)
            {
                _actorProxy.VisibilityChanged -= actorProxy_VisibilityChanged;
            }
        }

        void actorProxy_VisibilityChanged(object sender, EventArgs e)
        {
            if (_fx != null)
            {
                // A null actor proxy counts as invisible.
                _fx.visible = _actorProxy != null ? _actorProxy.visible : false;
            }
        }

        public static void Setup(PrefabProxy fx, ActorProxy actorProxy)
        {
            // A null effect, or one that is not active in the hierarchy, is ignored and gets no
            // component.
            if (fx != null && fx.gameObject.activeInHierarchy)
            {
                // 获得特效对象上的可视性同步组件对象
                SynchronizedVisibility inst = fx.GetComponent<SynchronizedVisibility>();
                if (inst == null)
                {
                    inst = fx.gameObject.AddComponent<SynchronizedVisibility>();
                }
                // _fx is assigned before SetActorProxy so that the sync inside it can reach the
                // effect.
                inst._fx = fx;
                inst.SetActorProxy(actorProxy);
            }
        }
    }
}
