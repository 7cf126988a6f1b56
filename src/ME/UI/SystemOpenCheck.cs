using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ME.Entity;
using ME.Localization;

namespace ME.UI
{
    /// <summary>
    /// Locks a control until the hero reaches the level set in the open data for systemID.
    /// </summary>
    [RequireComponent(typeof(Selectable))]
    public class SystemOpenCheck : MonoBehaviour, IPointerClickHandler
    {
        public ESystemType systemID;

        Selectable _selectable;
        IPointerClickHandler _clickable;

        void Start()
        {
            _selectable = GetComponent<Selectable>();
            // The Selectable must also handle clicks, such as a Button, for a click to do
            // anything.
            _clickable = _selectable as IPointerClickHandler;

            if (_selectable == null || _clickable == null)
            {
                return;
            }

            if (PlayerManager.mainSoldier != null)
            {
                // Re-checks on every level up. Without a main soldier the state is set only once,
                // below.
                PlayerManager.mainSoldier.Register0("Levelup", OnLevelUp, false);
            }
            // Sets the initial state without waiting for a level up.
            OnLevelUp();
        }

        void OnDestroy()
        {
            if (PlayerManager.mainSoldier != null)
            {
                PlayerManager.mainSoldier.Unregister0("Levelup", OnLevelUp);
            }
        }

        private void OnLevelUp()
        {
            int level = GetOpenLevel();
            // Interactable only when the hero level is at least the required level.
            _selectable.interactable = level <= PlayerManager.mainPlayer.level;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_selectable == null || _clickable == null)
            {
                return;
            }

            int level = GetOpenLevel();
            if (level > PlayerManager.mainPlayer.level)
            {
                // Below the required level, the click shows the required level instead.
                Messages.Show(string.Format(StringProvider.LoadString("ui", "@需要英雄多少级"), level));
                return;
            }
            // The Selectable sits on this GameObject and already receives the click from the
            // event system, so it is not forwarded again.
        }

        private int GetOpenLevel()
        {
            OpenData data = GameData.LoadOpenDataBySystemId((int)systemID);
            if (data != null)
            {
                return data.playerLevel;
            }
            // A system without open data needs level 0 and is always open.
            return 0;
        }
    }
}
