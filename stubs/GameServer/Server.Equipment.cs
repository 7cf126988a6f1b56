// Stand-in for the game server's character and equipment part: each character's bag, worn gear, spell slots
// and extra skill per profession, the equipment material (305), the forge, the equipment merchant's shops and
// the wardrobe; it answers wear and take off, sell, skills, inlay, enhance, decompose, change of profession,
// forge, the furnace's compose, merchant and wardrobe requests, computed from the same tables the client reads.
using System;
using System.Collections.Generic;
using ME;
using ME.Data;
using ME.Entity;
using ProtoBuf;
using pelvavio;
using pelvavio.game;
using UnityEngine;

namespace GameServer
{
    public partial class Character
    {
        // The bag: equipment (with its generated properties), runes and cards.
        public List<ClientItemInfo> pack = new List<ClientItemInfo>();
        // Worn equipment, spell slots and the extra skill of each profession.
        public Dictionary<Profession, List<ClientItemInfo>> wornGear = new Dictionary<Profession, List<ClientItemInfo>>();
        public Dictionary<Profession, List<int>> spellSlots = new Dictionary<Profession, List<int>>();
        public Dictionary<Profession, int> exSkill = new Dictionary<Profession, int>();
        // Equipment material (resource 305): one of the home's assets, so the star map's safe store and the asset notis
        // carry it.
        public int equipMaterial { get { return (int)home.Get(Server.EquipMaterial); } set { home.assets[Server.EquipMaterial] = value; } }
        // The forge: what is being forged (part, level, the pieces), and when it is done (0: idle).
        public int forgePart, forgeLevel, forgeEnd;
        public List<ClientItemInfo> forgeItems = new List<ClientItemInfo>();
        // The equipment merchant's shops by id.
        public Dictionary<int, EquipShopState> equipShops = new Dictionary<int, EquipShopState>();
        // The wardrobe: panoplies owned, worn, and whether they are shown.
        public List<int> panoplies = new List<int>();
        public List<int> wornPanoplies = new List<int>();
        public bool showPanoply;
    }

    /// <summary>
    /// One of the equipment merchant's shops: its list (which batch of the rows), what it produces and
    /// until when, and its refresh times.
    /// </summary>
    public class EquipShopState
    {
        public int batch;
        public List<ClientEquipmentShopInfo> list;
        public ClientEquipmentShopInfo producing;
        public int produceEnd, manualRefreshEnd, autoRefreshEnd;
    }

    public partial class Server
    {
        // The merchant's list: how many pieces, how long a batch lasts, the pause after a paid refresh.
        public const int ShopListSize = 4, ShopBatchTime = 3600, ShopRefreshCD = 600;
        public const int EquipMaterial = (int)AttrType.enmAttrType_EquipMater;
        // The equipment workshop: a home building whose menu offers the equipment screens (services 301-305).
        public const int EquipmentWorkshopId = 5010;
        // The furnace: a home building whose menu opens 装备增强界面 (service 306), its level cutting the decompose time.
        public const int FurnaceId = 5011;
        // Spell slots each profession has.
        public const int SpellSlotCount = 3;

        private long _nextItemUid = 500001;
        private IdObjectSet<EquipData> _equipTable;
        private IdObjectSet<EquipGenData> _equipGenTable;
        private IdObjectSet<EquipStrongData> _equipStrongTable;
        private IdObjectSet<EquipDecomposeData> _equipDecomposeTable;
        private IdObjectSet<EquipComposeData> _equipComposeTable;
        private IdObjectSet<EquipShopRefreshData> _equipShopRefreshTable;
        private IdObjectSet<PanoplyData> _panoplyTable;
        private IdObjectSet<RuneData> _runeTable;
        private IdObjectSet<CardData> _cardTable;
        private IdObjectSet<SkillData> _skillTable;
        private PropertyRuleGen _ruleGen;
        private PrefsData _equipPrefs;

