/*
 * Disposable listener that can compare itself with another object, handle a raised event and
 * report whether it is one-shot.
 */
using System;

namespace ME.Utils
{
    public interface IEventListener : IDisposable
    {
        bool isOneShot { get; }

        bool Compare(object other);

        bool OnEventRaised(object sender, object args);
    }
}
