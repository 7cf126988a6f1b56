/*
 * Sound layers and a listener that is called with a layer and its new volume.
 */
using ME.Utils;

namespace ME.Media.Audio
{
    public enum ESoundLayer
    {
        UI,
        BGM,
        SFX,
    }

    public interface IVolumeListener
    {
        void OnVolumeChanged(ESoundLayer type, float volume);
    }
}
