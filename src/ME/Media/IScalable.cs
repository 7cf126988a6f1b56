/*
 * Objects whose size or time scale can be set; both interfaces expose isDisposed so callers can
 * check it before a write.
 */
using UnityEngine;

namespace ME.Media
{
    public interface IScalable
    {
        /// <summary>
        /// 是否已经被释放
        /// </summary>
        bool isDisposed { get; }

        float scale { get; set; }

        GameObject gameObject { get; }
    }

    public interface ITimeScalable
    {
        float timeScale { get; set; }

        bool isDisposed { get; }
    }
}
