/*
 * Elixir collector bubble. A coroutine started in RegisterEvents adds to the prototype's stored
 * elixir every second. DoAction checks the stored amount and the storage room, sends a collect
 * request, deducts the amount locally and hides the bubble until the store refills. The bubble is
 * visible only while the stored amount has reached a hundredth of levelData.elixir, a threshold
 * checked both when the prefab appears and by the wait in ShowCollectEffect.
 */
using System.Collections;
using LuaInterface;
using ME.UI;
using ME.Localization;
using UnityEngine;

namespace ME.Entity
{
    using Messages = ME.UI.Messages;


    public class PlanetSoldierBubbleElixir : PlanetSoldierBubble
    {

        public PlanetSoldierBubbleElixir() { }

        protected override void RegisterEvents()
        {
            available = true;
            bubbleName = "气泡1";
            spriteName = "资源_源质";
            bubbleText = string.Empty;
            
            StartCoroutine(_UpdateResData());
        }

        public override bool DoAction()
        {
            // Returns false, meaning not handled, when offline or when the soldier or its
            // prototype is missing.
            if (GameConnection.IsOffline() || _who == null || _who.prototype == null)
            {
                return false;
            }

            if (_who.prototype.GetFloat("原质存储当前") < 1.0f)
            {
                UI.Messages.Show(StringProvider.LoadString("ui", "家园", "@资源为空"));
                return true;
            }

            // Room is the sum of levelData.elixir over every ElixirStorage minus the player's
            // current elixir. With 1000 capacity, 980 held and 37.6 stored, the room is 20,
            // finalIn is 20 and the store drops to 17.
            int playerTotal = PlayerManager.mainPlayer.GetInteger("原质数量");
            int maxAllow = 0;
            var storages = PlayerManager.mainPlayer.FindSoldiersByKind(ESoldierKind.ElixirStorage);
            for (int i = 0, iMax = storages.Count; i < iMax; ++i)
            {
                maxAllow += storages[i].levelData.elixir;
            }
            if (playerTotal >= maxAllow)
            {
                UI.Messages.Show(StringProvider.LoadString("ui", "家园", "@仓库已满"));
                return true;
            }
            int leastWillIn = maxAllow - playerTotal;
            int currentStorage = (int)_who.prototype.GetFloat("原质存储当前");
            int finalIn = Mathf.Min(currentStorage, leastWillIn);
            // The request carries only the building guid; the amount shown and deducted here is
            // computed locally.
            pelvavio.game.MessageCollectBuildReq msg = new pelvavio.game.MessageCollectBuildReq();
            msg.guid = _who.prototype.guid;
            GameConnection.Send(msg);

            _who.prototype.SC_SetFloat("原质存储当前", currentStorage - finalIn);
            StartCoroutine(ShowCollectEffect(finalIn));

            _who.PlayFx(_who.data.collect_fx);

            return true;
        }


        private IEnumerator ShowCollectEffect(int value)
        {
            UnityEngine.UI.Image[] sprites = _instTransform.
                GetComponentsInChildren<UnityEngine.UI.Image>();
            BoxCollider co = _instTransform.GetComponentInChildren<BoxCollider>();
            collectValue = value;
            SetSpriteState(false, sprites, co);
            // Waits until the store is expected to reach the threshold again. With elixir 5000 the
            // threshold is 50; with elixirSpeed 3600 the rate is 1 per second, so a store of 17
            // gives 33 seconds.
            yield return new WaitForSeconds((_who.levelData.elixir / 100f - _who.prototype.GetFloat("原质存储当前"))
                / (_who.levelData.elixirSpeed / 3600f));
            SetSpriteState(true, sprites, co);
        }

        private void SetSpriteState(bool canSee, UnityEngine.UI.Image[] sprites, BoxCollider co)
        {
            for (int i = 0, iMax = sprites.Length; i < iMax; ++i)
            {
                sprites[i].enabled = canSee;
            }
            if (co != null)
            {
                co.enabled = canSee;
            }
        }

        private IEnumerator _UpdateResData()
        {
            float time_s = 1.0f;
            WaitForSeconds time = new WaitForSeconds(time_s);
            // Level data and prototype are captured once, so a later level change does not change
            // the rate of this loop.
            SoldierLevelData ld = _who.levelData;

            float ops = ld.elixirSpeed / 3600.0f;

            PlayerSoldier prototype = _who.prototype;

            while (true)
            {
                yield return time;
                float piece = ops * time_s;
                // A rate of zero or less leaves the store untouched.
                if (piece > 0.0f)
                {
                    float newValue = prototype.GetFloat("原质存储当前") + piece;
                    prototype.SC_SetFloat("原质存储当前", newValue);
                }
            }
        }

        protected override void OnAssetInstanced()
        {
            base.OnAssetInstanced();
            UnityEngine.UI.Image[] sprites = _instTransform.
                GetComponentsInChildren<UnityEngine.UI.Image>();
            BoxCollider co = _instTransform.GetComponentInChildren<BoxCollider>();
            UnityEngine.UI.Text text = _instTransform.GetComponentInChildren<UnityEngine.UI.Text>();
            if(text != null)
            {
                text.color = new Color32(0xdd, 0x03, 0xbd, 0xff);
            }
           
            // Hides the images and collider unless the store has reached a hundredth of
            // levelData.elixir.
            SetSpriteState(_who.prototype.GetFloat("原质存储当前") >=
                _who.levelData.elixir / 100f, sprites, co);
        }
    }

}