        partial void _RegisterEquipment()
        {
            OnNewCharacter(_NewEquipmentState);
            // The level the gear and spells require is the character's, sent with the login.
            OnLogin((conn, replies) =>
            {
                var kvs = ((pelvavio.account.MessageLoginNoti)replies[0]).pri_info.kvs;
                if (!kvs.Exists(kv => kv.key == (long)AttrType.enmAttrType_Level))
                    kvs.Add(new ClientKeyValue { key = (long)AttrType.enmAttrType_Level, value = conn.character.level });
            });

            // The bag, and the equipment material beside it.
            On<MessageGetPackInfoReq>((conn, req) => new List<IExtensible> { _PackInfo(conn.character.pack), SetEquipMaterial(conn.character, conn.character.equipMaterial) });
            On<MessageGetProfessionInfoReq>((conn, req) => new List<IExtensible> { _ProfessionInfo(conn.character) });
            On<MessageOperatingEquipReq>((conn, req) => _OperateEquip(conn.character, req));
            On<MessageSellItemReq>((conn, req) => _SellItem(conn.character, req));
            On<MessageEquipSkillReq>((conn, req) => _EquipSkill(conn.character, req));
            On<MessageEquipExSkillReq>((conn, req) => _EquipExSkill(conn.character, req));
            On<MessageMountEquipReq>((conn, req) => _MountEquip(conn.character, req));
            On<MessageEnhanceEquipmentReq>((conn, req) => _EnhanceEquip(conn.character, req));
            On<MessageExchangeProfessionReq>((conn, req) => _ExchangeProfession(conn.character, req));
            On<MessageDecomposeEquipmentReq>((conn, req) => _DecomposeEquip(conn.character, req));
            On<MessageGetComposeEquipInfoReq>((conn, req) => new List<IExtensible> { _ForgeInfo(conn.character) });
            On<MessageComposeEquipReq>((conn, req) => _Forge(conn.character, req));
            On<MessageClearComposeCDReq>((conn, req) => _ClearForgeCD(conn.character));
            On<MessageReceiveComposeEquipReq>((conn, req) => _ReceiveForged(conn.character));
            On<MessageGetEquipmentShopCountReq>((conn, req) => new List<IExtensible> { new MessageSendBuyEquipmentShopCountNoti { count = 1 } });
            On<MessageGetEquipmentShopListReq>((conn, req) => new List<IExtensible> { _ShopList(conn.character, req.shopid) });
            On<MessageGetEquipmentShopProducingInfoReq>((conn, req) => new List<IExtensible> { _ShopProducing(conn.character, req.shopid) });
            On<MessageGetEquipmentShopCDReq>((conn, req) => new List<IExtensible> { _ShopCD(conn.character, req.shopid) });
            On<MessageProduceEquipmentShopEquipmentReq>((conn, req) => _ShopProduce(conn.character, req));
            On<MessageClearEquipmentShopProduceCDReq>((conn, req) => _ShopClearProduceCD(conn.character, req));
            On<MessageReceiveEquipmentShopEquipmentReq>((conn, req) => _ShopReceive(conn.character, req.shopid));
            On<MessageRefreshEquipmentShopListReq>((conn, req) => _ShopRefresh(conn.character, req));
            On<MessageClearEquipmentShopRefreshCDReq>((conn, req) => _ShopClearRefreshCD(conn.character, req));
            On<MessageGetAvatarListReq>((conn, req) => new List<IExtensible> { _AvatarList(conn.character) });
            On<MessageGetEquipedAvatarListReq>((conn, req) => new List<IExtensible> { _WornAvatars(conn.character) });
            On<MessageBuyAvatarReq>((conn, req) => _BuyAvatar(conn.character, req));
            On<MessageOperatingAvatarReq>((conn, req) => _OperateAvatar(conn.character, req));
            On<MessageChangeAvatarStatusReq>((conn, req) =>
            {
                conn.character.showPanoply = req.avatarstatus == 1;
                return new List<IExtensible> { _WornAvatars(conn.character) };
            });
        }

        #region tables
        private void _LoadEquipmentTables()
        {
            if (_equipTable != null)
                return;
            _equipTable = new IdObjectSet<EquipData>(GameData.EquipPath).OpenByJson();
            _equipGenTable = new IdObjectSet<EquipGenData>(GameData.EquipGenPath).OpenByJson();
            _equipStrongTable = new IdObjectSet<EquipStrongData>(GameData.EquipStrongPath).Open();
            _equipDecomposeTable = new IdObjectSet<EquipDecomposeData>(GameData.EquipDecomposePath).Open();
            _equipComposeTable = new IdObjectSet<EquipComposeData>(GameData.EquipComposePath).Open();
            _equipShopRefreshTable = new IdObjectSet<EquipShopRefreshData>(GameData.EquipShopRefreshPath).Open();
            _panoplyTable = new IdObjectSet<PanoplyData>(GameData.PanoplyPath).Open();
            _runeTable = new IdObjectSet<RuneData>(GameData.RunePath).Open();
            _cardTable = new IdObjectSet<CardData>(GameData.CardPath).Open();
            var skills = Resources.Load<TextAsset>(GameData.SkillPath);
            _skillTable = new IdObjectSet<SkillData>(GameData.SkillPath).OpenByString(skills != null ? skills.text : "<root/>");
            _ruleGen = new PropertyRuleGen();
            var rules = Resources.Load<TextAsset>(GameData.PropertyPath);
            _ruleGen.Open(rules != null ? rules.text : null);
            _equipPrefs = ME.Utils.Xml.Deserialize.FromCachedAsset<PrefsData>(GameData.PrefsPath);
        }

        public EquipData FindEquipData(int id)
        {
            _LoadEquipmentTables();
            return _equipTable.GetValue(id);
        }

        public PropertyRuleProto FindRuleProto(int id)
        {
            _LoadEquipmentTables();
            return _ruleGen.FindPropertyRuleProto(id);
        }
        #endregion

