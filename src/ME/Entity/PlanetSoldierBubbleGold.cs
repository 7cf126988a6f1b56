/*
 * Gold collector bubble that works the same way as the elixir one, using the gold fields. A
 * coroutine adds goldSpeed/3600 to the prototype's stored gold each second. Tapping collects as
 * much as the gold storages have room for, sends a collect request with the guid only, and deducts
 * that amount locally. The bubble then stays hidden until the store is expected to reach a
 * hundredth of levelData.gold again.
 */
using System.Collections;
using LuaInterface;
using ME.UI;
using ME.Localization;
using UnityEngine;

namespace ME.Entity
{
    using Messages = ME.UI.Messages;


    public class PlanetSoldierBubbleGold : PlanetSoldierBubble
    {

        public PlanetSoldierBubbleGold() { }

        protected override void RegisterEvents()
        {
            available = true;
            bubbleName = "气泡1";
            spriteName = "资源_金币";
            bubbleText = string.Empty;

            StartCoroutine(_UpdateResData());
        }

        public override bool DoAction()
        {
            if (GameConnection.IsOffline() || _who == null || _who.prototype == null)
            {
                // Returns false, meaning not handled, when offline or when the soldier or its
                // prototype is missing; an empty store or full storage still returns true after a
                // message.
                return false;
            }

            if (_who.prototype.GetFloat("金币存储当前") < 1.0f)
            {
                UI.Messages.Show(StringProvider.LoadString("ui", "家园", "@资源为空"));
                return true;
            }

            int playerTotal = PlayerManager.mainPlayer.GetInteger("金币数量");
            int maxAllow = 0;
            var storages = PlayerManager.mainPlayer.FindSoldiersByKind(ESoldierKind.GoldStorage);
            for (int i = 0, iMax = storages.Count; i < iMax; ++i)
            {
                // Capacity is the sum of levelData.gold over every GoldStorage the player owns;
                // with no storages it is 0 and the full message always shows.
                maxAllow += storages[i].levelData.gold;
            }
            if (playerTotal >= maxAllow)
            {
                UI.Messages.Show(StringProvider.LoadString("ui", "家园", "@仓库已满"));                
                return true;
            }
            int leastWillIn = maxAllow - playerTotal;
            int currentStorage = (int)_who.prototype.GetFloat("金币存储当前");
            // The stored float is truncated before taking the minimum. For example, 52.9 stored
            // with 30 room collects 30 and leaves 22.
            int finalIn = Mathf.Min(currentStorage, leastWillIn);


            // 传递信息
            pelvavio.game.MessageCollectBuildReq msg = new pelvavio.game.MessageCollectBuildReq();
            msg.guid = _who.prototype.guid;
            GameConnection.Send(msg);

            // Deducts locally right after sending, without waiting for a reply.
            _who.prototype.SC_SetFloat("金币存储当前", currentStorage - finalIn);
            StartCoroutine(ShowCollectEffect(finalIn));
           
            
           
            _who.PlayFx(_who.data.collect_fx);

            return true;
        }


        private IEnumerator ShowCollectEffect(int value)
        {
            UnityEngine.UI.Image[] sprites = _instTransform.
                GetComponentsInChildren<UnityEngine.UI.Image>();
            BoxCollider co = _instTransform.GetComponentInChildren<BoxCollider>();
            // Starts the base collect animation with the collected number.
            collectValue = value;
            SetSpriteState(false, sprites, co);
            // With gold 8000 the threshold is 80; with goldSpeed 7200 the rate is 2 per second, so
            // a store of 22 waits 29 seconds before the images and collider come back.
            yield return new WaitForSeconds((_who.levelData.gold/100f - _who.prototype.GetFloat("金币存储当前")) 
                / (_who.levelData.goldSpeed / 3600f));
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
            // Level data and prototype are captured once when the coroutine starts.
            SoldierLevelData ld = _who.levelData;

            float ops = ld.goldSpeed / 3600.0f;

            PlayerSoldier prototype = _who.prototype;

            while (true)
            {
                yield return time;
                float piece = ops * time_s;
                // A rate of zero or less leaves the store untouched; the loop runs for as long as
                // Unity keeps the coroutine alive.
                if (piece > 0.0f)
                {
                    float newValue = prototype.GetFloat("金币存储当前") + piece;
                    prototype.SC_SetFloat("金币存储当前", newValue);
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
            if (text != null)
            {
                text.color = new Color32(0xff, 0xd9, 0x05, 0xff);
            }
            
            // Hides the images and collider unless the store has reached a hundredth of
            // levelData.gold.
            SetSpriteState(_who.prototype.GetFloat("金币存储当前") >= 
                _who.levelData.gold/100f , sprites, co);
        }
    }

}
