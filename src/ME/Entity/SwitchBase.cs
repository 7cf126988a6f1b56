/*
 * Animates the camera between a planet view and a galaxy overview, frame by frame from Update.
 * Derived classes supply the offset, camera distance and side move, and they start a transition by
 * setting _state to ToGalaxy or ToPlanet. The public ToGalaxy and ToPlanet here only prepare,
 * saving the planet's tint and the camera background. While a transition runs, _ToGalaxy or
 * _ToPlanet adds to _elapsedTime, blends the camera pose, background colour and planet tint, and
 * reports progress through StateChangeHandler. When it finishes, it sets the resting state.
 * CalculateParams is what resets _elapsedTime.
 */
using UnityEngine;
using ME.Utils;
namespace ME.Entity
{
    public abstract class SwitchBase : MonoBehaviour, ISoundThread
    {
        public enum EState
        {
            InGalaxy,   //在宇宙中
            ToGalaxy,  //切换到宇宙
            OnPlanet,    //在星球上
            ToPlanet,   //切换到星球
            None,
            Closing,
        }

        public Transform galaxy;          //宇宙
        public Transform watchGalaxy;    //观察宇宙
        public Transform represent;     //行星

        public Transform mainPlanet;    //主星

        /// <summary>
        /// Gets the current state and a progress from 0 to 1. On each transition frame it fires
        /// first with 0 and then with that frame's progress, and once with 1 when the state
        /// settles.
        /// </summary>
        public System.Action<EState, float> StateChangeHandler;
        
        protected ME.Scene.PlanetScene _scene;  //场景
        /// <summary>
        /// Update animates only in ToGalaxy and ToPlanet; every other state is idle.
        /// </summary>
        protected EState _state = EState.OnPlanet;  //状态　
        protected Transform _cameraTransform;   //相机变换
        protected Transform _currentPlanet;  //当前星球

        protected Vector3 _originalGalaxyPosition;  //原始宇宙坐标
        protected Vector3 _originalWatchGalaxyPosition; //原始观察宇宙坐标
        protected Vector3 _originalRepresentPosition; //原始行星坐标

        protected Color _planetBackgroundColor = Color.black;   //行星背景色
        /// <summary>
        /// Saved before a switch. The transitions keep its RGB while they fade the alpha, and
        /// _ToPlanet restores it in full at the end.
        /// </summary>
        protected Color _switchPrevColor = Color.white; //　切换前的颜色

        protected float _elapsedTime = 0f;  //经过的时间
        public float totalTime = 1.2f;   //总时间
        /// <summary>
        /// Exponent of the camera easing in _ToGalaxy only; _ToPlanet uses the fixed exponents 10
        /// and 4.
        /// </summary>
        public float power = 10f;       //插值指数

        //坐标
        private Vector3 _scaleStartPosition = Vector3.zero;
        /// <summary>
        /// Start and end of the galaxy's slide in _ToPlanet. Both zero marks them as not yet
        /// captured, and they are zeroed again when that transition finishes.
        /// </summary>
        private Vector3 _scaleEndPosition = Vector3.zero;
       
        public EState state
        {
            get
            {
                return _state;
            }
        }
        public abstract ESoundFlags soundFlags { get; }

        //切换到宇宙
        public virtual void ToGalaxy()
        {
            galaxy.gameObject.SetActive(true);
            // Restores full scale, because _ToPlanet shrinks the galaxy to zero.
            galaxy.localScale = Vector3.one;
            GameAudio.PlayByName("星系切换");
            _scene.planetCamera.StopTranslate();
            _planetBackgroundColor = _scene.planetCamera.theCamera.backgroundColor;
            if (_currentPlanet != null)
            {
                MeshRenderer renderer = _currentPlanet.GetComponentInChildren<MeshRenderer>();
                if (renderer != null && renderer.material != null)
                {
                    _switchPrevColor = renderer.material.GetColor(ShaderEx.TintColorID);
                }
            }
        }

        //切换到当前星球
        public virtual void ToPlanet(Transform planet)
        {
            _scene.planetCamera.StopTranslate();
            if (_currentPlanet != null)
            {
                MeshRenderer renderer = _currentPlanet.GetComponentInChildren<MeshRenderer>();
                if (renderer != null && renderer.material != null)
                {
                    _switchPrevColor = renderer.material.GetColor(ShaderEx.TintColorID);
                }
            }
        }


        //设置偏移
        protected abstract void SetOffset();

        //摄相机距离场景距离
        protected abstract float GetDistanceBetweenCameraAndScene();

        //到一边去
        protected abstract void _ToSide();
      