        #region items
        /// <summary>
        /// A new item of the table id: equipment gets its random properties (x between the rule's x1 and x2)
        /// and fixed ones (x1) from its equip_gen row, a rune the rune rule of its id.
        /// </summary>
        public ClientItemInfo NewItem(int itemId, int count)
        {
            _LoadEquipmentTables();
            var item = new ClientItemInfo { unique_id = _nextItemUid++, item_id = itemId, count = count };
            if (_equipTable.GetValue(itemId) != null)
            {
                item.count = 1;
                var gen = _equipGenTable.GetValue(itemId);
                if (gen != null)
                {
                    var random = new System.Random((int)item.unique_id);
                    _AddRules(item, gen.ruleIdIndex, ClientEquipAttrPart.enmClientEquipAttrPart_Random, random);
                    _AddRules(item, gen.fixedRuleIdIndex, ClientEquipAttrPart.enmClientEquipAttrPart_Nomarl, null);
                }
            }
            else if (_runeTable.GetValue(itemId) != null)
            {
                // A rune's property is the rune rule of its own id.
                var proto = _ruleGen.FindPropertyRuleProto(itemId);
                if (proto != null && proto.clazz == ERuleClass.Rune)
                    item.equipattr.Add(_Attr((ClientEquipAttrPart)ERuleMode.Rune, proto, proto.x1));
            }
            return item;
        }

        private void _AddRules(ClientItemInfo item, int[] ids, ClientEquipAttrPart part, System.Random random)
        {
            if (ids == null)
                return;
            foreach (int id in ids)
            {
                var proto = _ruleGen.FindPropertyRuleProto(id);
                if (proto != null)
                    item.equipattr.Add(_Attr(part, proto, random != null ? random.Next(proto.x1, proto.x2 + 1) : proto.x1));
            }
        }

        private static ClientEquipInfo _Attr(ClientEquipAttrPart part, PropertyRuleProto proto, int x)
        {
            return new ClientEquipInfo { part = part, attr = new ClientAttrInfo { attrtype = (int)proto.type, value = x, value2 = proto.y1, attrid = proto.id } };
        }

        public ClientItemInfo FindPackItem(Character c, long uid)
        {
            return c.pack.Find(i => i.unique_id == uid);
        }

        public List<ClientItemInfo> WornGear(Character c)
        {
            return WornGear(c, c.profession);
        }

        public List<ClientItemInfo> WornGear(Character c, Profession profession)
        {
            List<ClientItemInfo> list;
            if (!c.wornGear.TryGetValue(profession, out list))
                c.wornGear[profession] = list = new List<ClientItemInfo>();
            return list;
        }

        /// <summary>
        /// Equipment in the bag or worn by the current profession.
        /// </summary>
        public ClientItemInfo FindEquipment(Character c, long uid)
        {
            return FindPackItem(c, uid) ?? WornGear(c).Find(i => i.unique_id == uid);
        }

        /// <summary>
        /// Adds items to the bag (a card or rune joins its stack); the notice of what changed.
        /// </summary>
        public MessagePackInfoNoti AddToPack(Character c, int itemId, int count)
        {
            _LoadEquipmentTables();
            ClientItemInfo item = null;
            if (_cardTable.GetValue(itemId) != null)
                item = c.pack.Find(i => i.item_id == itemId);
            if (item != null)
                item.count += count;
            else
                c.pack.Add(item = NewItem(itemId, count));
            return _PackInfo(new List<ClientItemInfo> { item });
        }

        /// <summary>
        /// Takes count of an item out of the bag; the notice carries what is left (0: gone).
        /// </summary>
        public MessagePackInfoNoti RemoveFromPack(Character c, ClientItemInfo item, int count)
        {
            item.count -= count;
            if (item.count <= 0)
            {
                item.count = 0;
                c.pack.Remove(item);
            }
            return _PackInfo(new List<ClientItemInfo> { item });
        }

        /// <summary>
        /// A copy of the items, as the client keeps what it is given.
        /// </summary>
        private static MessagePackInfoNoti _PackInfo(List<ClientItemInfo> items)
        {
            var noti = new MessagePackInfoNoti();
            foreach (var item in items)
                noti.item_info.Add(Serializer.DeepClone(item));
            return noti;
        }

        /// <summary>
        /// The equipment material's new amount, as the safe store of a star changing.
        /// </summary>
        public MessageStarProduceChangeInfoNoti SetEquipMaterial(Character c, int value)
        {
            c.equipMaterial = value;
            var info = new ClientStarProduceInfo();
            info.safestore.Add(new ClientKeyValue { key = EquipMaterial, value = value });
            var noti = new MessageStarProduceChangeInfoNoti();
            noti.produce.Add(info);
            return noti;
        }

        private static MessageResponse _Refusal<T>(uint code, string desc)
        {
            return new MessageResponse { error_code = code, error_desc = desc, req_msg_id = ProtocolId(typeof(T)) };
        }
        #endregion

