using ME.Utils;
using UnityEngine;

namespace ME.Media.Audio
{
    public enum ESoundType
    {

        /// <summary>
        /// Play starts at 1, so 0 is not a valid type. Per the inline notes, only Play needs the
        /// caller to keep a reference to avoid recycling, and Standalone is never recycled.
        /// </summary>
        Play = 1,//需要引用，其他情况有可能被回收 [播放]
        OneShot,//播放一次，回收 [播放完成后，回收]
        Standalone,//不回收
        Background,//循环播放 [背景音乐]
        UIOneShot,//UI特效音乐 [只播放音频片段]
    }

}
