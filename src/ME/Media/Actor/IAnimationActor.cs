/*
 * Animation playback contract: play or cross-fade a named clip with context, speed, length and a
 * Unity PlayMode, or stop a clip.
 */
namespace ME.Media.Actor
{
    public interface IAnimationActor
    {
        bool Play(string clipName, string context, float speed, float length, UnityEngine.PlayMode playMode);

        bool CrossFade(string clipName, string context, float speed, float length, float fade, UnityEngine.PlayMode playMode);

        void StopAnimation(string clipName);
    }
}
