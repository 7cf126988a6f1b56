/*
 * Client state for two equipment features: equipment composing (profession, part, level, end time
 * and result list) and the equipment shops, whose lists, refresh times and per-shop crafting
 * progress arrive in server notifications. SC_ methods either send requests, mostly for the shop
 * chosen with SetCurShopID, or store notification data and raise the matching event field.
 * Crafting in shops 0 and 1 is tracked in two-slot arrays. SetCraftInfo starts a timer per shop
 * that asks the server for fresh producing info once crafting should be done. Decompose replies
 * store the critical rate and resources before raising decomposeHandler.
 */
using pelvavio;
using pelvavio.game;
using System;
using System.Collections.Generic;
using ME.Utils;

namespace ME.Entity
{
    public class PlayerForge
    {
        public EventHandler composeHandler;

        public EventHandler decomposeHandler;

        public Action equipmentCraftedEvent;//generate new equipment

        public Action equipmentRefreshEvent;

        public Action equipmentInfoRefreshEvent;

        public Action cdTimeRefreshEvent;

        public Action getEquipmentEvent;//receive equipment

        public Action equipShopAmountChangeEvent;

        /// <summary>
        /// One entry per shop, indexed by shop id 0 or 1; a null entry or null craftingItem means
        /// nothing crafted is waiting.
        /// </summary>
        public CraftingItem[] craftDoneTimeList = new CraftingItem[2];

        /// <summary>
        /// 下次刷新时间
        /// </summary>
        public int refreshCDResetTime { get; protected set; }

        /// <summary>
        /// 离下一次商店刷新的时间
        /// </summary>
        public int nextBatchTime { get; protected set; }

        /// <summary>
        /// 当前锻造商品列表
        /// </summary>
        public List<ClientEquipmentShopInfo> shopList { get; protected set; }

        /// <summary>
        /// 当前装备打造商品
        /// </summary>
        public ClientEquipmentShopInfo curCraftingItem { get; protected set; }

        /// <summary>
        /// 装备打造完成的时间
        /// </summary>
        public int craftingEndTime { get; protected set; }

        /// <summary>
        /// Last count stored by SC_SetEquipShopCount; zero until the first one.
        /// </summary>
        public int equipShopCount { get; protected set; }

        /// <summary>
        /// Zero when nothing is being crafted; otherwise the seconds until craftingEndTime,
        /// negative once that time has passed.
        /// </summary>
        public int craftEquipLeftTime
        {
            get
            {
                int remain = 0;
                if (curCraftingItem != null)
                {
                    remain = craftingEndTime - GameTime.seconds;
                }
                return remain;
            }
        }

        /// <summary>
        /// Compares only against the last stored end time, whether or not an item is set.
        /// </summary>
        public bool isWoking
        {
            get
            {
                return craftingEndTime > GameTime.seconds;
            }
        }

        private Profession _profession;

        private int _endtime;

        private EEquipPart _part;

        private int _level;

        /// <summary>
        /// Per-shop craft timers, indexed like craftDoneTimeList.
        /// </summary>
        ME.Utils.Timer[] _timerList = new ME.Utils.Timer[2];

        List<ClientItemInfo> _equipsments = new List<ClientItemInfo>();
        /// <summary>
        /// Shop id used by most requests; it is set through SetCurShopID before they are called.
        /// </summary>
        private int _curShopID;
        private int _rate;
        private List<ClientKeyValue> _resource = new List<ClientKeyValue>();

        public Profession profession { get { return _profession; } }

        public int endtime { get { return _endtime; } }

        public EEquipPart part { get { return _part; } }

        public int level { get { return _level; } }

        public List<ClientItemInfo> equipments { get { return _equipsments; } }

        public int rate
        {
            get
            {
                return _rate;
            }
        }

        public List<ClientKeyValue> resource
        {
            get
            {
                return _resource;
            }
        }

        public void SetCurShopID(int curShopID)
        {
            _curShopID = curShopID;
        }

        /// <summary>
        /// Copies the compose notification into local state and raises composeHandler with null
        /// arguments.
        /// </summary>
        public void SetInfo(MessageComposeEquipInfoNoti rsp)
        {
            _profession = (Profession)rsp.profession;
            _part = (EEquipPart)rsp.pos;
            _level = rsp.level;
            _endtime = rsp.endtime;
            _equipsments = rsp.equipments;
            if (composeHandler != null)
                composeHandler(this, null);
        }


