/*
 * Abstracts static calls on a Java class: one typed returning call, and one void call with
 * arguments.
 */
using UnityEngine;

namespace Facebook.Unity.Mobile.Android
{
    internal interface IAndroidJavaClass
    {
        T CallStatic<T>(string methodName);

        void CallStatic(string methodName, params object[] args);
    }
}
