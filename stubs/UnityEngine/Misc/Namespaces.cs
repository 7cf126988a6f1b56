// Stand-in for Unity's UnityEngine.Assertions, UnityEngine.Audio and UnityEngine.AI: the few types the game's using lines reach.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(message + (userMessage == null ? "" : " " + userMessage)) { }
    }

    public static class Assert
    {
        public static void IsTrue(bool condition) { IsTrue(condition, null); }

        public static void IsTrue(bool condition, string message)
        {
            if (!condition) throw new AssertionException("Value was False", message);
        }

        public static void IsFalse(bool condition) { IsTrue(!condition, null); }
        public static void IsFalse(bool condition, string message) { IsTrue(!condition, message); }

        public static void IsNotNull(object value) { IsNotNull(value, null); }

        public static void IsNotNull(object value, string message)
        {
            if (value == null || (value is UnityEngine.Object && (UnityEngine.Object)value == null))
                throw new AssertionException("Value was Null", message);
        }

        public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }

        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!Equals(expected, actual)) throw new AssertionException("Values are not equal. Expected: " + expected + " == " + actual, message);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; set; }
        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        /// <summary>
        /// Only stores the target and returns true, and nothing moves the agent, unlike Unity,
        /// which plans a path and steers the agent along it.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }
    }
}