        /// <summary>
        /// 购买扩充商店
        /// </summary>
        public void SC_BuyExtraEquipShop() {
            ClientKeyValue kv = new ClientKeyValue();
            // Turns the preference string into a dictionary. The loop leaves kv holding the last
            // pair enumerated, and an empty dictionary sends kv with its default key and value.
            // The request uses shop id 1.
            String str = GameData.GetStrPref("装备额外商店购买");
            Dictionary<int, int> dict = Converter.StringToDict(str);
            foreach (var key in dict.Keys)
            {
                kv.key = key;
                kv.value = dict[key];
            }
            GameConnection.Send(new MessageBuyEquipmentShopReq
            {
                shopid = 1,
                cost = kv
            });
        }

        /// <summary>
        /// 商店数量协议
        /// </summary>
        public void SC_GetShopCount()
        {
            GameConnection.Send(new MessageGetEquipmentShopCountReq());
        }

        /// <summary>
        /// 商店内装备数量生产协议
        /// </summary>
        public void SC_GetShopRroducingInfo()
        {
            GameConnection.Send(new MessageGetEquipmentShopProducingInfoReq() { shopid = _curShopID });
        }

        /// <summary>
        /// Sends the same request as SC_GetShopRroducingInfo for a given shop and returns the
        /// session id, so the caller can wait for the reply.
        /// </summary>
        public int GetShopProducingInfoByID(int shopID)
        {
            return GameConnection.Send(new MessageGetEquipmentShopProducingInfoReq() { shopid = shopID });
        }

        /// <summary>
        /// 装备数量信息设置
        /// </summary>
        public void SetCraftInfo(MessageSendEquipmentShopProducingInfoNoti rsp)
        {
            // The notification's shopid indexes the two-slot arrays, so it must be 0 or 1.
            // curCraftingItem and craftingEndTime are overwritten whichever shop sent it, while
            // craftDoneTimeList keeps each shop's item and end time apart.
            int id = rsp.shopid;
            _endtime = rsp.endtime;
            curCraftingItem = rsp.equipment;
            craftingEndTime = rsp.endtime;

            if (craftDoneTimeList[id] == null)
                craftDoneTimeList[id] = new CraftingItem();
            craftDoneTimeList[id].craftingItem = curCraftingItem;
            craftDoneTimeList[id].time = _endtime;

            if (equipmentInfoRefreshEvent != null)
                equipmentInfoRefreshEvent();

            // Example: end time 1000 at second 940 gives remain 60 and a 61-second timer, which
            // replaces that shop's previous timer. If the end has already passed, an existing
            // timer is disabled and none is started.
            int remain = _endtime - GameTime.seconds;
            var timer = _timerList[id];
            if (remain > 0)
            {
                Action<ME.Utils.Timer> timerCallBack = null;
                if (id == 0)
                    timerCallBack = TriggerEquipmentCraftedEvent;
                else if (id == 1)
                    timerCallBack = TriggerEquipment2CraftedEvent;

                if (timer != null)
                    timer.enabled = false;
                timer = GameInstance.CreateTimer("EquipmentCraft" + id, remain + 1, 1, timerCallBack);
                _timerList[id] = timer;
            }
            else if (GameTime.seconds >= _endtime && timer != null)
            {
                timer.enabled = false;
            }
        }

        /// <summary>
        /// 判断生产物品id是否是当前正在生产的物品id；
        /// </summary>
        /// <param name="id">物品表生产id</param>
        public bool IsCurCraftEquip(long id)
        {
            // Compares against curCraftingItem, which reflects the most recent craft notification
            // from either shop.
            if (curCraftingItem != null)
            {
                return curCraftingItem.equipment.unique_id == id;
            }
            else
                return false;
        }


        public void SC_GetComposeInfo()
        {
            GameConnection.Send(new MessageGetComposeEquipInfoReq());
        }


        /// <summary>
        /// 清除商店刷新CD
        /// </summary>
        public void SC_ClearRefreshResetCD(ClientKeyValue kv)
        {
            GameConnection.Send(new MessageClearEquipmentShopRefreshCDReq
            {
                cost = kv,
                shopid = _curShopID
            });
        }