        #region character
        // A character starts with a weapon and a helmet worn (its profession's first of each part for level 1 by the
        // equip rows: a warrior's sword and helmet), a better sword, a leather armour, a mage's staff, a dragon armour
        // above its level, a rune and some iron in the bag, and its first spell in a slot.
        private void _NewEquipmentState(Character c)
        {
            _LoadEquipmentTables();
            foreach (EEquipPart part in new[] { EEquipPart.Hand, EEquipPart.Head })
            {
                EquipData first = null;
                _equipTable.ForEach((EquipData e) =>
                {
                    if (e.part == part && (e.reqClass & c.profession) != 0 && e.reqLevel <= 1 && (first == null || e.quality < first.quality || e.quality == first.quality && e.id < first.id))
                        first = e;
                });
                if (first != null)
                    WornGear(c).Add(NewItem(first.id, 1));
            }
            foreach (int id in new[] { 5002, 5003, 5005, 5006, 5201 })
                c.pack.Add(NewItem(id, 1));
            c.pack.Add(NewItem(5301, 3));
            c.equipMaterial = 200;
            _SpellSlots(c, c.profession)[0] = _FirstSpell(c.profession);
            AddBuilding(c, EquipmentWorkshopId, 1, 32, 32);
            AddBuilding(c, FurnaceId, 1, 32, 16);
        }

        public List<int> SpellSlots(Character c)
        {
            return _SpellSlots(c, c.profession);
        }

        private List<int> _SpellSlots(Character c, Profession profession)
        {
            List<int> slots;
            if (!c.spellSlots.TryGetValue(profession, out slots))
            {
                c.spellSlots[profession] = slots = new List<int>();
                for (int i = 0; i < SpellSlotCount; i++)
                    slots.Add(-1);
            }
            return slots;
        }

        private int _FirstSpell(Profession profession)
        {
            _LoadEquipmentTables();
            int id = -1;
            _skillTable.ForEach((SkillData s) =>
            {
                if (s.clazz == profession && (s.mode & ESkillMode.AsSpecialSpell) == 0 && (id == -1 || s.id < id))
                    id = s.id;
            });
            return id;
        }

        private MessageProfessionInfoNoti _ProfessionInfo(Character c)
        {
            var noti = new MessageProfessionInfoNoti();
            var info = new ClientProfessionInfo { profession = c.profession };
            foreach (var e in WornGear(c))
                info.equip.Add(Serializer.DeepClone(e));
            info.skillid.AddRange(_SpellSlots(c, c.profession));
            int ex;
            info.exskillid = c.exSkill.TryGetValue(c.profession, out ex) ? ex : -1;
            noti.info.Add(info);
            return noti;
        }

        private List<IExtensible> _OperateEquip(Character c, MessageOperatingEquipReq req)
        {
            _LoadEquipmentTables();
            var worn = WornGear(c);
            if (req.type == ClientOperatingEquip.enmClientOperatingEquip_Wear)
            {
                var item = FindPackItem(c, req.itemuid);
                var data = item != null ? _equipTable.GetValue(item.item_id) : null;
                if (data == null || (data.reqClass & c.profession) == 0 || c.level < data.reqLevel)
                    return new List<IExtensible> { _Refusal<MessageOperatingEquipReq>(1, "cannot wear") };
                var old = worn.Find(i => _equipTable.GetValue(i.item_id).part == data.part);
                if (old != null)
                {
                    worn.Remove(old);
                    c.pack.Add(old);
                }
                c.pack.Remove(item);
                worn.Add(item);
            }
            else
            {
                var item = worn.Find(i => i.unique_id == req.itemuid);
                if (item == null)
                    return new List<IExtensible> { _Refusal<MessageOperatingEquipReq>(1, "not worn") };
                if (c.pack.Count >= _equipPrefs.GetInteger("BagCapacity"))
                    return new List<IExtensible> { _Refusal<MessageOperatingEquipReq>(2, "bag full") };
                worn.Remove(item);
                c.pack.Add(item);
            }
            return new List<IExtensible>();
        }

        private List<IExtensible> _SellItem(Character c, MessageSellItemReq req)
        {
            var item = FindPackItem(c, req.itemuid);
            if (item == null || item.count < req.count)
                return new List<IExtensible> { _Refusal<MessageSellItemReq>(1, "no such item") };
            return new List<IExtensible> { RemoveFromPack(c, item, req.count) };
        }

        // A spell goes to a slot when it is one of the profession's (-1 empties the slot); an extra skill
        // (AsSpecialSpell) only to the extra slot.
        private List<IExtensible> _EquipSkill(Character c, MessageEquipSkillReq req)
        {
            _LoadEquipmentTables();
            var slots = _SpellSlots(c, c.profession);
            var skill = _skillTable.GetValue(req.skill);
            if (req.pos < 0 || req.pos >= slots.Count || (req.skill != -1 && (skill == null || skill.clazz != c.profession || (skill.mode & ESkillMode.AsSpecialSpell) != 0)))
                return new List<IExtensible> { _Refusal<MessageEquipSkillReq>(1, "no such spell or slot") };
            slots[req.pos] = req.skill;
            return new List<IExtensible>();
        }

        private List<IExtensible> _EquipExSkill(Character c, MessageEquipExSkillReq req)
        {
            _LoadEquipmentTables();
            var skill = _skillTable.GetValue(req.skill);
            if (skill == null || skill.clazz != req.profession || (skill.mode & ESkillMode.AsSpecialSpell) == 0)
                return new List<IExtensible> { _Refusal<MessageEquipExSkillReq>(1, "no such skill") };
            c.exSkill[req.profession] = req.skill;
            return new List<IExtensible>();
        }

