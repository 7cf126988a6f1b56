/*
 * Keeps the client's view of an equipment-smelting furnace: a set of slots in which pieces burn
 * until a finish time, a queue of pieces waiting for a slot, and the materials the server gave
 * back, which wait to be collected. SC_AddEquipDecompose sends the request, registers a handler
 * that stores the returned resources, then puts the piece in the first free slot or, failing that,
 * at the end of the queue. When a piece finishes, EquipDecomposeComplete frees its slot and moves
 * the head of the queue into it. Slots must first be built with AddDecomposeEquipment, since
 * placing a piece only reuses existing entries. Listeners learn of slot, queue and material
 * changes through the events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pelvavio;
using pelvavio.game;

namespace ME.Entity
{
    public class PlayerFurnace
    {
        /// <summary>
        /// Slot entries; a guid of 0 marks a free slot. Freeing resets an entry in place, so
        /// entries leave the list only through Clear.
        /// </summary>
        private List<PlayerEquipCooling> _decomposeList = new List<PlayerEquipCooling>();
        private List<PlayerEquip> _readyDecomposeList = new List<PlayerEquip>();
        private List<ClientKeyValue> _materialList = new List<ClientKeyValue>();
        public EventHandler openSlotChange;
        public EventHandler decomposeItemChange;
        public EventHandler addReadyItemChange;
        public EventHandler deleteReadyItemChange;
        public EventHandler materialChange;
        /// <summary>
        /// Only empty() reads this cap; AddEquipToReadyList appends without checking it.
        /// </summary>
        private int maxReadyCount = 6;


        public int maxSlotCount
        {
            get
            {
                return 4;
            }
        }
        public List<PlayerEquipCooling> decomposeList
        {
            get { return _decomposeList; }
        }
        public List<PlayerEquip> readyDecomposeList
        {
            get { return _readyDecomposeList; }
        }
        public List<ClientKeyValue> materialList
        {
            get { return _materialList; }
        }
        /// <summary>
        /// Builds a new slot entry with an absolute finish time; passing guid 0 gives a free slot
        /// that AddEquipToDecomposeList can later fill.
        /// </summary>
        public void AddDecomposeEquipment(long guid,int id,int time)
        {
            PlayerEquipCooling cool = new PlayerEquipCooling();
            cool.Init(guid, id, time);
            _decomposeList.Add(cool);
        }
        public void AddReadyDecomposeEquipment(long guid, int id)
        {
            EquipData data = GameData.LoadEquipData(id);
            _readyDecomposeList.Add(PlayerEquip.Create(data, guid));
        }
        public void AddMaterial(ClientKeyValue kv)
        {
            // Entries with a negative key or a zero or negative amount are dropped without raising
            // materialChange.
            if (kv.key < 0 || kv.value <= 0)
                return;
            _materialList.Add(kv);
            if (materialChange != null)
                materialChange(this, null);
        }
        public void ClearMaterial()
        {
            _materialList.Clear();
            if (materialChange != null)
                materialChange(this, null);
        }
        //熔炼装备
        public bool SC_AddEquipDecompose(long guid, int id)
        {
            // Returns false while another reply is pending, so nothing is sent and no slot or
            // queue entry is made.
            if (GameConnection.IsPending<MessageResponse>())
                return false;
            // The server decomposes the piece at once and answers with the materials it gives; they
            // wait here to be collected while the piece burns in a free slot or waits in the queue.
            int session = GameConnection.Send(new MessageDecomposeEquipmentReq { equipmentUids = new List<long> { guid } });
            GameConnection.RegisterWithSessionID<MessageDecomposeEquipmentNoti>(session, (object msg) =>
            {
                foreach (var kv in ((MessageDecomposeEquipmentNoti)msg).resources)
                    AddMaterial(kv);
            });
            // The piece is placed at once, before the server's answer arrives; a piece with no
            // free slot, or whose id has no equip data, is queued instead.
            if (!AddEquipToDecomposeList(guid, id))
                AddEquipToReadyList(guid, id);
            return true;
        }
        public void SC_DeleteEquipDecompose(long guid, int id)
        {
            if (GameConnection.IsPending<MessageResponse>())
                return;
        }
        public void SC_CompleteEquipDecompose(PlayerEquipCooling cooling)
        {
        }
        public void SC_OpenFurnaceSlot()
        {
            if (GameConnection.IsPending<MessageResponse>())
                return;
        }
        public void SC_GetMaterial()
        {
            // The decompose's answer already put the materials in store; collecting empties the list.
            ClearMaterial();
        }
        public void SC_EquipCompose(int id)
        {
            // A recipe is asked for by its part and level; the piece comes back as an added item.
            EquipComposeData data = GameData.LoadEquipComposeData(id);
            GameConnection.Send(new MessageComposeEquipReq { profession = (int)PlayerManager.mainPlayer.professionType, pos = data.pos, level = data.level });
        }
        /// <summary>
        /// Frees the piece's slot, which in turn pulls the next queued piece into it.
        /// </summary>
        public void EquipDecomposeComplete(long guid, int id)
        {
            DeleteEquipInDecomposeList(guid, id);
        }
        //从准备熔炼列表到开始熔炼
        private bool FromReadyToDecompose()
        {
            // The queue is first in, first out: the head moves into the slot just freed by
            // DeleteEquipInDecomposeList.
            if (_readyDecomposeList.Count > 0)
            {
                long guid = _readyDecomposeList[0].guid;
                int id = _readyDecomposeList[0].id;
                // DeleteEquipInReadyList always returns true, so the add always runs.
                if (DeleteEquipInReadyList(guid, id))
                    AddEquipToDecomposeList(guid, id);

                return true;
            }
 
            return false;
        }
        private bool AddEquipToDecomposeList(long guid, int id)
        {
            for (int i = 0, imax = _decomposeList.Count; i < imax; ++i)
            {
                // The first entry with guid 0 takes the piece.
                if (_decomposeList[i].guid == 0)
                {
                    EquipData data = GameData.LoadEquipData(id);
                    // An unknown id returns false, so SC_AddEquipDecompose queues the piece
                    // instead.
                    if (data == null)
                        return false;
                    PlayerSoldier soldier = PlayerManager.mainPlayer.FindSoldierByKind(ESoldierKind.Furnace);
                    if (soldier != null)
                        _decomposeList[i].Init(guid, id, GameTime.seconds + (int)(float)(data.decomposeTime * (100 - soldier.levelData.furnaceCD) / 100));
                    else
                        _decomposeList[i].Init(guid, id, GameTime.seconds + (int)(float)(data.decomposeTime));
                    // The event's sender is the slot entry itself, not this furnace.
                    if (decomposeItemChange != null)
                        decomposeItemChange(_decomposeList[i], null);
                    return true;
                }
            }    
            return false;
        }
        private bool DeleteEquipInDecomposeList(long guid, int id)
        {
            for (int i = 0, imax = _decomposeList.Count; i < imax; ++i)
            {
                if (_decomposeList[i].guid == guid)
                {
                    // Resetting rather than removing keeps the slot count unchanged.
                    _decomposeList[i].Init(0, 0, 0);
                    if (decomposeItemChange != null)
                        decomposeItemChange(_decomposeList[i], null);
                    FromReadyToDecompose();
                    return true;
                }
            }
            return false;
        }
        private bool AddEquipToReadyList(long guid, int id)
        {
            AddReadyDecomposeEquipment(guid, id);
            if (addReadyItemChange != null)
                addReadyItemChange(_readyDecomposeList[_readyDecomposeList.Count - 1], null);
            return true;
        }
        private bool DeleteEquipInReadyList(long guid, int id)
        {
            for (int i = 0, imax = _readyDecomposeList.Count; i < imax; ++i)
            {
                if (_readyDecomposeList[i].guid == guid)
                {
                    // The event fires before RemoveAt, so listeners still find the item in the
                    // list.
                    if (deleteReadyItemChange != null)
                        deleteReadyItemChange(_readyDecomposeList[i], null);
                    _readyDecomposeList.RemoveAt(i);
                    break;
                }
            }
            // Returns true whether or not the guid was found.
            return true;
        }
        /// <summary>
        /// True when another piece can be taken: any slot is free or the queue holds fewer than
        /// maxReadyCount pieces.
        /// </summary>
        public bool empty()
        {
            for (int i = 0, imax = _decomposeList.Count; i < imax; ++i)
            {
                if (_decomposeList[i].guid == 0)
                    return true;
            }
            if (_readyDecomposeList.Count < maxReadyCount)
                return true;
            return false;
        }
        public void Clear()
        {
            // Removes the slot entries too, so slots must be built again with
            // AddDecomposeEquipment before pieces can burn.
            _decomposeList.Clear();
            _readyDecomposeList.Clear();
            _materialList.Clear();
        }
    }
}
