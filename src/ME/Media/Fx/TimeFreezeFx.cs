/*
 * Acts as an effect entry that, instead of building an effect runtime, starts a time freeze under
 * the active scene's sfx root. All three Instantiate overloads ignore their arguments and forward
 * to _Instantiate, which returns null on every path. Nothing is set up when the NoTimeFreezeFx
 * game option is on or when there is no active scene. The five timing values stored by the
 * constructor are passed on to TimeFreeze.Setup.
 */
using UnityEngine;
using ME.Utils;
using ME.Scene;
using ME.Entity;
using ME.Media.Helper;

namespace ME.Media.Fx
{
    public class TimeFreezeFx : IEffectEntry
    {
        private float _speed;
        private float _restore;
        private float _scale;
        private float _delay;
        private float _stay;

        /// <summary>
        /// 时间冻结特效构造函数
        /// </summary>
        /// <param name="speed">时间冻结时间</param>
        /// <param name="restore">归一所需时间</param>
        /// <param name="scale">timeScale变化倍率</param>
        /// <param name="stay">冻结停留时间</param>
        public TimeFreezeFx(float speed, float restore, float scale, float stay, float delay)
        {
            _speed = speed;
            _restore = restore;
            _scale = scale;
            _stay = stay;
            // delay is the last constructor parameter and is also passed last to TimeFreeze.Setup.
            _delay = delay;
        }

        /// <summary>
        /// The container, soldiers and positions are not used; every overload produces the same
        /// freeze.
        /// </summary>
        public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, PlanetSoldier who_s, PlanetSoldier who_r)
        {
            return _Instantiate();
        }

        public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, PlanetSoldier who_r)
        {
            return _Instantiate();
        }

        public IEffectRuntime Instantiate(IEffectRuntimeContainer parent, Vector3 pos2d_s, Vector3 pos2d_r)
        {
            return _Instantiate();
        }

        private IEffectRuntime _Instantiate()
        {
            if (GameInstance.GetOption(EGameOptions.NoTimeFreezeFx))
            {
                return null;
            }

            PlanetScene sc = GameStory.GetActiveScene();
            if (sc != null)
            {
                var root = sc.sfxRoot.gameObject;
                // The argument order differs from the constructor's: restore, scale, speed, stay,
                // then delay.
                TimeFreeze.Setup(root, _restore, _scale, _speed, _stay, _delay);
            }
            return null;
        }
    }
}
