/*
 * Represents one side in a PlanetScene. It builds a ClientBattlePlayer description and soldier
 * templates from one of three sources: a local Player prototype, a battle report or a remote
 * player record. It then asks the scene to spawn soldiers from those templates. Spawned soldiers
 * are registered with AddSoldier and then reported through OnSoldierBorned and OnSoldierDead,
 * which keep the troop counter, the kind mask, the summed building hit points and the loot figures
 * in the shared RefProperties current, and push a progress ratio to the scene. SetScene must come
 * before any Create method does work, and an import must come before CreateAllSoldiersByTemplate,
 * which returns early while _info is null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ME.Data;
using ME.Utils;
using pelvavio;
using pelvavio.battle;
using pelvavio.game;

namespace ME.Entity
{
    using LuaInterface;

    [LuaBind]
    public class PlanetPlayer
    {
        private Player _proto;
        /// <summary>
        /// Source of local ids for heroes and buildings; it is pre-incremented, so the first id
        /// handed out is 1, and nothing here resets it, so ids keep rising across imports.
        /// </summary>
        private int _localIdGen;
        /// <summary>
        /// Battle description built by the last import; sceneId, guid, cups, name, matrix and color
        /// read it without a null check, so they need an import first.
        /// </summary>
        private ClientBattlePlayer _info;
        /// <summary>
        /// Template for the hero, kept apart from _allSoldiersTemplate, so FindTemplateByLocalId
        /// never returns it.
        /// </summary>
        private SoldierTemplate _mainSoldierTemplate;
        private List<SoldierTemplate> _allSoldiersTemplate = new List<SoldierTemplate>();
        /// <summary>
        /// Set once the main soldier is created or sent; nothing here clears it, so
        /// IsMainSoldierAvailable stays false afterwards.
        /// </summary>
        private bool _sendMainSoldier;
        /// <summary>
        /// Set by SendQueue and cleared only when SetPrototype installs a new non-null prototype.
        /// </summary>
        private bool _qSent;
        private PlayerQueue _queue;

        private Session _session;
        private ME.Scene.PlanetScene _scene;
        /// <summary>
        /// Live troop count: raised on birth and lowered on death, except for soldiers whose mode
        /// includes IgnoreTroopCount.
        /// </summary>
        private int _allCounter;
        private PlanetSoldier _mainSoldier;
        /// <summary>
        /// Every soldier registered through AddSoldier, in insertion order; all lookups and
        /// iterations walk this list.
        /// </summary>
        private LinkedList<PlanetSoldier> _allSoldiers = new LinkedList<PlanetSoldier>();
        private RefProperties _properties = new RefProperties();

        private int _id;
        private int _forceId;
        /// <summary>
        /// OR of the kinds of living soldiers, maintained by OnSoldierBorned and OnSoldierDead.
        /// </summary>
        private ESoldierKind _kindMask;
        /// <summary>
        /// Last ratio of remaining to maximum building hit points, written by UpdateProgress.
        /// </summary>
        private float _progress;

        /// <summary>
        /// Handles into _properties for the summed building hit points and their maximum;
        /// OnSoldierBorned raises both, OnSoldierDead lowers only the current value.
        /// </summary>
        private RefProperties.FloatRef _hitPointRef;
        private RefProperties.FloatRef _hitPointMaxRef;

        /// <summary>
        /// Uses the id as the force id as well.
        /// </summary>
        public PlanetPlayer(Session session, int id)
            : this(session, id, id)
        { }
        public PlanetPlayer(Session session, int id, int forceId)
        {
            this._id = id;
            this._session = session;
            this._forceId = forceId;

            _hitPointRef = _properties.GetFloatRef("战斗HP");
            _hitPointMaxRef = _properties.GetFloatRef("战斗HP最大值");
        }
        public RefProperties properties
        {
            get { return _properties; }
        }
        public int id
        {
            get { return this._id; }
        }
        public int sceneId
        {
            get { return _info.sceneid; }
        }
        public int forceId
        {
            get { return this._forceId; }
        }
        public int guid
        {
            get { return _info.charid; }
        }
        public int cups
        {
            get { return _info.cups; }
        }
        public string name
        {
            get { return _info.name; }
        }
        public float hitPoint
        {
            get { return _hitPointRef.value; }
        }
        public ClientBattlePlayer template
        {
            get { return _info; }
        }
        public float progress
        {
            get { return _progress; }
        }
        public Player prototype
        {
            get { return _proto; }
        }
        /// <summary>
        /// Two-force rule: force 0 looks up player 1, and any other force looks up player 0.
        /// </summary>
        public PlanetPlayer enemy
        {
            get { return _session.GetPlayer(this._forceId == 0 ? 1 : 0); }
        }
        public int troop
        {
            get { return _allCounter; }
        }
        public string matrix
        {
            get { return _info.pattern; }
        }
        public int color
        {
            get { return _info.color; }
        }
        /// <summary>
        /// Decoded from the pattern string on every read.
        /// </summary>
        public ushort[] matrix_array
        {
            get { return PlanetBitmap.ConvertStringToBitmap(matrix); }
        }

        /// <summary>
        /// Linear search over the building templates only, returning the first one with a matching
        /// localId, or null.
        /// </summary>
        public SoldierTemplate FindTemplateByLocalId(int localId)
        {
            int ii = 0, tid = _allSoldiersTemplate.Count;
            while (ii < tid)
            {
                SoldierTemplate t = _allSoldiersTemplate[ii++];
                if (t.localId == localId)
                { return t; }
            }
            return null;
        }

        public ClientBattleCamp FindSkirmishCampByGuid(long guid)
        {
            return null;
        }
        public void SetScene(ME.Scene.PlanetScene scene)
        {
            this._scene = scene;
        }

        /// <summary>
        /// Assigning the same prototype again does nothing. Replacing a non-null prototype first
        /// runs Clear, which destroys the current soldiers. A non-null value re-enables the queue
        /// and rebuilds _info and the templates through _ImportPrototype, while null drops _info.
        /// </summary>
        public void SetPrototype(Player value)
        {
            if (_proto != value)
            {
                if (_proto != null)
                { this.Clear(); }
                _proto = value;
                if (_proto != null)
                {
                    _qSent = false;
                    _queue = _proto.queue;
                    _ImportPrototype();
                }
                else
                { _info = null; }
            }
        }
        /// <summary>
        /// Relation is judged against the main soldier when one exists; otherwise id 0 with this
        /// player's force stands in for it.
        /// </summary>
        public ERelationType GetRelation(PlanetSoldier who)
        {
            if (_mainSoldier != null)
            { return who.GetRelation(_mainSoldier.id, _mainSoldier.forceId); }
            return who.GetRelation(0, _forceId);
        }
        public PlanetSoldier GetMainSoldier()
        {
            return _mainSoldier;
        }

        public bool IsMainSoldier(PlanetSoldier who)
        {
            return _mainSoldier == who;
        }
        public bool IsMainSoldierAvailable()
        {
            return (!_sendMainSoldier);
        }
        /// <summary>
        /// True only while the queue has not been sent this round, exists, and holds something.
        /// </summary>
        public bool IsQueueAvailable()
        {
            return !_qSent && _queue != null && !_queue.IsEmpty();
        }
        public PlayerQueueSlot GetQueueSlot(int index)
        {
            return _queue != null ? _queue.GetQueueSlot(index) : null;
        }

        public bool IsAnythingAvailable()
        {
            return this.IsMainSoldierAvailable() || this.IsQueueAvailable();
        }
        public void SendMainSoldier()
        {
            _sendMainSoldier = true;
        }
        public void SendQueue(Vector3 wrap2d)
        {
            _qSent = true;
        }
        /// <summary>
        /// The list is emptied and the main soldier reference dropped before any GameObject is
        /// destroyed, so the destroyed soldiers can no longer be reached through this player; the
        /// loop runs over the copied array.
        /// </summary>
        public void Clear()
        {
            int allcount = _allSoldiers.Count;
            if (allcount > 0)
            {
                PlanetSoldier[] allsoldiers = new PlanetSoldier[allcount];
                _allSoldiers.CopyTo(allsoldiers, 0);

                _allSoldiers.Clear();
                _mainSoldier = null;

                for (int i = 0; i < allcount; i++)
                {
                    PlanetSoldier soldier = allsoldiers[i];
                    if (soldier != null && soldier.gameObject != null)
                    { UnityEngine.Object.DestroyImmediate(soldier.gameObject); }
                }
            }
            // Also resets every property, which includes the hit point and loot figures.
            _properties.Clear();
        }
        /// <summary>
        /// Calls Delete on each template before forgetting it, covering the main template and every
        /// building template.
        /// </summary>
        void _ClearAllTemplates()
        {
            if (_mainSoldierTemplate != null)
            {
                _mainSoldierTemplate.Delete();
                _mainSoldierTemplate = null;
            }
            int ii = 0, tid = _allSoldiersTemplate.Count;
            while (ii < tid)
            { _allSoldiersTemplate[ii++].Delete(); }
            _allSoldiersTemplate.Clear();
        }
        /// <summary>
        /// Takes a report record as is, then rebuilds the templates from it; only a hero template
        /// is produced, never building templates.
        /// </summary>
        public ClientBattlePlayer ImportReport(ClientBattlePlayer player)
        {
            this._info = player;
            this._GenerateAllTemplates();
            return _info;
        }
        /// <summary>
        /// Unlike ImportReport, this rewrites the hero record in place: its id is derived from its
        /// profession and it gets a fresh local id before the templates are rebuilt.
        /// </summary>
        public ClientBattlePlayer ImportRemotePlayer(ClientBattlePlayer rsp)
        {
            this._info = rsp;
            if (rsp.hero != null)
            {
                rsp.hero.id = GameData.Class2Soldier((Profession)rsp.hero.profession);
                rsp.hero.localid = ++_localIdGen;
            }
            this._GenerateAllTemplates();
            return _info;
        }
        /// <summary>
        /// Builds _info from the prototype in a fixed order. The templates are cleared, the header
        /// fields are filled, then the skill slots, the hero with its equipment, and the main
        /// template. Building templates come last, one for each prototype soldier placed in the
        /// prototype's current scene.
        /// </summary>
        ClientBattlePlayer _ImportPrototype()
        {
            PlayerSoldier proto_hero = _proto.GetMainSoldier();

            _ClearAllTemplates();

            ClientBattlePlayer info = _info = new ClientBattlePlayer()
            {
                charid = _proto.guid,
                name = _proto.name,
                sceneid = _proto.scene,
                skills = new List<int>(_proto.profession.SpellCount),
                pattern = _proto.matrix,
                cups = _proto.GetInteger("杯数")
            };
            // The pattern set from _proto.matrix above is overwritten here by the encoded bitmap,
            // and the colour comes from the same call.
            ushort[] matrix; uint color; int rank;
            _proto.GetBitmap(out matrix, out color, out rank);
            info.color = (int)color;
            info.pattern = PlanetBitmap.ConvertBitmapToString(matrix);

            var proto_pro = _proto.profession;
            // One entry per spell slot, so list positions match slot indexes; an empty slot is
            // stored as 0.
            for (int ii = 0; ii < proto_pro.SpellCount; ii++)
            {
                PlayerSpellSlot slot = proto_pro.GetSpellSlot(ii);
                info.skills.Add(slot != null ? slot.id : 0);
            }
            if (proto_pro.specialSlot != null)
            { info.exskill = proto_pro.specialSlot.id; }

            // The avatar is filled only when the prototype hero uses a panoply; otherwise it stays
            // null.
            ClientBattleHero hero = info.hero = new ClientBattleHero()
            {
                localid = ++_localIdGen,
                id = (int)proto_hero.id,
                level = proto_hero.level,
                profession = (int)proto_hero.clazz,
                gender = (int)proto_hero.socket,
                equips = new List<ClientBattleEquip>(),
                Avatar = proto_hero.usePanoply ? proto_hero.equipedPanoplys : null,
            };

            for (int ii = 0, tid = proto_pro.GetEquipCount(); ii < tid; ii++)
            {
                PlayerEquip slot = proto_pro.GetEquipByIndex(ii);

                ClientBattleEquip equip = new ClientBattleEquip()
                {
                    equipid = slot.id,
                    attrlist = new List<ClientBattleEquipAttr>(slot.GetRuleCount())
                };
                hero.equips.Add(equip);

                // Each equip rule is converted with CloneAsAttr, so the equip's attribute list is
                // built from the prototype's rules rather than sharing the rule objects.
                for (int jj = 0, sid = slot.GetRuleCount(); jj < sid; jj++)
                {
                    var rule = slot.GetRuleByIndex(jj);
                    ClientBattleEquipAttr attr = rule.CloneAsAttr();
                    equip.attrlist.Add(attr);
                }
            }
            // The main template is created before the buildings, and _ImportPrototype has already
            // cleared both kinds of template.
            _AddMainSoldierTemplate(info, hero);
            // The prototype's buildings in its current scene.
            for (int ii = 0, tid = _proto.GetSoldierCount(); ii < tid; ii++)
            {
                PlayerSoldier build = _proto.GetSoldierByIndex(ii);
                if (build.isInScene(_proto.scene))
                { ImportAsBuilding(build); }
            }
            return _info;
        }
        /// <summary>
        /// Appends one building template with a new local id and the prototype's 2D position; it is
        /// public, so it can add buildings after an import without clearing the existing ones.
        /// </summary>
        public ClientBattleBuild ImportAsBuilding(PlayerSoldier proto_build)
        {
            ClientBattleBuild build = new ClientBattleBuild()
            {
                localid = ++_localIdGen,
                guid = proto_build.guid,
                build = proto_build.id,
                level = proto_build.level,
                x = proto_build.position2d.x,
                z = proto_build.position2d.z,
            };
            _AddBuildingTemplate(build);
            return build;
        }
        /// <summary>
        /// Used by both non-prototype imports; when _info or its hero is null, every template is
        /// left cleared.
        /// </summary>
        private void _GenerateAllTemplates()
        {
            _ClearAllTemplates();
            if (_info != null && _info.hero != null)
            {
                _AddMainSoldierTemplate(_info, _info.hero);
            }
        }
        /// <summary>
        /// Passes the current prototype, which is null for report and remote imports unless a
        /// prototype was set earlier.
        /// </summary>
        void _AddMainSoldierTemplate(ClientBattlePlayer info, ClientBattleHero hero)
        {
            _mainSoldierTemplate = SoldierTemplate.Create(hero, info, _proto);
        }
        SoldierTemplate _AddBuildingTemplate(ClientBattleBuild build)
        {
            SoldierTemplate solider = SoldierTemplate.Create(build, this);
            _allSoldiersTemplate.Add(solider);
            return solider;
        }
        /// <summary>
        /// Returns null without a scene. Otherwise it marks the main soldier as sent and stores
        /// whatever the scene returns as the main soldier.
        /// </summary>
        public PlanetSoldier CreateMainSoldier(int localId, int id, int level, string behaviour, string script)
        {
            if (_scene == null)
            {
                return null;
            }
            _sendMainSoldier = true;
            return _mainSoldier = _scene.CreateMainSoldier(localId, this, id, level, behaviour, script);
        }
        public PlanetSoldier CreateMainSoldierByTemplate(int localId, string behaviour, string script = null)
        {
            if (_scene == null)
            {
                return null;
            }
            _sendMainSoldier = true;
            return _mainSoldier = _scene.CreateMainSoldierByTemplate(localId, this, _mainSoldierTemplate, behaviour, script);
        }

        /// <summary>
        /// Attaches the player's decoded pattern to the home soldier, adding the
        /// PlanetSoldierBitmap component when the object lacks one.
        /// </summary>
        void SetBitmap(PlanetSoldier home)
        {
            if (home == null)
            {
                return;
            }

            PlanetSoldierBitmap bitmap = home.GetComponent<PlanetSoldierBitmap>();
            if (bitmap == null)
            {
                bitmap = home.gameObject.AddComponent<PlanetSoldierBitmap>();
            }
            bitmap.SetData(8, PlanetBitmap.ConvertStringToBitmap(matrix));
        }

        /// <summary>
        /// Spawns the hero and then every building template. When precall is given, it decides per
        /// template whether to spawn, and callback receives each soldier the scene actually
        /// creates. The hero gets local id 0, the behaviour tree from the preference key and the
        /// combat AI script for its profession. Buildings get null behaviour and script.
        /// </summary>
        public void CreateAllSoldiersByTemplate(Func<SoldierTemplate, bool> precall, Action<PlanetSoldier> callback)
        {
            if (_scene == null || this._info == null)
            {
                return;
            }

            if (_mainSoldierTemplate != null)
            {
                if (precall == null || precall(_mainSoldierTemplate))
                {
                    string BT = GameData.GetStrPref("手操BT");
                    string AI = GameData.GetComAIScript((Profession)_info.hero.profession);
                    _mainSoldier = _scene.CreateMainSoldierByTemplate(0, this, _mainSoldierTemplate, BT, AI);
                    if (_mainSoldier != null)
                    {
                        // The hero is offset around the scene point named "Born" when it exists,
                        // or around the world origin otherwise.
                        ME.Scene.PlanetPoint born = _scene.FindPointByName("Born");
                        Vector3 origin = born != null ? new Vector3(born.x, 0, born.z) : Vector3.zero;
                        _mainSoldier.Offset(origin, 40);
                        _mainSoldier.Focus(true);

                        // Home lookup runs over the registered soldier list, so it finds a home
                        // only if one was added earlier.
                        PlanetSoldier home = FindSoldierByKind(ESoldierKind.Home);
                        if (home != null)
                        {
                            SetBitmap(home);
                        }

                        if (callback != null)
                        { callback(_mainSoldier); }
                    }
                }
            }
            // Buildings are created in template order, each with local id 0.
            for (int ii = 0, tid = _allSoldiersTemplate.Count; ii < tid; ii++)
            {
                SoldierTemplate template = _allSoldiersTemplate[ii];
                if (precall == null || precall(template))
                {
                    PlanetSoldier soldier = _scene.CreateSoldierByTemplate(0, this, template, null, null);
                    if (soldier != null && callback != null)
                    { callback(soldier); }
                }
            }
        }
        /// <summary>
        /// templateId is a template's localId as matched by FindTemplateByLocalId. Returns null
        /// without a scene or a matching template. A spawned home also gets the player's bitmap.
        /// </summary>
        public PlanetSoldier CreateSoldierByTemplate(int localId, int templateId, string behaviour, string script) 
        {
            if (_scene == null)
            {
                return null;
            }
            SoldierTemplate template = FindTemplateByLocalId(templateId);
            if (template != null)
            {
                PlanetSoldier home = _scene.CreateSoldierByTemplate(localId, this, template, behaviour, script);
                if (home != null && home.kind == ESoldierKind.Home)
                {
                    SetBitmap(home);
                }
                return home;
            }
            return null;
        }

        /// <summary>
        /// Here precall also receives the template lookup result, which may be null.
        /// </summary>
        public PlanetSoldier CreateSoldierByTemplate(int templateId, Func<SoldierTemplate, bool> precall, Action<PlanetSoldier> callback)
        {
            SoldierTemplate template = FindTemplateByLocalId(templateId);
            if (precall != null && !precall(template))
            {
                return null;
            }

            PlanetSoldier soldier_0 = _scene.CreateSoldierByTemplate(0, this, template, null, null);
            if (soldier_0 != null)
            {
                if (callback != null)
                { callback(soldier_0); }
            }
            return soldier_0;
        }

        /// <summary>
        /// Progress is current over maximum summed building hit points, with a zero maximum
        /// counting as 1.0. For example, two buildings of 300 and 700 give a maximum of 1000; after
        /// the 300 one dies the current value is 700 and progress is 0.7.
        /// </summary>
        void UpdateProgress(PlanetSoldier who)
        {
            float progress = _hitPointMaxRef.value != 0f ? _hitPointRef.value / _hitPointMaxRef.value : 1.0f;
            this._progress = progress;

            _scene.OnPlayerProgressChanged(this);
        }

#region Function
        /// <summary>
        /// Returns a copy of the list in insertion order, or null rather than an empty array when
        /// no soldier is registered.
        /// </summary>
        [NoToLua]
        public PlanetSoldier[] GetAllSoldiers()
        {
            int allcount = _allSoldiers.Count;
            if (allcount > 0)
            {
                PlanetSoldier[] allsoldiers = new PlanetSoldier[allcount];
                _allSoldiers.CopyTo(allsoldiers, 0);
                return allsoldiers;
            }
            return null;
        }
        /// <summary>
        /// Skips null entries and soldiers tagged DontSave. It returns null when the list is empty
        /// but an empty array when every soldier is skipped.
        /// </summary>
        [NoToLua]
        public PlanetSoldier[] GetAllSoldiersForSave()
        {
            int allcount = _allSoldiers.Count;
            if (allcount > 0)
            {
                List<PlanetSoldier> allsoldiers = new List<PlanetSoldier>();
                for (var node = _allSoldiers.First; node != null; node = node.Next)
                {
                    var soldier = node.Value;
                    if (soldier != null && !soldier.HasInternalTags(ESoldierInternalTags.DontSave))
                    {
                        allsoldiers.Add(soldier);
                    }
                }
                return allsoldiers.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Counts non-null soldiers the predicate accepts; a null predicate counts every non-null
        /// soldier.
        /// </summary>
        public int Count(Func<PlanetSoldier, bool> cb)
        {
            var node = _allSoldiers.First;
            int counter = 0;
            while (node != null)
            {
                PlanetSoldier soldier = node.Value;
                if (null != soldier)
                {
                    if (null == cb || cb(soldier))
                    { ++counter; }
                }
                node = node.Next;
            }
            return counter;
        }
        public PlanetSoldier FindSoldierByPrototype(PlayerSoldier prototype)
        {
            return this.FindSoldier(it => it.prototype == prototype);
        }
        /// <summary>
        /// True when any bit of kind overlaps the mask of living kinds, so a combined kind value
        /// asks whether any of its parts is present.
        /// </summary>
        public bool HasSoldierKind(ESoldierKind kind)
        {
            return (this._kindMask & kind) != 0;
        }
        public PlanetSoldier FindSoldierByKind(ESoldierKind clazz)
        {
            return this.FindSoldier(it => it.kind == clazz);
        }
        public PlanetSoldier FindSoldierByType(ESoldierType type)
        {
            return this.FindSoldier(it => it.type == type);
        }
        public PlanetSoldier FindSoldierByCat(ESoldierCat cat)
        {
            return this.FindSoldier(it => it.cat == cat);
        }
        public PlanetSoldier FindSoldierById(int id)
        {
            return this.FindSoldier(it => it.id == id);
        }
        public PlanetSoldier FindSoldierByLocalId(int localid)
        {
            return this.FindSoldier(it => it.localId == localid);
        }

        /// <summary>
        /// Returns the first non-null soldier in insertion order that the predicate accepts; a null
        /// predicate returns the first non-null soldier.
        /// </summary>
        public PlanetSoldier FindSoldier(Func<PlanetSoldier, bool> cb)
        {
            var node = _allSoldiers.First;
            while (node != null)
            {
                PlanetSoldier soldier = node.Value;
                if (null != soldier)
                {
                    if (null == cb || cb(soldier))
                    { return soldier; }
                }
                node = node.Next;
            }
            return null;
        }
        /// <summary>
        /// Matches by any shared kind bit, not exact equality. The loop runs over a snapshot, so
        /// callbacks that add or remove soldiers don't disturb it, and soldiers added during the
        /// loop are not visited.
        /// </summary>
        public void ForEachSoldierByKind(ESoldierKind kind, Action<PlanetSoldier> cb)
        {
            int allcount = _allSoldiers.Count;
            if (allcount > 0)
            {
                PlanetSoldier[] allsoldiers = new PlanetSoldier[allcount];
                _allSoldiers.CopyTo(allsoldiers, 0);

                for (int i = 0; i < allcount; i++)
                {
                    PlanetSoldier soldier = allsoldiers[i];
                    if (soldier != null && (soldier.kind & kind) > 0)
                    {
                        cb(soldier);
                    }
                }
            }
        }

        /// <summary>
        /// Counts living soldiers within range, where the boundary is inclusive; an id of 0 matches
        /// any soldier id.
        /// </summary>
        public int GetSoldierCountByRange(int id, Vector3 pos2d, float range)
        {
            int count = 0;
            var node = this._allSoldiers.First;
            while (node != null)
            {
                var soldier = node.Value;
                if (soldier != null && soldier.isAlive)
                {
                    if (id == 0 || soldier.id == id)
                    {
                        if (soldier.DistanceToPoint(pos2d, 0f) <= range)
                        {
                            ++count;
                        }
                    }
                }
                node = node.Next;
            }
            return count;
        }
        /// <summary>
        /// Sums the food value of living soldiers within the inclusive range, regardless of id.
        /// </summary>
        public int GetSoldierFoodByRange(Vector3 pos2d, float range)
        {
            int count = 0;
            var node = this._allSoldiers.First;
            while (node != null)
            {
                var soldier = node.Value;
                if (soldier != null && soldier.isAlive)
                {
                    if (soldier.DistanceToPoint(pos2d, 0f) <= range)
                    {
                        count += soldier.data.food;
                    }
                }
                node = node.Next;
            }
            return count;
        }

        public void ForEachSoldier(Action<PlanetSoldier> cb)
        {
            int allcount = _allSoldiers.Count;
            if (allcount > 0)
            {
                PlanetSoldier[] allsoldiers = new PlanetSoldier[allcount];
                _allSoldiers.CopyTo(allsoldiers, 0);

                for (int i = 0; i < allcount; i++)
                {
                    PlanetSoldier soldier = allsoldiers[i];
                    if (soldier != null)
                    {
                        cb(soldier);
                    }
                }
            }
        }
        /// <summary>
        /// Stops at the first soldier for which the function returns true; it also walks a
        /// snapshot.
        /// </summary>
        public void ForEachSoldier(Func<PlanetSoldier, bool> fc)
        {
            int allcount = _allSoldiers.Count;
            if (allcount > 0)
            {
                PlanetSoldier[] allsoldiers = new PlanetSoldier[allcount];
                _allSoldiers.CopyTo(allsoldiers, 0);

                for (int i = 0; i < allcount; i++)
                {
                    PlanetSoldier soldier = allsoldiers[i];
                    if (soldier != null && fc(soldier))
                    { break; }
                }
            }
        }
        /// <summary>
        /// Offline, every soldier with a prototype writes its current position back into it and the
        /// callback gets true at once. Online, a move request still awaiting its notification makes
        /// the call give up with false. Otherwise one edit request is built for the building
        /// soldiers, and the callback gets true when the response for that request arrives.
        /// </summary>
        public void BatchedMove(int sceneId, Action<bool> callback)
        {
            int allcount = _allSoldiers.Count;
            if (GameConnection.IsOffline())
            {
                if (allcount > 0)
                {
                    PlanetSoldier[] allsoldiers = new PlanetSoldier[allcount];
                    _allSoldiers.CopyTo(allsoldiers, 0);

                    for (int i = 0; i < allcount; i++)
                    {
                        PlanetSoldier soldier = allsoldiers[i];
                        if (soldier != null)
                        {
                            PlayerSoldier proto = soldier.prototype;
                            if (proto != null)
                            {
                                proto.TrySyncPosition(soldier.position2d);
                            }
                        }
                    }
                }

                if (callback != null)
                { callback(true); }
                return;
            }

            if (GameConnection.IsPending<MessageBuildBaseInfoNoti>())
            {
                GameLog.Warning(ELogCat.Scene, "上一次布局编辑尚未回复");
                if (callback != null)
                { callback(false); }
                return;
            }

            // The snapshot array is sized before the copy, and the online loop below sends only
            // buildings that have a prototype.
            PlanetSoldier[] allsoldiers_1 = new PlanetSoldier[allcount];
            var request = new MessageEditorMoveBuildReq()
            {
                build = new List<ClientEditorBuildInfo>()
            };
            var movelist = request.build;
            _allSoldiers.CopyTo(allsoldiers_1, 0);

            request.sceneid = sceneId;
            for (int ii = 0; ii < allcount; ii++)
            {
                PlanetSoldier soldier = allsoldiers_1[ii];
                if (soldier != null && soldier.type == ESoldierType.Building)
                {
                    PlayerSoldier proto = soldier.prototype;
                    if (proto != null)
                    {
                        // A recycled building is sent with both coordinates set to -1; any other
                        // building is sent with its current position.
                        movelist.Add(new ClientEditorBuildInfo()
                        {
                            guid = (uint)proto.guid,
                            xpos = (soldier.tags & ESoldierTags.Recycled) == 0 ? soldier.position2d.x : -1,
                            zpos = (soldier.tags & ESoldierTags.Recycled) == 0 ? soldier.position2d.z : -1,
                        });
                        // The prototypes are updated locally before the request is sent, so their
                        // positions change before the server has answered.
                        if ((soldier.tags & ESoldierTags.Recycled) == 0)
                        { proto.SC_SetPosition(sceneId, soldier.position2d); }
                        else
                        { proto.SC_DeletePosition(sceneId); }
                    }
                }
            }

            int sessionId = GameConnection.Send(request);
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, delegate(object msg)
            {
                if (callback != null)
                { callback(true); }
            }, true);
        }
        /// <summary>
        /// Only adds the soldier to the list; the counters, mask and hit points change in
        /// OnSoldierBorned.
        /// </summary>
        public void AddSoldier(PlanetSoldier who)
        {
            _allSoldiers.AddLast(who);
        }

        /// <summary>
        /// Adds the soldier's kind to the mask and counts it as a troop. Buildings also add their
        /// level hit points to both the current and maximum totals, then refresh progress.
        /// </summary>
        public void OnSoldierBorned(PlanetSoldier who)
        {
            this._kindMask |= who.kind;
            if (!who.HasMode(ESoldierMode.IgnoreTroopCount))
            { ++_allCounter; }

            if (who.type == ESoldierType.Building)
            {
                this._hitPointRef.value += who.levelData.hitPoint;
                this._hitPointMaxRef.value += who.levelData.hitPoint;
                // Only resource-holding buildings add their gold and elixir holdings to the player
                // totals and update the lootable amounts.
                if ((who.kind & ESoldierKind.ExResource) != 0)
                {
                    float gold = who.GetFloat("战斗.金币拥有");
                    float elixir = who.GetFloat("战斗.原质拥有");

                    this._properties.AddFloat("战斗.金币拥有", gold);
                    this._properties.AddFloat("战斗.原质拥有", elixir);
                    // Drop rules depend on the home building's level, which is 0 while no home is
                    // registered.
                    PVPDropData data = GameData.LoadPVPDropData(GetBaseLevel());
                    if (data != null)
                    { 
                        // The switch compares the whole kind value, so only a soldier whose kind
                        // equals one of these four exactly adds a lootable share; any other kind
                        // still adds its holdings above.
                        switch (who.kind)
                        {
                            case ESoldierKind.GoldCollector:
                                // The cap applies to the running total over all collectors of that
                                // resource. For example, with collectorPercent 0.5 a collector
                                // holding 1000 gold adds 500, and a collectorMax of 400 clips the
                                // total to 400.
                                this._properties.AddFloat("战斗.金币矿可夺取", gold * data.collectorPercent);
                                if (this._properties.GetFloat("战斗.金币矿可夺取") > data.collectorMax)
                                    this._properties.SetFloat("战斗.金币矿可夺取", data.collectorMax);
                                break;
                            case ESoldierKind.ElixirCollector:
                                this._properties.AddFloat("战斗.原质矿可夺取", elixir * data.collectorPercent);
                                if (this._properties.GetFloat("战斗.原质矿可夺取") > data.collectorMax)
                                    this._properties.SetFloat("战斗.原质矿可夺取", data.collectorMax);
                                break;
                            case ESoldierKind.GoldStorage:
                                this._properties.AddFloat("战斗.金币库可夺取", gold * data.storagePercent);
                                if (this._properties.GetFloat("战斗.金币库可夺取") > data.storageMax)
                                    this._properties.SetFloat("战斗.金币库可夺取", data.storageMax);
                                break;
                            case ESoldierKind.ElixirStorage:
                                this._properties.AddFloat("战斗.原质库可夺取", elixir * data.storagePercent);
                                if (this._properties.GetFloat("战斗.原质库可夺取") > data.storageMax)
                                    this._properties.SetFloat("战斗.原质库可夺取", data.storageMax);
                                break;
                        }
                    }
                }

                UpdateProgress(who);
            }
        }

        /// <summary>
        /// Mirror of OnSoldierBorned, with one difference: the maximum hit point total is left
        /// unchanged, so progress falls as buildings die.
        /// </summary>
        public void OnSoldierDead(PlanetSoldier who)
        {
            // The kind bits are dropped from the mask only when no registered soldier with that
            // kind is still found.
            if (FindSoldierByKind(who.kind) == null)
            {
                this._kindMask &= ~who.kind;
            }
            if (!who.HasMode(ESoldierMode.IgnoreTroopCount))
            { --_allCounter; }

            if (who.type == ESoldierType.Building)
            {
                this._hitPointRef.value -= who.levelData.hitPoint;
                if ((who.kind & ESoldierKind.ExResource) != 0)
                {
                    float gold = who.GetFloat("战斗.金币拥有");
                    float elixir = who.GetFloat("战斗.原质拥有");

                    // Lowering the held totals and raising the looted totals move the destroyed
                    // building's share from what the player holds to what has been taken.
                    this._properties.AddFloat("战斗.金币拥有", -gold);
                    this._properties.AddFloat("战斗.原质拥有", -elixir);
                    PVPDropData data = GameData.LoadPVPDropData(GetBaseLevel());
                    if (data != null)
                    {
                        switch (who.kind)
                        {
                            case ESoldierKind.GoldCollector:
                                this._properties.AddFloat("战斗.金币夺取", gold * data.collectorPercent);
                                break;
                            case ESoldierKind.ElixirCollector:
                                this._properties.AddFloat("战斗.原质夺取", elixir * data.collectorPercent);
                                break;
                            case ESoldierKind.GoldStorage:
                                this._properties.AddFloat("战斗.金币夺取", gold * data.storagePercent);
                                break;
                            case ESoldierKind.ElixirStorage:
                                this._properties.AddFloat("战斗.原质夺取", elixir * data.storagePercent);
                                break;
                        }
                    }

                    // Looted gold may not exceed the combined lootable gold from collectors and
                    // storages. For example, 200 lootable from mines plus 300 from storages caps
                    // looted gold at 500.
                    float gt = this._properties.GetFloat("战斗.金币矿可夺取") + this._properties.GetFloat("战斗.金币库可夺取");
                    if (this._properties.GetFloat("战斗.金币夺取") > gt)
                    {
                        this._properties.SetFloat("战斗.金币夺取", gt);
                    }

                    float et = this._properties.GetFloat("战斗.原质矿可夺取") + this._properties.GetFloat("战斗.原质库可夺取");
                    if (this._properties.GetFloat("战斗.原质夺取") > et)
                    {
                        this._properties.SetFloat("战斗.原质夺取", et);
                    }
                }

                UpdateProgress(who);
            }
        }

        /// <summary>
        /// Level of the first registered home soldier, or 0 when none is registered.
        /// </summary>
        int GetBaseLevel()
        {
            PlanetSoldier home = FindSoldierByKind(ESoldierKind.Home);
            return home != null ? home.level : 0;
        }

        /// <summary>
        /// The main soldier reference is dropped only when the soldier was actually in the list.
        /// </summary>
        public void RemoveSoldier(PlanetSoldier who)
        {
            if (_allSoldiers.Remove(who) && who == _mainSoldier)
            {
                _mainSoldier = null;
            }
        }

        /// <summary>
        /// Focuses the first registered home soldier; does nothing when there is none.
        /// </summary>
        public void Focus()
        {
            PlanetSoldier home = FindSoldierByKind(ESoldierKind.Home);
            if (home != null)
            {
                home.Focus(true);
            }
        }
#endregion
    }
}
