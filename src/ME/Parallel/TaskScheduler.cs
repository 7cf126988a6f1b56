/*
 * Defines a task of enter, update and exit callbacks and a Unity component that logs processor
 * count and system memory once, on Awake.
 */
namespace ME.Parallel {
    using UnityEngine;
    using System;
    using System.Diagnostics;
    using Debug = UnityEngine.Debug;

    public class Task {
        public System.Action onEnter;
        public System.Func<bool> onUpdate;
        public System.Action onExit;

        public Task() {

        }

    }

    public class TaskScheduler : MonoBehaviour
    {
        public TaskScheduler() {

        }

        void Awake() {

            Debug.Log("processorCount: " + SystemInfo.processorCount);
            // Unity reports systemMemorySize in megabytes.
            Debug.Log("systemMemorySize: " + SystemInfo.systemMemorySize);

        }

        public void AddTask(ME.Parallel.Task task) {
            
        }

        private void TaskUpdateThreaded() {

        }

    }

}
