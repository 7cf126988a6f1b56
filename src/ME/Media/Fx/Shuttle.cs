/*
 * Moves the 3D game camera between a chosen target and the planet camera's pose, in step with an
 * Animator. Search() fires the "find" trigger and enters the Search state, in which every Update
 * eases the camera toward target. Return() fires "found" and goes back to the Return state, where
 * the camera eases toward the planet camera's transform only while layer 0 of the animator is in a
 * state named "found". Awake caches the camera transform, the planet camera and the Animator only
 * when both the 3D camera and the scene exist; otherwise those fields stay null.
 */
using UnityEngine;
using ME.Scene;

namespace ME.Media.Fx
{
    /// <summary>
    /// 穿梭脚本
    /// </summary>
    public class Shuttle : MonoBehaviour
    {
        /// <summary>
        /// Return is the first member, so it is the zero value that an unset EState field holds.
        /// </summary>
        public enum EState
        {
            Return,     // 返回状态，是默认状态
            Search,     // 寻找状态，由外部调用
        }

        private Transform _camT;
        private PlanetCamera _pCam;
        public Transform target;
        private Animator _anim;
        /// <summary>
        /// Starts as Return because that is the zero value, so a new instance runs _OnReturn every
        /// frame until Search is called.
        /// </summary>
        private EState _state;

        public float speed = 10f;

        private void Awake()
        {
            if (GameInstance.cam3d != null && GameStory.GetScene() != null)
            {
                _camT = GameInstance.cam3d.transform;
                _pCam = GameStory.GetScene().planetCamera;
                _anim = GetComponent<Animator>();
            }
        }

        public void Search()
        {
            // Triggers fire only on a real state change, so repeated Search or Return calls do not
            // queue extra animator triggers.
            if (_state != EState.Search)
            {
                _anim.SetTrigger("find");
                _state = EState.Search;
            }
        }

        public void Return()
        {
            if (_state != EState.Return)
            {
                _anim.SetTrigger("found");
                _state = EState.Return;
            }
        }

        private void Update()
        {
            switch(_state)
            {
            case EState.Search:
                _OnSearch();
                break;
            case EState.Return:
                _OnReturn();
                break;
            default:
                break;
            }
        }

        private void _OnReturn()
        {
            AnimatorStateInfo info = _anim.GetCurrentAnimatorStateInfo(0);

            // Outside the "found" animator state, for example during the transition into it, the
            // camera is left where it is.
            if (info.IsName("found"))
            {
                Transform tar = _pCam.transform;

                // The rate is a per-frame fraction of the remaining gap: speed 10 at 60 fps gives
                // about 0.167, so each frame closes about a sixth of the distance; Lerp clamps t
                // to 1, so a rate of 1 or more snaps the camera to the pose.
                float rate = Time.deltaTime * speed;
                _camT.position = Vector3.Lerp(_camT.position, tar.position, rate);
                _camT.rotation = Quaternion.Lerp(_camT.rotation, tar.rotation, rate);
            }
        }

        private void _OnSearch()
        {
            // This branch does not check the animator state, so the camera follows target from the
            // first frame after Search(); target must be assigned by then.
            float rate = Time.deltaTime * speed;
            _camT.position = Vector3.Lerp(_camT.position, target.position, rate);
            _camT.rotation = Quaternion.Lerp(_camT.rotation, target.rotation, rate);
        }
    }
}
