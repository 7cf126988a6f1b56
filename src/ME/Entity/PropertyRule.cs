/*
 * Applies stat rules to actors and builds rule prototypes from XML. PropertyRule binds one rule to
 * one receiver at a time and forwards apply, revert, phase and skill events to Lua handlers. It
 * can also push a shape, an actor or an aura onto that receiver and pop it again.
 * PropertyRuleRuntime owns one actor's ordered rule list, applying a rule when added and reverting
 * it when removed or destroyed, with three lazily made side lists that only route skill events.
 * PropertyRuleGen reads PropertyRuleProto entries into fixed, random and rune lists, finds them by
 * id or by weighted random pick, and each proto can roll concrete x and y values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LuaInterface;
using Debugger = UnityEngine.Debug;
using ProtoBuf;

namespace ME.Entity
{
    // 属性规则
    [LuaBind]
    public class PropertyRule : IStateFactor
    {
        /// <summary>
        /// _receiver and _caster are filled by OnPropertyRuleApply. _aura, _shape and _actorEntry
        /// hold what this rule has pushed onto the receiver, so the matching Pop or Remove call can
        /// undo exactly that.
        /// </summary>
        private Aura _aura;                         // 光环
        private Shape _shape;                       // 外形
        private Media.Actor.ActorStackEntry _actorEntry;  // 角色
        private IRuleActor _receiver;               // 目标
        private IRuleActor _caster;                 // 施加者
        private PropertyRuleData _data;             // 配置
        /// <summary>
        /// Starts at the enum's default and changes only through the phase setter. Phase events are
        /// forwarded to Lua only when they match it.
        /// </summary>
        private EPropertyRulePhase _phase;          // 触发时机

        /// <summary>
        /// The Lua init handler gets this rule before any receiver or caster is set.
        /// </summary>
        public PropertyRule( PropertyRuleData data )
        {
            _data = data;
            Scripting.Lua.ScriptCaching.Call("OnPropertyRuleInit", this);
        }

        // 规则类型
        public EPropertyRuleType type
        {
            get { return _data.type; }
        }

        // X值
        public int x
        {
            get { return _data.x; }
        }

        // Y值
        public int y
        {
            get { return _data.y; }
        }

        // 规则时机
        public EPropertyRulePhase phase
        {
            get { return _phase; }
            set { _phase = value; }
        }

        // 规则数据
        public PropertyRuleData data
        {
            get { return _data; }
        }

        // 施加者
        public IRuleActor caster
        {
            get { return _caster; }
        }

        // 易容
        public void PushShape( int id )
        {
            // Does nothing unless the receiver exists, supports shapes and is a PlanetSoldier.
            if ( _receiver != null && _receiver.supportShape )
            {
                PlanetSoldier who = _receiver as PlanetSoldier;
                if ( who != null )
                {
                    // The shape gets all of its prototype's attacks and spells, each at the
                    // soldier's current level, before it is pushed, so the receiver receives it
                    // complete.
                    _shape = new Shape( who, id, _receiver.level );
                    // 附加技能
                    int level = who.level;
                    SoldierData proto = _shape.data;
                    if ( proto.attacks != null )
                    {
                        for ( int i = 0, count = proto.attacks.Length; i < count; i++ )
                        {
                            _shape.AddAttack( proto.attacks[i], level );
                        }
                    }
                    if ( proto.spells != null )
                    {
                        for ( int i = 0, count = proto.spells.Length; i < count; i++ )
                        {
                            _shape.AddSpell( proto.spells[i], level );
                        }
                    }
                    _receiver.PushShape(_shape);
                }
            }
        }

        public void PopShape()
        {
            // Needs both a receiver and a pushed shape. Clearing _shape makes a second call do
            // nothing.
            if ( _receiver != null && _shape != null )
            {
                _receiver.PopShape(_shape);
                _shape = null;
            }
        }

        // 添加角色
        public void PushActor( int id )
        {
            if ( _receiver != null && _receiver.supportActor )
            {
                // The returned stack entry is kept so PopActor removes exactly this entry.
                _actorEntry = _receiver.PushActorStack( GameData.LoadActorData(id) );
            }
        }

        public void PopActor()
        {
            if ( _receiver != null && _actorEntry != null)
            {
                _receiver.PopActorStack(_actorEntry);
                _actorEntry = null;
            }
        }

        // 移除机甲光环
        public void RemoveSoldierAura()
        {
            // The aura is released and then nulled, so a second call finds nothing to release.
            if ( _aura != null )
            {
                _aura.Release();
                _aura = null;
            }
        }
        // 创建机甲光环
        public void CreateSoldierAura( int id )
        {
            // Any existing aura is released first, so the rule holds at most one aura. An id of 0
            // only removes.
            RemoveSoldierAura();
            if (id != 0)
            {
                PlanetSoldier who = _receiver as PlanetSoldier;
                if (who != null) {
                    _aura = who.CreateSoldierAura(id);
                }
            }
        }
        // 创建动态光环
        public void CreateDynamicAura( int filter_sid, EPropertyRuleType type, int x, int y )
        {
            // Builds a one-rule buff on the fly. The rule carries type, x and y, and the buff and
            // the aura share one filter with the given id that matches friend, master or slave
            // creatures and buildings. The buff has a stack of 1 and the aura an interval of 1.
            RemoveSoldierAura();
            PlanetSoldier who = _receiver as PlanetSoldier;
            if (who != null)
            {
                PropertyRuleData rule = new PropertyRuleData();
                rule.type = type;
                rule.x = x;
                rule.y = y;
                EntityFilterData filter = new EntityFilterData();
                filter.id = filter_sid;
                filter.relation = ERelationType.Friend | ERelationType.Master | ERelationType.Slave;
                filter.soldierType = ESoldierType.Creature | ESoldierType.Building;
                BuffData buff = new BuffData();
                buff.apply = filter;
                buff.stack = 1;
                buff.rules = new PropertyRuleData[] { rule };
                AuraData aura = new AuraData();
                aura.apply = filter;
                aura.interval = 1f;
                _aura = who.CreateSoldierAura(aura, buff);
            }
        }

        public void OnPropertyRulePhase( EPropertyRulePhase phase, object arg0 )
        {
            // The event goes to Lua only when the phase equals this rule's own and a receiver is
            // bound. The runtime sends every phase to every rule and relies on this check.
            if ( phase == _phase && _receiver != null )
            {
                Scripting.Lua.ScriptCaching.Call("OnPropertyRulePhase", this, _receiver, arg0);
            }
        }

        public void OnPropertyRulePhase( EPropertyRulePhase phase, object arg0, object arg1 )
        {
            if ( phase == _phase && _receiver != null )
            {
                Scripting.Lua.ScriptCaching.Call("OnPropertyRulePhase", this, _receiver, arg0, arg1 );
            }
        }

        public void OnPropertyRuleApply( IRuleActor receiver, IRuleActor caster )
        {
            // Applying again to the same receiver is ignored, and the caster is then not updated.
            // A different receiver first reverts the old one, so the Lua revert handler sees the
            // old receiver before the new one is stored. Passing null only detaches.
            if ( _receiver != receiver )
            {
                OnPropertyRuleRevert();

                _receiver = receiver;
                _caster = caster;

                // 事后处理
                if ( _receiver != null )
                {
                    Scripting.Lua.ScriptCaching.Call("OnPropertyRuleApply", this, _receiver);
                }
            }
        }

        public void OnPropertyRuleApply( IRuleActor receiver )
        {
            // Same as applying with no caster.
            this.OnPropertyRuleApply( receiver, null);
        }

        public void OnPropertyRuleRevert()
        {
            // With no receiver this is a no-op, so repeated reverts reach Lua only once. _caster
            // keeps its value.
            if ( _receiver != null )
            {
                // 卸载处理
                Scripting.Lua.ScriptCaching.Call("OnPropertyRuleRevert", this, _receiver);
                _receiver = null;
            }
        }
        // 技能启用通知
        public void OnPropertyRuleAttackApply( Skill skill )
        {
            // Skill events are dropped when no receiver is bound or the skill is null, and the
            // three methods below follow the same rule.
            if ( _receiver != null && skill != null )
            {
                Scripting.Lua.ScriptCaching.Call("OnPropertyRuleAttackApply", this, _receiver, skill );
            }
        }
        // 技能禁用后调用
        public void OnPropertyRuleAttackRevert( Skill skill )
        {
            if ( _receiver != null && skill != null )
            {
                Scripting.Lua.ScriptCaching.Call("OnPropertyRuleAttackRevert", this, _receiver, skill );
            }
        }

        public void OnPropertyRuleSpellAdd( Skill skill )
        {
            if ( _receiver != null && skill != null )
            {
                Scripting.Lua.ScriptCaching.Call("OnPropertyRuleSpellAdd", this, _receiver, skill );
            }
        }

        public void OnPropertyRuleSpellRemove( Skill skill )
        {
            if ( _receiver != null && skill != null )
            {
                Scripting.Lua.ScriptCaching.Call("OnPropertyRuleSpellRemove", this, _receiver, skill );
            }
        }

        // IStateFactor
        [NoToLua]
        public void OnStateAborted(EVolatileState state)
        {
            // An aborted state reverts the rule from its receiver, the same as
            // OnPropertyRuleRevert.
            OnPropertyRuleRevert();
        }
    }

    // 规则生成器
    public class PropertyRuleGen
    {
        /// <summary>
        /// Protos are split by class when read. _listCache is scratch space for the weighted pick,
        /// and a matching pick leaves it empty when it returns.
        /// </summary>
        private List<PropertyRuleProto> _listRandom;
        private List<PropertyRuleProto> _listRune;
        private List<PropertyRuleProto> _listFixed;
        private List<PropertyRuleProto> _listCache;
        // Constructor
        public PropertyRuleGen()
        {
            // These are starting capacities only, and the lists grow past them as needed.
            _listRandom = new List<PropertyRuleProto>(2000);
            _listRune = new List<PropertyRuleProto>(500);
            _listFixed = new List<PropertyRuleProto>(500);
            _listCache = new List<PropertyRuleProto>(500);
        }
        // 解析配置
        public void Open(string text)
        {
            // A null text is skipped, and a parse error is logged instead of thrown, so entries
            // read before it stay. The lists are never cleared here, so a second Open appends to
            // the first.
            try
            {
                if (text != null)
                {
                    using ( var input = new StringReader(text) )
                    {
                        using (XmlReader reader = XmlReader.Create(input))
                        {
                            while (reader.Read())
                            {
                                // Only elements named PropertyRuleProto are read, and every other
                                // node is passed over.
                                if ( reader.NodeType == XmlNodeType.Element )
                                {
                                    if ( reader.Name == "PropertyRuleProto" ) {
                                        _ReadPropertyData( reader );
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                    
                }
            }
            catch (Exception e)
            {
                Debugger.LogError(e);
            }
        }

        private void _ReadPropertyData( XmlReader rd )
        {
            // Attributes come from the current element, and each numeric one goes through
            // Converter.Parse with 0 as the default passed in.
            string id_node = rd["id"];
            string rule_class_node = rd["class"];
            string rule_type_node = rd["type"];
            string x1_node = rd["x1"];
            string x2_node = rd["x2"];
            string y1_node = rd["y1"];
            string y2_node = rd["y2"];
            string level_node = rd["level"];
            string subtype_node = rd["subtype"];
            string weight_node = rd["weight"];
            string group_node = rd["group"];
            string branch_node = rd["branch"];
            PropertyRuleProto data = new PropertyRuleProto();
            data.id = Utils.Converter.Parse(id_node, 0);
            data.clazz = (ERuleClass)Utils.Converter.Parse(rule_class_node, 0);
            data.type = (EPropertyRuleType)Utils.Converter.Parse(rule_type_node, 0);
            data.x1 = Utils.Converter.Parse(x1_node, 0);
            data.x2 = Utils.Converter.Parse(x2_node, 0);
            data.y1 = Utils.Converter.Parse(y1_node, 0);
            data.y2 = Utils.Converter.Parse(y2_node, 0);
            data.level = Utils.Converter.Parse(level_node, 0);
            data.weight = Utils.Converter.Parse(weight_node, 0);
            data.groupId = Utils.Converter.Parse(group_node, 0);
            data.subtypes = Utils.Converter.ParseIntArray(subtype_node);
            data.branches = Utils.Converter.ParseIntArray(branch_node);
            // Fixed and Suite share one list, and a class that matches no case is parsed and then
            // dropped.
            switch (data.clazz)
            {
                case ERuleClass.Rune:
                    _listRune.Add(data);
                    break;
                case ERuleClass.Fixed:
                case ERuleClass.Suite:
                    _listFixed.Add(data);
                    break;
                case ERuleClass.Random:
                    _listRandom.Add(data);
                    break;
                default:
                    break;
            }
        }

        // 查询属性规则
        public PropertyRuleProto FindPropertyRuleProto(int id)
        {
            // Searches fixed, then random, then rune lists and returns the first match, so an id
            // found in two lists resolves to the earlier one. No match gives null. Each call is a
            // linear scan.
            for ( int i = 0, count = _listFixed.Count; i < count; i++ )
            {
                PropertyRuleProto data = _listFixed[i];
                if ( data.id == id ) {
                    return data;
                }
            }

            for ( int i = 0, count = _listRandom.Count; i < count; i++ )
            {
                PropertyRuleProto data = _listRandom[i];
                if ( data.id == id ) {
                    return data;
                }
            }

            for ( int i = 0, count = _listRune.Count; i < count; i++ )
            {
                PropertyRuleProto data = _listRune[i];
                if ( data.id == id ) {
                    return data;
                }
            }
            return null;
        }

        // 查询属性规则
        public PropertyRuleProto FindPropertyRuleProto(Func<PropertyRuleProto,bool> filter)
        {
            // Only the random list is weighed. Each passing proto's weight_t is overwritten with
            // the running total, so it holds only for this call.
            PropertyRuleProto data;
            int count = _listRandom.Count;
            int weight_t = 0;
            for ( int i = 0; i < count; i++ )
            {
                data = _listRandom[i];
                if (filter(data))
                {
                    weight_t += data.weight;
                    data.weight_t = weight_t;
                    _listCache.Add(data);
                }
            }
            count = _listCache.Count;
            // No proto passed the filter.
            if ( count == 0 ) {
                return null;
            }

            // Unity's int Random.Range excludes the upper bound, so k is 0 to weight_t minus 1. If
            // every weight is 0, then weight_t is 0, Range returns 0, no k < weight_t holds, and
            // the pick falls through to the last candidate.
            int k = UnityEngine.Random.Range(0, weight_t);
            for ( int i = 0; i < count; i++ )
            {
                data = _listCache[i];
                // With sums 3,8,10 the first item takes k 0..2, the second 3..7 and the third
                // 8..9.
                if ( k < data.weight_t ) {
                    _listCache.Clear();
                    return data;
                }
            }
            // Reached only when no running sum exceeds k, as with all-zero weights.
            data = _listCache[count - 1];
            _listCache.Clear();
            return data;
        }
    }

    // 规则原型
    [Serializable]
    [ProtoContract]
    public class PropertyRuleProto : Data.IdObject
    {
        // 规则种类
        [XmlIgnore]
        public ERuleClass clazz;
        /// <summary>
        /// clazzSave is proto field 10 and typeSave field 20.
        /// </summary>
        [XmlAttribute("class")]
        [ProtoMember(10)]
        public int clazzSave { get { return (int)clazz; } set { clazz = (ERuleClass)value; } }
        // 规则类型
        [XmlIgnore]
        public EPropertyRuleType type;
        /// <summary>
        /// Both directions go through the enum field, so any int assigned here is stored as a cast,
        /// even one the enum does not name.
        /// </summary>
        [XmlAttribute("type")]
        [ProtoMember(20)]
        public int typeSave { get { return (int)type; } set { type = (EPropertyRuleType)value; } }
        // X轴下限
        [ProtoMember(30)]
        [XmlAttribute]
        public int x1;
        // X轴上限
        [ProtoMember(40)]
        [XmlAttribute]
        public int x2;
        // Y轴下限
        [ProtoMember(50)]
        [XmlAttribute]
        public int y1;
        // Y轴上限
        [ProtoMember(60)]
        [XmlAttribute]
        public int y2;
        // 等级下限
        [ProtoMember(70)]
        [XmlAttribute]
        public int level;
        // 权重
        [ProtoMember(80)]
        [XmlAttribute]
        public int weight;
        // 累计权重
        [XmlIgnore]
        public int weight_t;
        // 分组
        [ProtoMember(100)]
        [XmlAttribute("group")]
        public int groupId;
        // 限定
        [XmlIgnore]
        [ProtoMember(110)]
        public int[] subtypes;
        /// <summary>
        /// XML holds subtypes as one string converted by Converter, while protobuf stores the int
        /// array directly as field 110. branchesSave below works the same way for field 120.
        /// </summary>
        [XmlAttribute("subtype")]
        public string subtypesSave { get { return Utils.Converter.ArrayToString(subtypes); } set { subtypes = Utils.Converter.ParseIntArray(value); } }
        // 支类
        [XmlIgnore]
        [ProtoMember(120)]
        public int[] branches;
        [XmlAttribute("branch")]
        public string branchesSave { get { return Utils.Converter.ArrayToString(branches); } set { branches = Utils.Converter.ParseIntArray(value); } }

        // 分类枚举
        public bool Contains (EItemSubtype subtype)
        {
            // This is a linear search, and a null array matches nothing.
            if ( subtypes != null ) {
                for ( int i = 0, count = subtypes.Length; i < count; i++ )
                {
                    if ( subtypes[i] == (int)subtype ) {
                        return true;
                    }
                }
            }
            return false;
        }

        // 支类枚举
        public bool Contains(EItemBranch branch)
        {
            if (branches != null)
            {
                for (int i = 0, count = branches.Length; i < count; i++)
                {
                    if (branches[i] == (int)branch)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // Level
        public bool ContainsLevel( int min, int max )
        {
            // Both bounds are inclusive, so level 5 fits a min of 5 and a max of 5.
            return level >= min && level <= max;
        }

        // 生成数据
        public PropertyRuleGenData Generate()
        {
            var data = new PropertyRuleGenData();
            data.type = type;
            // Unity's int Random.Range excludes the max, so x1 = 5 and x2 = 10 give 5 to 9, and
            // equal bounds give x1.
            data.x = UnityEngine.Random.Range(x1, x2);
            data.y = UnityEngine.Random.Range(y1, y2);
            data.proto = this;
            data.mode = ERuleMode.Random;
            return data;
        }
        // 生成数据
        public PropertyRuleGenData GenerateFixed()
        {
            // The roll is the same as in Generate, and only the mode differs.
            var data = new PropertyRuleGenData();
            data.type = type;
            data.x = UnityEngine.Random.Range(x1, x2);
            data.y = UnityEngine.Random.Range(y1, y2);
            data.proto = this;
            data.mode = ERuleMode.Fixed;
            return data;
        }
    }

    // 属性规则运行时
    [LuaBind]
    public class PropertyRuleRuntime
    {
        /// <summary>
        /// _rules holds the applied rules in the order they were added. The three side lists start
        /// null, are made on first add and only route skill events, so adding a rule there neither
        /// applies it nor checks for duplicates.
        /// </summary>
        private IRuleActor _who;
        private LinkedList<PropertyRule> _rules = new LinkedList<PropertyRule>();
        private LinkedList<PropertyRule> _spellSlotRules;  // 符文槽
        private LinkedList<PropertyRule> _attackRules;  // 攻击
        private LinkedList<PropertyRule> _spellRules;   // 技能
        // Constructor
        public PropertyRuleRuntime( IRuleActor who )
        {
            _who = who;
        }
        // 遍历规则
        public void ForEach_unsafe( Action<PropertyRule> func )
        {
            // Walks the live list, calling func on each applied rule in insertion order.
            for ( var node = _rules.First; node != null; node = node.Next )
            {
                func(node.Value);
            }
        }
        // 添加规则
        public bool Add( PropertyRule rule )
        {
            return this.Add( rule, null );
        }

        // 添加规则
        public bool Add(PropertyRule rule, IRuleActor caster )
        {
            if ( rule != null ) {
                // Duplicates are rejected by a linear Contains. A new rule is appended and then
                // applied to this runtime's actor with the given caster. Returns false on null or
                // duplicate.
                if ( !_rules.Contains(rule))
                {
                    _rules.AddLast( rule );
                    rule.OnPropertyRuleApply( _who, caster );
                    return true;
                }
            }
            return false;
        }
        // 移除规则
        public bool Remove( PropertyRule rule )
        {
            // The rule is reverted only when it was actually in the list.
            if ( rule != null && _rules.Remove( rule ) ) {
                rule.OnPropertyRuleRevert();
                return true;
            }
            return false;
        }
        // 触发时机
        public void OnPropertyRulePhase( EPropertyRulePhase phase, object arg0 )
        {
            // Every rule sees every phase, and each rule drops phases other than its own.
            for ( var node = _rules.First; node != null; node = node.Next )
            {
                var rule = node.Value;
                rule.OnPropertyRulePhase( phase, arg0 );
            }
        }
        // 触发时机
        public void OnPropertyRulePhase(EPropertyRulePhase phase, object arg0, object arg1)
        {
            for (var node = _rules.First; node != null; node = node.Next)
            {
                var rule = node.Value;
                rule.OnPropertyRulePhase(phase, arg0, arg1);
            }
        }
        // 添加符文槽规则
        public bool AddSpellSlotRule(PropertyRule rule)
        {
            if (rule == null) {
                return false;
            }
            // The list is created on first use and accepts duplicates, and LinkedList.Remove takes
            // out only the first occurrence.
            if (_spellSlotRules == null) {
                _spellSlotRules = new LinkedList<PropertyRule>();
            }
            _spellSlotRules.AddLast(rule);
            return true;
        }
        // 移除符文槽规则
        public bool RemoveSpellSlotRule(PropertyRule rule)
        {
            if ( rule == null ) {
                return false;
            }
            // A null side list means nothing was ever added, so the result is false.
            return _spellSlotRules != null ? _spellSlotRules.Remove( rule ) : false;
        }

        // 添加攻击规则
        public bool AddAttackRule(PropertyRule rule)
        {
            if ( rule == null ) {
                return false;
            }
            if ( _attackRules == null ) {
                _attackRules = new LinkedList<PropertyRule>();
            }
            _attackRules.AddLast( rule );
            return true;
        }

        // 移除攻击规则
        public bool RemoveAttackRule(PropertyRule rule)
        {
            if ( rule == null ) {
                return false;
            }
            return _attackRules != null ? _attackRules.Remove( rule ) : false;
        }

        // 攻击规则触发
        public void OnAttackApply( Skill skill )
        {
            // Nothing happens until an attack rule has been added.
            if ( _attackRules != null ) {
                for ( var node = _attackRules.First; node != null; node = node.Next )
                {
                    var rule = node.Value;
                    rule.OnPropertyRuleAttackApply(skill);
                }
            }
        }

        // 攻击规则触发
        public void OnAttackRevert( Skill skill )
        {
            if ( _attackRules != null ) {
                for ( var node = _attackRules.First; node != null; node = node.Next )
                {
                    var rule = node.Value;
                    rule.OnPropertyRuleAttackRevert(skill);
                }
            }
        }

        // 添加技能规则
        public bool AddSpellRule(PropertyRule rule)
        {
            if ( rule == null ) {
                return false;
            }
            if ( _spellRules == null ) {
                _spellRules = new LinkedList<PropertyRule>();
            }
            _spellRules.AddLast( rule );
            return true;
        }

        // 移除技能规则
        public bool RemoveSpellRule(PropertyRule rule)
        {
            if ( rule == null ) {
                return false;
            }
            return _spellRules != null ? _spellRules.Remove( rule ) : false;
        }

        // 添加技能后被触发
        public void OnSpellAddSpell( Skill skill )
        {
            if ( _spellRules != null ) {
                for ( var node = _spellRules.First; node != null; node = node.Next )
                {
                    var rule = node.Value;
                    rule.OnPropertyRuleSpellAdd( skill );
                }
            }
        }

        // 移除技能后被触发
        public void OnSpellRemoveSpell( Skill skill )
        {
            if ( _spellRules != null ) {
                for ( var node = _spellRules.First; node != null; node = node.Next )
                {
                    var rule = node.Value;
                    rule.OnPropertyRuleSpellRemove( skill );
                }
            }
        }

        // 清除所有规则
        public void Clear()
        {
            // Drops every list without reverting any rule, so no Lua revert handler runs, while
            // OnDestroy reverts them.
            _rules.Clear();
            _spellSlotRules = null;
            _attackRules = null;
            _spellRules = null;
        }
        // 释放当前所有的触发器
        public void OnDestroy()
        {
            // Nothing is done when no rule is applied, and the side lists then stay as they are.
            int count = _rules.Count;
            if ( count > 0 )
            {
                if (_spellSlotRules != null) {
                    _spellSlotRules.Clear();
                    _spellSlotRules = null;
                }
                if (_attackRules != null)
                {
                    _attackRules.Clear();
                    _attackRules = null;
                }
                if (_spellRules != null)
                {
                    _spellRules.Clear();
                    _spellRules = null;
                }
                if ( count == 1 )
                {
                    // The list is emptied before the revert, so anything the Lua handler does to
                    // this runtime sees an empty list.
                    PropertyRule rule = _rules.First.Value;
                    _rules.Clear();
                    rule.OnPropertyRuleRevert();
                }
                else
                {
                    // Rules are copied out and the list is cleared first, then reverted from the
                    // copy in insertion order. Changes to _rules during a revert therefore cannot
                    // disturb the loop.
                    PropertyRule[] rules = new PropertyRule[count];
                    _rules.CopyTo( rules, 0 );
                    _rules.Clear();
                    // Revert
                    for ( int i = 0; i < count; i++ )
                    {
                        rules[i].OnPropertyRuleRevert();
                    }
                }
            }
        }
    }
}