        // A rune of the equipment's part replaces the equipment's rune property and leaves the bag.
        private List<IExtensible> _MountEquip(Character c, MessageMountEquipReq req)
        {
            _LoadEquipmentTables();
            var equip = FindEquipment(c, req.equipuid);
            var rune = FindPackItem(c, req.mountuid);
            var equipData = equip != null ? _equipTable.GetValue(equip.item_id) : null;
            var runeData = rune != null ? _runeTable.GetValue(rune.item_id) : null;
            if (equipData == null || runeData == null || runeData.part != equipData.part)
                return new List<IExtensible> { _Refusal<MessageMountEquipReq>(1, "cannot inlay") };
            equip.equipattr.RemoveAll(a => a.part == (ClientEquipAttrPart)ERuleMode.Rune);
            foreach (var a in rune.equipattr)
                equip.equipattr.Add(Serializer.DeepClone(a));
            return new List<IExtensible> { RemoveFromPack(c, rune, 1), new MessageEquipInfoNoti { equip = Serializer.DeepClone(equip) } };
        }

        /// <summary>
        /// Enhance: for the material of the equip_strong row of the equipment's quality and required level,
        /// each random property rises by half its range, up to its cap (x2); refused at the cap or short
        /// of material.
        /// </summary>
        private List<IExtensible> _EnhanceEquip(Character c, MessageEnhanceEquipmentReq req)
        {
            _LoadEquipmentTables();
            var equip = FindEquipment(c, req.equipmentuid);
            var data = equip != null ? _equipTable.GetValue(equip.item_id) : null;
            if (data == null || !data.canStrong)
                return new List<IExtensible> { _Refusal<MessageEnhanceEquipmentReq>(1, "cannot enhance") };
            EquipStrongData cost = null;
            _equipStrongTable.ForEach((EquipStrongData s) =>
            {
                if (s.quality == (int)data.quality && s.level == data.reqLevel)
                    cost = s;
            });
            var rising = equip.equipattr.FindAll(a =>
            {
                var proto = _ruleGen.FindPropertyRuleProto(a.attr.attrid);
                return a.part == ClientEquipAttrPart.enmClientEquipAttrPart_Random && proto != null && a.attr.value < proto.x2;
            });
            if (cost == null || rising.Count == 0)
                return new List<IExtensible> { _Refusal<MessageEnhanceEquipmentReq>(2, "at the cap") };
            int need;
            cost.needMaterial.TryGetValue(EquipMaterial, out need);
            // What the material lacks is paid in gems (the 秒钻界面's offer).
            var changes = Pay(c, new KeyValuePair<int, long>(EquipMaterial, need));
            if (changes == null)
                return new List<IExtensible> { _Refusal<MessageEnhanceEquipmentReq>(3, "too little material") };
            foreach (var a in rising)
            {
                var proto = _ruleGen.FindPropertyRuleProto(a.attr.attrid);
                a.attr.value = Math.Min(proto.x2, a.attr.value + Math.Max(1, (proto.x2 - proto.x1 + 1) / 2));
            }
            return new List<IExtensible> { ChangeAssets(c, changes), new MessageEquipInfoNoti { equip = Serializer.DeepClone(equip) } };
        }

        /// <summary>
        /// Decompose: each piece of the bag that can be decomposed leaves it and gives the material of the
        /// equip_decompose row of its quality, level and whether it belongs to a suite.
        /// </summary>
        private List<IExtensible> _DecomposeEquip(Character c, MessageDecomposeEquipmentReq req)
        {
            _LoadEquipmentTables();
            var replies = new List<IExtensible>();
            int gained = 0;
            foreach (long uid in req.equipmentUids)
            {
                var item = FindPackItem(c, uid);
                var data = item != null ? _equipTable.GetValue(item.item_id) : null;
                if (data == null || !data.canDecompose)
                    continue;
                _equipDecomposeTable.ForEach((EquipDecomposeData d) =>
                {
                    if (d.quality == data.quality && d.level == data.level && d.isSuit == (data.suite != 0 ? 1 : 0))
                        gained += d.material;
                });
                replies.Add(RemoveFromPack(c, item, 1));
            }
            if (replies.Count == 0)
                return new List<IExtensible> { _Refusal<MessageDecomposeEquipmentReq>(1, "nothing to decompose") };
            replies.Add(SetEquipMaterial(c, c.equipMaterial + gained));
            var noti = new MessageDecomposeEquipmentNoti { criticalRate = 1 };
            noti.resources.Add(new ClientKeyValue { key = EquipMaterial, value = gained });
            replies.Add(noti);
            return replies;
        }

        #region forge
        private MessageComposeEquipInfoNoti _ForgeInfo(Character c)
        {
            var noti = new MessageComposeEquipInfoNoti { profession = (int)c.profession, pos = c.forgePart, level = c.forgeLevel, endtime = c.forgeEnd, equipmentCount = c.forgeItems.Count };
            foreach (var e in c.forgeItems)
                noti.equipments.Add(Serializer.DeepClone(e));
            return noti;
        }