        /// <summary>
        /// 锻造装备
        /// </summary>
        public void SC_ComposeEquip(int pro, int pos)
        {
            // Skipped while a MessageResponse reply is pending, so a second call before the reply
            // sends nothing.
            if (GameConnection.IsPending<MessageResponse>())
                return;

            int session = GameConnection.Send(new MessageComposeEquipReq
            {
                profession = pro,
                pos = pos
            });
            GameConnection.RegisterWithSessionID<MessageResponse>(session, (object msg) =>
            {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp.error_code == 0)
                {
                }
            });
        }


        /// <summary>
        /// 获取当前商店列表
        /// </summary>
        public void SC_GetEquipShopList()
        {
            GameConnection.Send(new MessageGetEquipmentShopListReq { shopid = _curShopID });
        }

        /// <summary>
        /// 存储当前商店数量到本地
        /// </summary>
        /// <param name="count">当前商店数量</param>
        public void SC_SetEquipShopCount(int count)
        {
            int tmp = equipShopCount;
            equipShopCount = count;
            // Fires only when a known nonzero count changes. Example: going from 0 to 2 raises
            // nothing, while going from 2 to 3 raises equipShopAmountChangeEvent.
            if (tmp != 0 && tmp != count && equipShopAmountChangeEvent != null)
                equipShopAmountChangeEvent();
        }

        public void SC_SetEquipShopList(MessageSendEquipmentShopListNoti msg)
        {
            // A null notification leaves the list unchanged and raises nothing.
            if (msg != null)
            {
                shopList = msg.equipments;
                if (equipmentRefreshEvent != null)
                    equipmentRefreshEvent();
            }
        }

        public void SC_GetCDInfo()
        {
            GameConnection.Send(new MessageGetEquipmentShopCDReq() { shopid = _curShopID });
        }

        public void SC_SetEquipmentShopCD(MessageSendEquipmentShopCDNoti msg)
        {
            if (msg != null)
            {
                // autorefreshendtime becomes nextBatchTime and manualrefreshendtime becomes
                // refreshCDResetTime; cdTimeRefreshEvent then fires.
                nextBatchTime = msg.autorefreshendtime;
                refreshCDResetTime = msg.manualrefreshendtime;

                if (cdTimeRefreshEvent != null)
                    cdTimeRefreshEvent();
            }
        }

        public void SC_GetComposedEquip()
        {
            if (GameConnection.IsPending<MessageResponse>())
                return;
            int session = GameConnection.Send(new MessageReceiveComposeEquipReq());
            GameConnection.RegisterWithSessionID<MessageResponse>(session, (object msg) =>
            {
                MessageResponse rsp = msg as MessageResponse;
                // On a zero error code the compose state is cleared before composeHandler fires,
                // so listeners see the emptied state.
                if (rsp.error_code == 0)
                {
                    Clear();

                    if (composeHandler != null)
                        composeHandler(this, null);
                }
            });
        }

