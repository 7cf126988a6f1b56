/*
 * Collects game log messages in a capped linked list and shows them one at a time in an on-screen
 * debug panel drawn with Unity's immediate-mode GUI. The scene instance registers itself in Awake.
 * The static Write, SetServer and SetVersion calls forward to that instance and do nothing while
 * none exists. Start fills the version and server header lines. OnGUI toggles the shared
 * visibility flag and lets the user step through messages with PREV and NEXT, which move the
 * viewed node and its index label together.
 */
using ME.Media.Actor;
using ME.UI;
using UnityEngine;
using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;

namespace ME.UI
{
public class Console : MonoBehaviour
{
    private static Console _instance;

    private static bool _visible = false;
    public static bool isVisible
    {
        get
        {
            return _visible;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        _SetVersion();
        _SetServer();
    }

    private int _index = 0;

    /// <summary>
    /// The message being shown. It is set only when the first message arrives, and it stays on that
    /// message as more are appended, so the panel does not follow new entries.
    /// </summary>
    private LinkedListNode<GameLogMessage> _node = null;

    private string _ver = string.Empty;

    private string _server = string.Empty;

    /// <summary>
    /// Cap on stored messages; when a write pushes the count past it, the oldest message is
    /// dropped.
    /// </summary>
    private int _max = 100;

    private string _indexStr = string.Empty;

    private LinkedList<GameLogMessage> _msgs = new LinkedList<GameLogMessage>();

    public static void Write(GameLogMessage msg)
    {
        if (_instance != null)
        {
            _instance._Write(msg);
        }
    }

    public static void SetServer()
    {
        if (_instance != null)
        {
            _instance._SetServer();
        }
    }

    public static void SetVersion()
    {
        if (_instance != null)
        {
            _instance._SetVersion();
        }
    }

    // 服务器
    private void _SetServer()
    {
        // Reads the connection's static fields once, and the panel keeps this text until SetServer
        // is called again. A null or empty ip shows the offline line, and a null account shows as
        // empty.
        _server = string.IsNullOrEmpty(GameConnection.ip) ? "[SERVER] 离线" : string.Format("[SERVER] {0}:{1} ({2}/{3})", GameConnection.ip, GameConnection.port, GameConnection.phase, GameConnection.account ?? string.Empty);
    }

    // 版本
    private void _SetVersion()
    {
        _ver = "[VERSION] DEBUG";
    }

    private void _Write(GameLogMessage msg)
    {
        _msgs.AddLast( msg );

        if (_node == null)
        {
            _node = _msgs.First;
            _SetIndex(0);
        }

        // LIMIT
        if (_msgs.Count > _max)
        {
            LinkedListNode<GameLogMessage> first = _msgs.First;
            if (first != null)
            {
                // If the viewer is on the message being dropped, the view moves to the next
                // message and the index goes up by one. For example, viewing index 0 when the
                // 101st message arrives leaves the view on the next message at index 1.
                if (first == _node)
                {
                    _node = _node.Next;
                    _SetIndex(_index + 1);
                }
                _msgs.Remove( first );
            }
        }
    }
    
    private void _SetIndex(int index)
    {
        _index = index;
        _indexStr = string.Format("MSG_INDEX: {0}", _index);
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(Screen.width * 0.5f, 0.0f, 100.0f, 20.0f), "CONSOLE"))
        {
            _visible = !_visible;
        }

        if (_visible)
        {
            // VER
            GUI.TextArea(new Rect(0.0f, 20.0f, Screen.width, 20.0f), _ver);

            // SERVER
            GUI.TextArea(new Rect(0.0f, 40.0f, Screen.width, 20.0f), _server);

            GUI.Label(new Rect(0.0f, 60.0f, Screen.width, 20.0f), _indexStr);

            if (_node != null)
            {
                // MSG
                GUI.TextArea(new Rect(0.0f, 80.0f, Screen.width, 100.0f), _node.Value.text ?? string.Empty);

                GUI.TextArea(new Rect(0.0f, 180.0f, Screen.width, Screen.height - 210.0f), _node.Value.stackTrace ?? string.Empty);

                // PREV
                if (_node.Previous != null && GUI.Button(new Rect(0.0f, Screen.height - 30.0f, Screen.width * 0.5f, 30.0f), "PREV"))
                {
                    // The button is drawn only when a neighbour exists, because the null check
                    // short-circuits GUI.Button. Index and node always move together.
                    _SetIndex(_index - 1);
                    _node = _node.Previous;
                }

                // NEXT
                if (_node.Next != null && GUI.Button(new Rect(Screen.width * 0.5f, Screen.height - 30.0f, Screen.width * 0.5f, 30.0f), "NEXT"))
                {
                    _SetIndex(_index + 1);
                    _node = _node.Next;
                }
            }
        }
    }
}
}