        /// <summary>
        /// Forge: the equip_compose row of the part at the character's level takes its material and time, and
        /// makes its number of pieces of that part for the profession, up to its quality.
        /// </summary>
        private List<IExtensible> _Forge(Character c, MessageComposeEquipReq req)
        {
            _LoadEquipmentTables();
            // The furnace names its recipe's level too (the forge leaves it 0).
            if (req.level != 0)
                return _FurnaceCompose(c, req);
            EquipComposeData recipe = null;
            _equipComposeTable.ForEach((EquipComposeData d) =>
            {
                if (d.pos == req.pos && d.level == c.level)
                    recipe = d;
            });
            if (recipe == null || c.forgeEnd != 0)
                return new List<IExtensible> { _Refusal<MessageComposeEquipReq>(1, recipe == null ? "no recipe" : "forge busy") };
            int need;
            recipe.needMaterial.TryGetValue(EquipMaterial, out need);
            var changes = Pay(c, new KeyValuePair<int, long>(EquipMaterial, need));
            if (changes == null)
                return new List<IExtensible> { _Refusal<MessageComposeEquipReq>(2, "too little material") };
            var kinds = new List<int>();
            _equipTable.ForEach((EquipData e) =>
            {
                if ((int)e.part == req.pos && (e.reqClass & (Profession)req.profession) != 0 && (int)e.quality <= recipe.maxQuality && e.level <= recipe.level)
                    kinds.Add(e.id);
            });
            if (kinds.Count == 0)
                return new List<IExtensible> { _Refusal<MessageComposeEquipReq>(1, "no recipe") };
            kinds.Sort();
            c.forgePart = req.pos;
            c.forgeLevel = recipe.level;
            c.forgeEnd = (int)Now() + recipe.time;
            c.forgeItems.Clear();
            for (int i = 0; i < recipe.num; i++)
                c.forgeItems.Add(NewItem(kinds[i % kinds.Count], 1));
            return new List<IExtensible> { ChangeAssets(c, changes), _ForgeInfo(c) };
        }

        /// <summary>
        /// Furnace compose: the equip_compose row of the part and level takes its materials (items of the bag, or
        /// the equipment material) and makes its number of pieces of that part at once.
        /// </summary>
        private List<IExtensible> _FurnaceCompose(Character c, MessageComposeEquipReq req)
        {
            EquipComposeData recipe = null;
            _equipComposeTable.ForEach((EquipComposeData d) =>
            {
                if (d.pos == req.pos && d.level == req.level)
                    recipe = d;
            });
            var kinds = new List<int>();
            _equipTable.ForEach((EquipData e) =>
            {
                if (recipe != null && (int)e.part == req.pos && (e.reqClass & (Profession)req.profession) != 0 && (int)e.quality <= recipe.maxQuality && e.level <= recipe.level)
                    kinds.Add(e.id);
            });
            if (kinds.Count == 0)
                return new List<IExtensible> { _Refusal<MessageComposeEquipReq>(1, "no recipe") };
            foreach (var kv in recipe.needMaterial)
            {
                var item = c.pack.Find(i => i.item_id == kv.Key);
                if ((kv.Key == EquipMaterial ? c.equipMaterial : item != null ? item.count : 0) < kv.Value)
                    return new List<IExtensible> { _Refusal<MessageComposeEquipReq>(2, "too little material") };
            }
            var replies = new List<IExtensible>();
            foreach (var kv in recipe.needMaterial)
                replies.Add(kv.Key == EquipMaterial ? (IExtensible)SetEquipMaterial(c, c.equipMaterial - kv.Value) : RemoveFromPack(c, c.pack.Find(i => i.item_id == kv.Key), kv.Value));
            kinds.Sort();
            for (int i = 0; i < recipe.num; i++)
                replies.Add(AddToPack(c, kinds[i % kinds.Count], 1));
            return replies;
        }

        // The forge's cooling ends at once for the gems its time left is worth.
        private List<IExtensible> _ClearForgeCD(Character c)
        {
            int left = c.forgeEnd - (int)Now();
            if (c.forgeEnd == 0 || left <= 0)
                return new List<IExtensible> { _Refusal<MessageClearComposeCDReq>(1, "nothing cooling") };
            int gems = GameTime.TimeToGem(left);
            if (c.home.Get((int)AttrType.enmAttrType_Diamonds) < gems)
                return new List<IExtensible> { _Refusal<MessageClearComposeCDReq>(2, "too few gems") };
            c.forgeEnd = (int)Now();
            return new List<IExtensible> { ChangeAssets(c, new KeyValuePair<int, long>((int)AttrType.enmAttrType_Diamonds, -gems)), _ForgeInfo(c) };
        }

        // The forged pieces go to the bag once the forge is done.
        private List<IExtensible> _ReceiveForged(Character c)
        {
            if (c.forgeEnd == 0 || c.forgeEnd > Now())
                return new List<IExtensible> { _Refusal<MessageReceiveComposeEquipReq>(1, "nothing forged") };
            c.pack.AddRange(c.forgeItems);
            var noti = _PackInfo(c.forgeItems);
            c.forgeItems.Clear();
            c.forgeEnd = c.forgePart = c.forgeLevel = 0;
            return new List<IExtensible> { noti };
        }
        #endregion

