using System.Collections.Generic;
using UnityEngine;

namespace ME.UI
{
    /// <summary>
    /// 角色信息界面: holds the character's panels (equipment, skills, bag, inlay, strong room, furnace) as
    /// SubUIs, inactive until their tab is chosen; the tab toggles open one at a time, the first on start.
    /// </summary>
    public class CharacterUI : Frame
    {
        public List<SubUI> tabs;

        private int _current = -1;

        public int current { get { return _current; } }

        // The panels report the end of their move; nothing waits on it.
        private static void _MoveEnd()
        {
        }

        protected override void Start()
        {
            base.Start();
            OpenTab(0);
        }

        /// <summary>
        /// The open panel moves out and hides; the chosen one shows at its start place and moves in.
        /// </summary>
        public void OpenTab(int index)
        {
            if (index == _current || index < 0 || index >= tabs.Count)
            {
                return;
            }
            if (_current >= 0)
            {
                tabs[_current].CloseUI(_MoveEnd);
                tabs[_current].gameObject.SetActive(false);
            }
            _current = index;
            var next = tabs[index];
            next.gameObject.SetActive(true);
            next.InitUI();
            next.OpenUI(_MoveEnd);
        }

        public void CloseUI()
        {
            if (_current >= 0)
            {
                tabs[_current].CloseUI(_MoveEnd);
            }
            DestoryUI();
        }
    }
}