        protected virtual void Start()
        {
            _scene = GameStory.GetScene();
            if (_scene != null)
            {
                // In Ready or Staging the scene has not finished loading, so the setup waits for
                // its OnLoaded event; otherwise it runs at once.
                if (_scene.state == ME.Scene.EBattleState.Ready||_scene.state ==  ME.Scene.EBattleState.Staging)
                {
                    _scene.RegisterEvt("OnLoaded", OnFirstSceneLoaded);
                }
                else
                {
                    OnFirstSceneLoaded();
                }
            }
            if (GameInstance.cam3d != null && GameStory.GetScene() != null)
            {
                _cameraTransform = GameInstance.cam3d.transform;
            }
            // The main planet is the first current planet, the one whose tint the transitions
            // fade.
            _currentPlanet = mainPlanet;
            
            _originalGalaxyPosition = galaxy.localPosition;
            _originalWatchGalaxyPosition = watchGalaxy.localPosition;
        }

        /// <summary>
        /// 切换到宇宙
        /// </summary>
        protected virtual void _ToGalaxy()
        {
            if (_cameraTransform == null)
            {
                return;
            }
            if (StateChangeHandler != null)
            {
                StateChangeHandler(_state, 0f);
            }

            _elapsedTime += Time.deltaTime;
            // Normalised progress; e.g. with totalTime 1.2, 0.6 s elapsed gives 0.5.
            float time = _elapsedTime / totalTime;

            if (_currentPlanet != null)
            {
                // Alpha stays 0 until progress 0.25 and reaches 1 at 0.75, because Mathf.Lerp
                // clamps its factor; e.g. 0.5 gives alpha 0.5.
                _currentPlanet.GetComponentInChildren<MeshRenderer>().material.SetColor(ShaderEx.TintColorID, new Color(_switchPrevColor.r, _switchPrevColor.g, _switchPrevColor.b, Mathf.Lerp(0f, 1f, (time - 0.25f) * 2f)));
            }
            if (time <= 0.5f)
            {
                // Ease-in over the first half: the blend rises from 0 to 0.5 as (2t)^power/2. For
                // example, t 0.4 with power 10 gives about 0.054, so the camera barely moves at
                // first.
                float lerp = Mathf.Pow(time * 2f, power) * 0.5f;
                _scene.planetCamera.theCamera.backgroundColor = Color.Lerp(_planetBackgroundColor, Color.black, lerp);
                _cameraTransform.position = Vector3.Lerp(_scene.planetCamera.transform.position, watchGalaxy.position, lerp);
                _cameraTransform.rotation = Quaternion.Lerp(_scene.planetCamera.transform.rotation, watchGalaxy.rotation, lerp);
                if (StateChangeHandler != null)
                {
                    StateChangeHandler(_state, time);
                }
            }
            else if (time > 0.5f && time <= 1f)
            {
                // The planet scene is switched off once the camera is past halfway to the galaxy
                // view.
                _scene.isEnabled = false;
                // Mirror ease-out over the second half, meeting the first half at 0.5 when t is
                // 0.5; e.g. with power 10, t 0.75 gives 1 - (-0.5)^10/2, about 0.9995.
                float lerp = 1f - Mathf.Pow((time - 1f) * 2f, power) * 0.5f;
                _scene.planetCamera.theCamera.backgroundColor = Color.Lerp(_planetBackgroundColor, Color.black, lerp);
                _cameraTransform.position = Vector3.Lerp(_scene.planetCamera.transform.position, watchGalaxy.position, lerp);
                _cameraTransform.rotation = Quaternion.Lerp(_scene.planetCamera.transform.rotation, watchGalaxy.rotation, lerp);
                if (StateChangeHandler != null)
                {
                    StateChangeHandler(_state, time);
                }
            }
            else
            {
                // Past the end, the camera is placed exactly on the galaxy view and the state
                // becomes InGalaxy, which stops Update from calling this again.
                _cameraTransform.position = watchGalaxy.position;
                _cameraTransform.rotation = watchGalaxy.rotation;
                _state = EState.InGalaxy;
                _scene.planetCamera.theCamera.backgroundColor = Color.black;
                if (StateChangeHandler != null)
                {
                    StateChangeHandler(_state, 1f);
                }

            }
        }