        #region merchant
        /// <summary>
        /// A shop's state; its list is the next batch of the profession's equipment rows up to the character's
        /// level (price: its price in material; time: 3 s a level), renewed when the batch time is over.
        /// </summary>
        public EquipShopState EquipShop(Character c, int shopid)
        {
            _LoadEquipmentTables();
            EquipShopState shop;
            if (!c.equipShops.TryGetValue(shopid, out shop))
                c.equipShops[shopid] = shop = new EquipShopState();
            if (shop.list == null || shop.autoRefreshEnd <= Now())
                _NewShopBatch(c, shop);
            return shop;
        }

        private void _NewShopBatch(Character c, EquipShopState shop)
        {
            var rows = new List<EquipData>();
            _equipTable.ForEach((EquipData e) =>
            {
                if ((e.reqClass & c.profession) != 0 && e.reqLevel <= c.level)
                    rows.Add(e);
            });
            rows.Sort((a, b) => a.id - b.id);
            shop.list = new List<ClientEquipmentShopInfo>();
            for (int i = 0; i < ShopListSize && i < rows.Count; i++)
            {
                var data = rows[(shop.batch * ShopListSize + i) % rows.Count];
                var info = new ClientEquipmentShopInfo { equipment = NewItem(data.id, 1), time = 3 * data.level };
                info.price.Add(new ClientKeyValue { key = EquipMaterial, value = data.price_t });
                shop.list.Add(info);
            }
            shop.batch++;
            shop.autoRefreshEnd = (int)Now() + ShopBatchTime;
        }

        private MessageSendEquipmentShopListNoti _ShopList(Character c, int shopid)
        {
            var noti = new MessageSendEquipmentShopListNoti { shopid = shopid };
            foreach (var info in EquipShop(c, shopid).list)
                noti.equipments.Add(Serializer.DeepClone(info));
            return noti;
        }

        private MessageSendEquipmentShopProducingInfoNoti _ShopProducing(Character c, int shopid)
        {
            var shop = EquipShop(c, shopid);
            return new MessageSendEquipmentShopProducingInfoNoti { shopid = shopid, equipment = shop.producing == null ? null : Serializer.DeepClone(shop.producing), endtime = shop.produceEnd };
        }

        private MessageSendEquipmentShopCDNoti _ShopCD(Character c, int shopid)
        {
            var shop = EquipShop(c, shopid);
            return new MessageSendEquipmentShopCDNoti { shopid = shopid, manualrefreshendtime = shop.manualRefreshEnd, autorefreshendtime = shop.autoRefreshEnd };
        }

        // A piece of the list is made for its price (what the material lacks paid in gems, the 秒钻界面's offer); it
        // leaves the list and is ready after its time.
        private List<IExtensible> _ShopProduce(Character c, MessageProduceEquipmentShopEquipmentReq req)
        {
            var shop = EquipShop(c, req.shopid);
            var info = shop.list.Find(i => i.equipment.unique_id == req.unique_id);
            if (info == null || shop.producing != null)
                return new List<IExtensible> { _Refusal<MessageProduceEquipmentShopEquipmentReq>(1, info == null ? "no such piece" : "already producing") };
            if (c.pack.Count >= _equipPrefs.GetInteger("BagCapacity"))
                return new List<IExtensible> { _Refusal<MessageProduceEquipmentShopEquipmentReq>(2, "bag full") };
            int need = 0;
            foreach (var kv in info.price)
                if (kv.key == EquipMaterial)
                    need += (int)kv.value;
            var changes = Pay(c, new KeyValuePair<int, long>(EquipMaterial, need));
            if (changes == null)
                return new List<IExtensible> { _Refusal<MessageProduceEquipmentShopEquipmentReq>(3, "too little material") };
            shop.list.Remove(info);
            shop.producing = info;
            shop.produceEnd = (int)Now() + info.time;
            return new List<IExtensible> { ChangeAssets(c, changes), _ShopProducing(c, req.shopid) };
        }

        private List<IExtensible> _ShopClearProduceCD(Character c, MessageClearEquipmentShopProduceCDReq req)
        {
            var shop = EquipShop(c, req.shopid);
            int left = shop.produceEnd - (int)Now();
            if (shop.producing == null || left <= 0)
                return new List<IExtensible> { _Refusal<MessageClearEquipmentShopProduceCDReq>(1, "nothing producing") };
            int gems = GameTime.TimeToGem(left);
            if (c.home.Get((int)AttrType.enmAttrType_Diamonds) < gems)
                return new List<IExtensible> { _Refusal<MessageClearEquipmentShopProduceCDReq>(2, "too few gems") };
            shop.produceEnd = (int)Now();
            return new List<IExtensible> { ChangeAssets(c, new KeyValuePair<int, long>((int)AttrType.enmAttrType_Diamonds, -gems)), _ShopProducing(c, req.shopid) };
        }

        // The made piece goes to the bag once its time is over.
        private List<IExtensible> _ShopReceive(Character c, int shopid)
        {
            var shop = EquipShop(c, shopid);
            if (shop.producing == null || shop.produceEnd > Now())
                return new List<IExtensible> { _Refusal<MessageReceiveEquipmentShopEquipmentReq>(1, "nothing made") };
            var item = shop.producing.equipment;
            shop.producing = null;
            shop.produceEnd = 0;
            c.pack.Add(item);
            return new List<IExtensible> { _PackInfo(new List<ClientItemInfo> { item }) };
        }

