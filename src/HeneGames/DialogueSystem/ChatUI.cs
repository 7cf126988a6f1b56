/*
 * Mirrors PlayerManager's chat list into a text box while the panel is active. Enabling subscribes
 * to chatHandler and redraws, disabling unsubscribes, and each received chat rebuilds the whole
 * text from the stored lines. Send hands typed text to PlayerManager.SC_SendChat and clears the
 * box.
 */
using System;
using System.Text;
using ME.Entity;
using pelvavio.chat;
using UnityEngine;
using UnityEngine.UI;

namespace HeneGames.DialogueSystem
{
    /// <summary>
    /// The world chat panel of the main screen: shows the last PlayerManager.ChatMaxCount lines the
    /// server sent and sends what the player types.
    /// </summary>
    public class ChatUI : MonoBehaviour
    {
        public Text content;
        public InputField input;

        public void OpenClose()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }

        void OnEnable()
        {
            PlayerManager.chatHandler += OnChatReceived;
            // Catches up on lines that arrived while the panel was hidden and no handler was
            // attached.
            Redraw();
        }

        void OnDisable()
        {
            PlayerManager.chatHandler -= OnChatReceived;
        }

        // 发送按钮
        public void Send()
        {
            if (input == null || string.IsNullOrEmpty(input.text))
            {
                return;
            }
            PlayerManager.SC_SendChat(input.text);
            input.text = string.Empty;
        }

        private void OnChatReceived(object chat, EventArgs e)
        {
            Redraw();
        }

        private void Redraw()
        {
            if (content == null)
            {
                return;
            }
            var sb = new StringBuilder();
            int count = PlayerManager.chatCount;
            // Starts ChatMaxCount lines before the end: with 25 stored lines and a maximum of 20,
            // indices 5 to 24 are drawn, and fewer lines than the maximum start at 0.
            for (int i = Math.Max(0, count - PlayerManager.ChatMaxCount); i < count; ++i)
            {
                ClientChatInfo info = PlayerManager.GetChatByIndex(i);
                if (sb.Length > 0)
                {
                    sb.Append('\n');
                }
                sb.Append('[').Append(info.charname).Append("] ").Append(info.chatdetail);
            }
            content.text = sb.ToString();
        }
    }
}