        public void SC_ClearComposeCD()
        {
            if (GameConnection.IsPending<MessageResponse>())
                return;

            int session = GameConnection.Send(new MessageClearComposeCDReq());
            GameConnection.RegisterWithSessionID<MessageResponse>(session, (object msg) =>
            {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp.error_code == 0)
                {
                }
            });
        }

        public void SC_DecomposeEquip(List<long> _equips)
        {
            if (GameConnection.IsPending<MessageResponse>())
                return;

            // The reply is registered as a MessageDecomposeEquipmentNoti; its critical rate and
            // resource list replace the stored ones before decomposeHandler fires.
            int session = GameConnection.Send(new MessageDecomposeEquipmentReq() { equipmentUids = _equips });
            GameConnection.RegisterWithSessionID<MessageDecomposeEquipmentNoti>(session, (object msg) =>
            {
                MessageDecomposeEquipmentNoti rsp = msg as MessageDecomposeEquipmentNoti;
                if (rsp != null)
                {
                    _rate = rsp.criticalRate;
                    _resource = rsp.resources;
                    if (decomposeHandler != null)
                        decomposeHandler(this, null);
                }
            });
        }

        public bool IsShopCraftDone(int shopID)
        {
            // Out-of-range ids and empty slots give false; otherwise the craft counts as done once
            // the current second reaches the stored end time.
            if (0 <= shopID && shopID < craftDoneTimeList.Length && craftDoneTimeList[shopID] != null && craftDoneTimeList[shopID].craftingItem != null)
            {
                return GameTime.seconds - craftDoneTimeList[shopID].time >= 0;
            }
            else
                return false;
        }

        private void SortEquipments()
        {
            // Orders compose results by EquipData quality, highest first; equal qualities compare
            // as 0.
            _equipsments.Sort((ClientItemInfo a, ClientItemInfo b) =>
            {
                EquipData dataA = GameData.LoadEquipData(a.item_id);
                EquipData dataB = GameData.LoadEquipData(b.item_id);
                if (dataA.quality > dataB.quality)
                    return -1;
                else if (dataA.quality < dataB.quality)
                    return 1;
                else
                    return 0;
            });
        }

        /// <summary>
        /// 离开调用清除数据
        /// </summary>
        public void Clear()
        {
            // Resets compose state only; shop lists, crafting slots and timers are left as they
            // are. EEquipPart.Count is used as the cleared part.
            _profession = Profession.enmProfession_None;
            _part = EEquipPart.Count;
            _level = 0;
            _endtime = 0;
            _equipsments.Clear();
        }

        public void SC_RefreshShop(ClientKeyValue kv)
        {
            GameConnection.Send(new MessageRefreshEquipmentShopListReq
            {
                cost = kv,
                shopid = _curShopID
            });
        }

        public void SC_ClearProduceCD(ClientKeyValue kv)
        {
            GameConnection.Send(new MessageClearEquipmentShopProduceCDReq
            {
                cost = kv,
                shopid = _curShopID
            });
        }

        public void SC_ProduceEquipment(long unique_id)
        {
            GameConnection.Send(new MessageProduceEquipmentShopEquipmentReq
            {
                unique_id = unique_id,
                shopid = _curShopID
            });
        }

        public void SC_GetCraftedEquip()
        {
            int id = GameConnection.Send(new MessageReceiveEquipmentShopEquipmentReq
            {
                shopid = _curShopID
            });
            // Clears the slot of whichever shop is current when the reply arrives, whatever the
            // reply contains, then raises getEquipmentEvent.
            GameConnection.RegisterWithSessionID<MessageResponse>(id, (object obj) =>
            {
                craftDoneTimeList[_curShopID] = null;
                if (getEquipmentEvent != null)
                    getEquipmentEvent();
            });
        }

        public bool IsCrafting(int index)
        {
            return true;
        }

        public class CraftingItem
        {
            public ClientEquipmentShopInfo craftingItem;
            public int time;
        }

        public bool CanCraftEquipment()
        {
            // Finds the smallest amount of resource 305 needed by the compose data for indices 0
            // to 5 at the player's level, counting a missing entry as 0. Example: needs of 500 and
            // 800 give minGold 500, so owning 600 returns true. With no compose data at all,
            // minGold stays int.MaxValue.
            int minGold = int.MaxValue;
            Player player = PlayerManager.mainPlayer;
            int ownGold = player.GetResource(305);
            for (int i = 0; i <= 5; ++i)
            {
                EquipComposeData data = GameData.LoadEquipComposeData(i, player.level);
                if(data!=null)
                {
                    int gold = 0;
                    data.needMaterial.TryGetValue(305,out gold);
                    if (gold < minGold)
                        minGold = gold;
                }
            }

            bool canCraft = ownGold >= minGold;
            return canCraft;
        }

        /// <summary>
        /// Timer callback for shop 0: requests fresh producing info and raises
        /// equipmentCraftedEvent when the reply arrives.
        /// </summary>
        private void TriggerEquipmentCraftedEvent(ME.Utils.Timer timer)
        {
            int session = GetShopProducingInfoByID(0);
            GameConnection.RegisterWithSessionID<MessageResponse>(session, (object rsp) =>
            {
                if (equipmentCraftedEvent != null)
                    equipmentCraftedEvent();
            });
        }

        /// <summary>
        /// Shop 1 counterpart of TriggerEquipmentCraftedEvent; it raises the same event.
        /// </summary>
        private void TriggerEquipment2CraftedEvent(ME.Utils.Timer timer)
        {
            int session = GetShopProducingInfoByID(1);
            GameConnection.RegisterWithSessionID<MessageResponse>(session, (object rsp) =>
            {
                if (equipmentCraftedEvent != null)
                    equipmentCraftedEvent();
            });
        }
    }
}