        // A paid refresh (the equipshop_refresh row of the character's level, what the material lacks in gems) brings
        // the next batch; then the refresh pauses.
        private List<IExtensible> _ShopRefresh(Character c, MessageRefreshEquipmentShopListReq req)
        {
            var shop = EquipShop(c, req.shopid);
            EquipShopRefreshData row = null;
            _equipShopRefreshTable.ForEach((EquipShopRefreshData d) =>
            {
                if (d.playerLevel == c.level)
                    row = d;
            });
            if (row == null || shop.manualRefreshEnd > Now())
                return new List<IExtensible> { _Refusal<MessageRefreshEquipmentShopListReq>(1, "cannot refresh now") };
            int need;
            row.refreshCostDic.TryGetValue(EquipMaterial, out need);
            var changes = Pay(c, new KeyValuePair<int, long>(EquipMaterial, need));
            if (changes == null)
                return new List<IExtensible> { _Refusal<MessageRefreshEquipmentShopListReq>(2, "too little material") };
            _NewShopBatch(c, shop);
            shop.manualRefreshEnd = (int)Now() + ShopRefreshCD;
            return new List<IExtensible> { ChangeAssets(c, changes), _ShopList(c, req.shopid), _ShopCD(c, req.shopid) };
        }

        private List<IExtensible> _ShopClearRefreshCD(Character c, MessageClearEquipmentShopRefreshCDReq req)
        {
            var shop = EquipShop(c, req.shopid);
            int left = shop.manualRefreshEnd - (int)Now();
            int gems = GameTime.TimeToGem(left);
            if (left <= 0 || c.home.Get((int)AttrType.enmAttrType_Diamonds) < gems)
                return new List<IExtensible> { _Refusal<MessageClearEquipmentShopRefreshCDReq>(1, "cannot clear") };
            shop.manualRefreshEnd = (int)Now();
            return new List<IExtensible> { ChangeAssets(c, new KeyValuePair<int, long>((int)AttrType.enmAttrType_Diamonds, -gems)), _ShopCD(c, req.shopid) };
        }
        #endregion

        #region wardrobe
        private static MessageSendAvatarListNoti _AvatarList(Character c)
        {
            var noti = new MessageSendAvatarListNoti();
            noti.avatarids.AddRange(c.panoplies);
            return noti;
        }

        private static MessageSendEquipedAvatarListNoti _WornAvatars(Character c)
        {
            var noti = new MessageSendEquipedAvatarListNoti { avatarstatus = c.showPanoply ? 1 : 0 };
            noti.avatarids.AddRange(c.wornPanoplies);
            return noti;
        }

        // A panoply sold for gems (source 1) is bought at its gem price.
        private List<IExtensible> _BuyAvatar(Character c, MessageBuyAvatarReq req)
        {
            _LoadEquipmentTables();
            var data = _panoplyTable.GetValue(req.avatarid);
            if (data == null || data.sourceType != 1 || c.panoplies.Contains(req.avatarid))
                return new List<IExtensible> { _Refusal<MessageBuyAvatarReq>(1, "not for sale") };
            int gems;
            data.gemPriceDic.TryGetValue((int)AttrType.enmAttrType_Diamonds, out gems);
            if (c.home.Get((int)AttrType.enmAttrType_Diamonds) < gems)
                return new List<IExtensible> { _Refusal<MessageBuyAvatarReq>(2, "too few gems") };
            c.panoplies.Add(req.avatarid);
            return new List<IExtensible> { ChangeAssets(c, new KeyValuePair<int, long>((int)AttrType.enmAttrType_Diamonds, -gems)) };
        }

        // One panoply is worn at a time, of those owned.
        private List<IExtensible> _OperateAvatar(Character c, MessageOperatingAvatarReq req)
        {
            if (!c.panoplies.Contains(req.avatarid))
                return new List<IExtensible> { _Refusal<MessageOperatingAvatarReq>(1, "not owned") };
            if (req.type == ClientOperatingEquip.enmClientOperatingEquip_Wear)
            {
                c.wornPanoplies.Clear();
                c.wornPanoplies.Add(req.avatarid);
            }
            else
                c.wornPanoplies.Remove(req.avatarid);
            return new List<IExtensible> { _WornAvatars(c) };
        }
        #endregion

        // The character takes another profession: its soldier changes, with the gear and spells held for it.
        private List<IExtensible> _ExchangeProfession(Character c, MessageExchangeProfessionReq req)
        {
            if (req.newprofession == Profession.enmProfession_None || GameData.Class2Soldier(req.newprofession) == 0)
                return new List<IExtensible> { _Refusal<MessageExchangeProfessionReq>(1, "no such profession") };
            c.profession = req.newprofession;
            if (_SpellSlots(c, c.profession)[0] == -1)
                _SpellSlots(c, c.profession)[0] = _FirstSpell(c.profession);
            return new List<IExtensible> { _ProfessionInfo(c) };
        }
        #endregion
    }
}