        /// <summary>
        /// 切换到星球
        /// </summary>
        protected virtual void _ToPlanet()
        {
            if (_cameraTransform == null)
            {
                return;
            }
            if (StateChangeHandler != null)
            {
                StateChangeHandler(_state, 0f);
            }

            _elapsedTime += Time.deltaTime;
            float time = _elapsedTime / totalTime;

            // The slide path is captured on the first frame of this transition only.
            if (_scaleStartPosition == Vector3.zero && _scaleEndPosition == Vector3.zero)
            {
                _scaleStartPosition = galaxy.position;
                _scaleEndPosition = _currentPlanet.position;
            }
            _currentPlanet.GetComponentInChildren<MeshRenderer>().material.SetColor(ShaderEx.TintColorID, new Color(_switchPrevColor.r, _switchPrevColor.g, _switchPrevColor.b, Mathf.Lerp(0f, 1f, (time - 0.25f) * 2f)));
            // Over the whole transition the galaxy shrinks to nothing while sliding onto the
            // current planet.
            galaxy.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, time);
            galaxy.position = Vector3.Lerp(_scaleStartPosition, _scaleEndPosition, time);
            if (time <= 0.5f)
            {
                // Same two-half curve as _ToGalaxy, with exponent 10 going in and 4 coming out;
                // both give 0.5 at t 0.5.
                float lerp = Mathf.Pow(time * 2f, 10f) * 0.5f;
                _scene.planetCamera.theCamera.backgroundColor = Color.Lerp(Color.black, _planetBackgroundColor, lerp);
                _cameraTransform.position = Vector3.Lerp(watchGalaxy.position, _scene.planetCamera.transform.position, lerp);
                _cameraTransform.rotation = Quaternion.Lerp(watchGalaxy.rotation, _scene.planetCamera.transform.rotation, lerp);
                if (StateChangeHandler != null)
                {
                    StateChangeHandler(_state, time);
                }
            }
            else if (time > 0.5f && time <= 1f)
            {
                float lerp = 1f - Mathf.Pow((time - 1f) * 2f, 4f) * 0.5f;
                _scene.planetCamera.theCamera.backgroundColor = Color.Lerp(Color.black, _planetBackgroundColor, lerp);
                _cameraTransform.position = Vector3.Lerp(watchGalaxy.position, _scene.planetCamera.transform.position, lerp);
                _cameraTransform.rotation = Quaternion.Lerp(watchGalaxy.rotation, _scene.planetCamera.transform.rotation, lerp);
                if (StateChangeHandler != null)
                {
                    StateChangeHandler(_state, time);
                }
                // The planet scene is enabled again in the second half, before the camera arrives.
                _scene.isEnabled = true;
            }
            else
            {
                _cameraTransform.position = _scene.planetCamera.transform.position;
                _cameraTransform.rotation = _scene.planetCamera.transform.rotation;
                _state = EState.OnPlanet;
                // Finishing restores the planet tint and the galaxy's scale and position. It also
                // clears the captured path so the next switch captures it again, then hides the
                // galaxy until ToGalaxy shows it.
                GameAudio.Pop(this);
                _currentPlanet.GetComponentInChildren<MeshRenderer>().material.SetColor(ShaderEx.TintColorID, _switchPrevColor);
                galaxy.localScale = Vector3.one;
                galaxy.position = _scaleStartPosition;
                _scaleStartPosition = Vector3.zero;
                _scaleEndPosition = Vector3.zero;
                galaxy.gameObject.SetActive(false);

                _scene.planetCamera.theCamera.backgroundColor = _planetBackgroundColor;
                if (StateChangeHandler != null)
                {
                    StateChangeHandler(_state, 1f);
                }
            }
        }
             
        //-----------------------------------------------------------
        protected virtual void Update()
        {
            switch (_state)
            {
                case EState.ToGalaxy:
                    _ToGalaxy();
                    break;
                case EState.ToPlanet:
                    _ToPlanet();
                    break;
                default:
                    break;
            }
        }

        protected virtual void OnDestroy()
        {
            // Releases this sound thread and drops the load listener in case the scene never
            // raised OnLoaded.
            GameAudio.Pop(this);
            if (_scene != null)
            {
                _scene.UnregisterEvt("OnLoaded", OnFirstSceneLoaded);
            }
        }

        protected void CalculateParams()
        {
            _originalRepresentPosition = _scene.represent.transform.position;
            // The transition methods only add to _elapsedTime, so without this reset a new
            // transition would start at the previous one's end and finish at once.
            _elapsedTime = 0f;
        }
      
        //加载第一个场景
        protected virtual void OnFirstSceneLoaded()
        {
            // Unsubscribes so this runs once, then copies the scene represent's x and z into the
            // local represent while keeping the local height.
            _scene.UnregisterEvt("OnLoaded", OnFirstSceneLoaded);
            represent.localPosition = new Vector3(_scene.represent.transform.localPosition.x, represent.localPosition.y, _scene.represent.transform.localPosition.z);
        }
    }
}
