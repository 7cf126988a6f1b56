/*
 * UI frame contract: name, GameObject and state checks, child lookup, loading by name, click
 * sound, Unity SendMessage forwarding and closing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ME.UI
{
    public interface IFrame
    {
        string name { get; }

        GameObject gameObject { get; }

        /// <summary>
        /// isReady, isOpen and isClose are separate properties, so each implementation decides how
        /// they relate.
        /// </summary>
        bool isReady { get; }
        bool isOpen { get; }
        bool isClose { get; }
        bool enabled { get; }
        bool IsActived();
        AudioClip GetClickSound();
        Transform FindChild(string name);
        bool Load(string name);
        void SendMessage(string method, SendMessageOptions opt); 
        void Close();
    }
}
