/*
 * Models one player-owned soldier, whether the main hero or a unit identified by a guid, and keeps
 * its level, stats, equipment, per-scene positions and display actor in step with the game server.
 * Stats are kept in a RefProperties bag keyed by string: base and added values are written from
 * level data or server imports, and change handlers recompute the derived current values.
 * Server-driven changes enter through the SC_ methods. The Try methods change local state only
 * offline, or once a registered response handler sees success, except TrySyncPosition, which
 * updates optimistically and rolls back on failure. Equipment is held in an 11-slot array,
 * mirrored into EquipRuntime and onto a main soldier elsewhere, and drawn on the actor proxy
 * together with panoply outfits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using ME.Utils;
using ME.Assets.Proxy;

using ME.Media;
using ME.Media.Actor;
using ME.Media.Fx;
using ME.Media.Helper;


using LuaInterface;
using NetMsg = pelvavio.game;

namespace ME.Entity
{
    /// <summary>
    /// Lua-bound soldier entity. It also acts as an IRuleActor whose shape, actor-stack and state
    /// hooks are empty stubs, and as a network-serializable object.
    /// </summary>
    [LuaBind]
    public class PlayerSoldier : IRuleActor, ME.Net.Serialization.ISerializable
    {
        /// <summary>
        /// Current level. It is the key into _data.GetLevelData, so every change of it is followed
        /// by a refresh of _levelData.
        /// </summary>
        private int _level;
        private long _guid;
        /// <summary>
        /// Static soldier config for the current class. ChangeProfession swaps it, and Serialize
        /// writes only its id.
        /// </summary>
        private SoldierData _data;
        /// <summary>
        /// Level row derived from _data and _level. When null, TrySyncProperties returns false and
        /// base stats are not written.
        /// </summary>
        private SoldierLevelData _levelData;
        /// <summary>
        /// Sex of the main hero. Only CreateMainSoldier sets it; it picks actor data, portraits and
        /// the mage effect branch.
        /// </summary>
        private pelvavio.Sex _sock;

        /// <summary>
        /// Display actor. Only CreateMainSoldier builds it, so for other soldiers every animation
        /// and combine call returns early.
        /// </summary>
        private ActorProxy _actorProxy;
        // 属性
        private RefProperties _properties;

        private Player _player;
        /// <summary>
        /// Rotation and forward are set only by Deserialize and are exposed read-only.
        /// </summary>
        private Vector3 _rotation;
        private Vector3 _forward;
        private PropertyRuleRuntime _propRuleRuntime;
        private EquipRuntime _equipRuntime;
        /// <summary>
        /// Equipment by EEquipPart index. It is created lazily with 11 slots on the first equip and
        /// set back to null by Clear.
        /// </summary>
        private PlayerEquip[] _parts;
        /// <summary>
        /// Per-soldier event hub used by the Dispatch and Register methods. Event names used here
        /// include "Levelup", "ChangeProfession", "TakeoffEquipment" and "PutonEquipemnt".
        /// </summary>
        protected Dispatcher _dispatcher = new Dispatcher();

        /// <summary>
        /// Root object for the mage idle effect. It is created on demand in RefreshAnimation and
        /// destroyed and nulled in StopAnim.
        /// </summary>
        private GameObject _fuckingFx;

        public PlayerSoldier()
        {

        }

        /// <summary>
        /// 0 表示没驻扎
        /// </summary>
        /// <returns></returns>
        public int GetGuardId()
        {
            // Reads the "驻扎守卫" integer property. A missing or unset value reads as whatever
            // RefProperties returns by default.
            return GetInteger("驻扎守卫");
        }

        /// <summary>
        /// 当前驻扎的伙伴的等级，如果没有驻扎，返回0级
        /// </summary>
        /// <returns></returns>
        public int GetGuardLevel()
        {
            // Resolves the guarding monster through the owning player's roster, so _player must
            // already be bound.
            int id = this.GetGuardId();
            if(id != 0)
            {
                PlayerMonster monster = _player.roster.GetMonster(id);
                // A guard id that no longer matches a roster monster yields level 0, the same
                // result as having no guard.
                return (monster == null ? 0 : monster.level);
            }
            else
            {
                return 0;
            }
        }

        public void SC_SetGuardId(int id)
        {
            // Server-confirmed path: the property is set first, so the player callback already
            // sees the new id.
            SC_SetInteger("驻扎守卫", id);
            _player.OnGuardIdChanged(this);
        }

        /// <summary>
        /// Changes the guard monster. Equal ids are a no-op. Offline, the property is set directly
        /// and the callback runs, but the player's OnGuardIdChanged is not called. Online, the
        /// request is dropped silently, with no callback, while another MessageResponse is pending.
        /// </summary>
        public void ReplaceGuardId(int id, System.Action<int> callback)
        {
            int cur = GetGuardId();
            if(cur == id)
            {
                return;
            }
            if (GameConnection.IsOffline())
            {
                SC_SetInteger("驻扎守卫", id);
                if (callback != null)
                {
                    callback(id);
                }
                return;
            }
            if (GameConnection.IsPending<pelvavio.MessageResponse>())
            {
                return;
            }

			// buildindex carries this soldier's guid, and takeoff false asks the server to place
			// the monster rather than remove it.
			GameConnection.Send(new pelvavio.game.MessageDefendMonsterReq()
            {
                buildindex = guid,
				monsterid = id,
                takeoff = false
            });
            // One-shot handler (last argument true) registered by message type rather than by
            // session id. Only error_code 0 applies the change and invokes the callback; failures
            // leave state untouched.
            GameConnection.Register<pelvavio.MessageResponse>(delegate(object msg)
            {
                pelvavio.MessageResponse rsp = msg as pelvavio.MessageResponse;
                if (rsp.error_code == 0)
                {
                    SC_SetGuardId(id);
                    if (callback != null)
                    {
                        callback(id);
                    }
                }
            }, true);
        }

        #region 事件
        public bool Dispatch(string eventName)
        {
            return _dispatcher.Dispatch(eventName);
        }

        public bool Dispatch(string eventName, object arg0)
        {
            return _dispatcher.Dispatch(eventName, arg0);
        }

        public bool Dispatch(string eventName, object arg0, object arg1)
        {
            return _dispatcher.Dispatch(eventName, arg0, arg1);
        }

        /// <summary>
        /// The Register and Unregister variants differ only in delegate shape. They forward to the
        /// dispatcher and do nothing if _dispatcher is null. isOneShot is passed through to
        /// Dispatcher.Add.
        /// </summary>
        public void Register0(string eventName, System.Action func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public void Register1(string eventName, System.Action<object> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public void Register2(string eventName, System.Action<object, object> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public void RegisterFunc0(string eventName, System.Func<bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public void RegisterFunc1(string eventName, System.Func<object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public void RegisterFunc2(string eventName, System.Func<object, object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public void Unregister0(string eventName, System.Action func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        public void Unregister1(string eventName, System.Action<object> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        public void Unregister2(string eventName, System.Action<object, object> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        public void UnregisterFunc0(string eventName, System.Func<bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        public void UnregisterFunc1(string eventName, System.Func<object, bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        public void UnregisterFunc2(string eventName, System.Func<object, object, bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }
        #endregion

        /// <summary>
        /// Total strength is the base plus added integer properties, without the percentage bonus.
        /// The bonus is applied only in the derived value computed by Strength_ValueChanged.
        /// </summary>
        public int GetStrength()
        {
            return GetInteger("基础力量") + GetInteger("增加力量");
        }

        public int GetAgility()
        {
            return GetInteger("基础敏捷") + GetInteger("增加敏捷");
        }

        public int GetIntelligence()
        {
            return GetInteger("基础智力") + GetInteger("增加智力");
        }

        public int GetStamina()
        {
            return GetInteger("基础体质") + GetInteger("增加体质");
        }

        #region 序列化
        /// <summary>
        /// The field order here must match Deserialize exactly: level, guid, data id, properties
        /// with a presence head, rotation, then forward.
        /// </summary>
        public void Serialize(ME.Net.StreamWriter w)
        {
            w.WriteInt32(_level);
            w.WriteInt64(_guid);
            w.WriteInt32(_data.id);
            // WriteObjectWithHead writes a marker before the object; Deserialize reads it as a
            // byte and parses properties only when it is nonzero.
            w.WriteObjectWithHead(_properties);
            w.WriteVector3(_rotation);
            w.WriteVector3(_forward);
        }

        public void Deserialize(ME.Net.IReader r)
        {
            _level = r.ReadInt32();
            _guid = r.ReadInt64();
            // The soldier data is reloaded from config by id; a missing id leaves _data null and
            // _AfterDeserialize will then throw.
            _data = GameData.LoadSoldierData(r.ReadInt32());
            // When the presence byte is zero, _properties keeps its previous value, which is null
            // on a freshly constructed soldier.
            if (r.ReadByte() != 0)
            {
                _properties = new RefProperties();
                _properties.Deserialize(r);
            }
            _rotation = r.ReadVector3();
            _forward = r.ReadVector3();

            // Only the level row is rebuilt here. The player binding, runtimes and property
            // handlers come from SetInternalBindings, which this path does not call.
            _AfterDeserialize();
        }

        private void _AfterDeserialize()
        {
            _levelData = _data.GetLevelData(_level);
        }
        #endregion

        #region 升级有关
        /// <summary>
        /// True only when the player's cooling-upgrade lookup returns an entry whose who is this
        /// exact instance.
        /// </summary>
        public bool isUpgrading
        {
            get
            {
                PlayerSoldierCoolingUpgrade upg = _player.FindCoolingUpgrade(this);
                return (upg != null && upg.who == this);
            }
        }

        /// <summary>
        /// 开始升级
        /// </summary>
        /// <remarks>
        /// 如果请求失败，则出错吗
        /// </remarks>
        /// <returns>是否成功发出请求</returns>
        public bool TryBeginUpgrade()
        {
            // Offline, the cooldown starts at once with the full upTime from the current level
            // row.
            if (GameConnection.IsOffline())
            {
                new PlayerSoldierCoolingUpgrade(this).Begin(_levelData.upTime);
                return true;
            }

            // The session id returned by Send lets the handler below match only the reply to this
            // request.
            int sessionId = GameConnection.Send(new NetMsg.MessageLevelUpBuildReq()
            {
				guid = this._guid
            });

            // The reply is a cooldown-queue notification rather than a generic response. The
            // upgrade starts only if an entry's key equals this soldier's guid.
            GameConnection.RegisterWithSessionID<NetMsg.MessageBuildCDQueueNoti>(sessionId, delegate(object msg)
            {
                NetMsg.MessageBuildCDQueueNoti rsp = msg as NetMsg.MessageBuildCDQueueNoti;
                if (rsp != null)
                {
                    for (int i = 0, icount = rsp.buildcd.Count; i < icount; ++i)
                    {
                        pelvavio.ClientKeyValue kv = rsp.buildcd[i];
                        if (kv.key == guid)
                        {
                            // Each value is an absolute end time in seconds. For example, a value
                            // of 1000 with GameTime.seconds at 940 starts a 60-second cooldown.
                            int remainTime = (int)rsp.buildcd[i].value - GameTime.seconds;
                            new PlayerSoldierCoolingUpgrade(this).Begin(remainTime);
                        }
                    }
                }

            }, true);

            // Returns true as soon as the request is sent; whether the upgrade actually starts is
            // decided later by the handler.
            return true;
        }

        /// <summary>
        /// 取消升级
        /// </summary>
        /// <returns>是否成功发出请求</returns>
        /// <remarks>
        /// 如果请求失败，则出错吗
        /// </remarks>
        public bool TryStopUpgrade()
        {
            PlayerSoldierCoolingUpgrade upg = _player.FindCoolingUpgrade(this);
            // Fails early with false when no cooldown belongs to this soldier or when offline;
            // cancelling has no offline path.
            if (upg == null || upg.who != this || GameConnection.IsOffline())
            {
                return false;
            }

            if (GameConnection.IsPending<pelvavio.MessageResponse>())
            {
                return false;
            }

            int sessionId = GameConnection.Send(new NetMsg.MessageCancelBuildCDReq()
            {
                buildindex = this._guid
            });

            // The captured upgrade is stopped only on error_code 0; a failed cancel leaves it
            // running.
            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(sessionId, delegate(object msg)
            {
                pelvavio.MessageResponse rsp = msg as pelvavio.MessageResponse;
                if (rsp.error_code == 0)
                {
                    upg.Stop();
                }
            }, true);

            return true;
        }

        /// <summary>
        /// 立即完成
        /// </summary>
        /// <remarks>
        /// 如果请求失败，则出错吗
        /// </remarks>
        public bool TryEndUpgrade()
        {
            // Same ownership and offline checks as TryStopUpgrade. Unlike that method, it does not
            // check for a pending MessageResponse before sending.
            PlayerSoldierCoolingUpgrade upg = _player.FindCoolingUpgrade(this);
            if (upg == null || upg.who != this || GameConnection.IsOffline())
            {
                return false;
            }

            int sessionId = GameConnection.Send(new NetMsg.MessageSpeedUpBuildReq()
            {
                guid = this._guid
            });

            // On success the captured cooldown object is finished through End(), not Stop().
            GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(sessionId, delegate(object msg)
            {
                pelvavio.MessageResponse rsp = msg as pelvavio.MessageResponse;
                if (rsp.error_code == 0)
                {
                    upg.End();
                }
            }, true);

            return true;
        }
        #endregion

        #region 属性
        public int id { get { return _data.id; } }
        /// <summary>
        /// Always 0 for this type.
        /// </summary>
        public int localId { get { return 0; } }

        public int level { get { return _level; } }
        public pelvavio.Profession clazz { get { return _data.clazz; } }
        public EWeaponType weaponType { get { return this._GetWeaponType(); } }
        /// <summary>
        /// Converts the profession bit flag to an index through MathUtils.Bit2Idx.
        /// </summary>
        public int clazzIndex { get { return MathUtils.Bit2Idx((int)_data.clazz); } }
        #endregion
        /// <summary>
        /// Server identity of this soldier. It is used as guid or buildindex in requests and as the
        /// key matched in cooldown notifications.
        /// </summary>
        public long guid { get { return _guid; } }
        public pelvavio.Sex socket { get { return _sock; } }
        public ActorProxy actorProxy { get { return _actorProxy; } }
        public PropertyRuleRuntime rules { get { return _propRuleRuntime; } }
        public EquipRuntime equips { get { return _equipRuntime; } }

        /// <summary>
        /// 是否为主角
        /// </summary>
        public bool isMainSoldier { get { return _player == null ? false : _player.GetMainSoldier() == this; } }
        /// <summary>
        /// 所属玩家
        /// </summary>
        public Player player { get { return _player; } }
        /// <summary>
        /// 当前IRuleActor的2d坐标
        /// </summary>
        public Vector3 position2d { get { return positionList.ContainsKey(player.scene) ? positionList[player.scene] : Vector3.zero; } }
        /// <summary>
        /// 当前IRuleActor的朝向
        /// </summary>
        public Vector3 rotation { get { return _rotation; } }
        /// <summary>
        /// 当前IRuleActor的朝向
        /// </summary>
        public Vector3 forward { get { return _forward; } }
        /// <summary>
        /// 兵种数据引用
        /// </summary>
        public SoldierData data { get { return _data; } }
        public SoldierLevelData levelData { get { return _levelData; } }
        public ESoldierKind kind { get { return _data.kind; } }
        /// <summary>
        /// The shape and actor-stack features are reported as unsupported: shapes is always null
        /// and both support flags are false.
        /// </summary>
        public ShapeStack shapes { get { return null; } }
        public bool supportShape { get { return false; } }
        public bool supportActor { get { return false; } }
        public RefProperties properties { get { return _properties; } }

        /// <summary>
        /// 各个场景位置的列表
        /// </summary>
        private Dictionary<int, Vector3> _positionList = new Dictionary<int, Vector3>();
        /// <summary>
        /// 各个场景位置的列表
        /// </summary>
        public Dictionary<int, Vector3> positionList { get { return _positionList; } }

        /// <summary>
        /// Panoply state is set only through SC_SetPanoply. equipedPanoplys stays null until then,
        /// and _CombinePanoplys skips work while it is null.
        /// </summary>
        public bool usePanoply { get; private set; }
        public List<int> equipedPanoplys { get; private set; } 

        /// <summary>
        /// Factory for an ordinary soldier at a given level. An id of 0 or an id with no config
        /// logs a warning and returns null. No actor proxy is created on this path.
        /// </summary>
        public static PlayerSoldier Create(Player player,int id, int level, long guid)
        {
            if (id != 0)
            {
                SoldierData data = GameData.LoadSoldierData(id);
                if (data != null)
                {
                    return new PlayerSoldier()._Create(player, data, level, guid);
                }
            }
            Debug.LogWarning("[PlayerSoldier.Create] 找不到兵种配置: " + id);
            return null;
        }

        /// <summary>
        /// Factory for the main hero. Sex is set before _CreateMainSoldier and CreateActorProxy
        /// because both actor data lookups depend on it.
        /// </summary>
        public static PlayerSoldier CreateMainSoldier(Player player, int heroID, pelvavio.Sex socket, long guid)
        {
            if (heroID != 0)
            {
                SoldierData data = GameData.LoadSoldierData(heroID);
                if (data != null)
                {
                    PlayerSoldier instance = new PlayerSoldier();
                    instance._sock = socket;
                    instance._CreateMainSoldier(player, data, guid);
                    instance.CreateActorProxy();

                    return instance;
                }
            }
            Debug.LogWarning("[PlayerSoldier.Create] 找不到兵种配置: " + heroID);
            return null;
        }

        private PlayerSoldier _CreateMainSoldier(Player player, SoldierData data, long guid)
        {
            _guid = guid;
            _data = data;
            // The main hero always starts at level 0; the real level arrives later through
            // SC_Import or SC_SetLevel.
            _level = 0;
            _levelData = _data.GetLevelData(_level);
            _properties = new RefProperties();
            SetInternalBindings(player);
            return this;
        }

        /// <summary>
        /// Fills identity and level, creates an empty property bag, then binds, which seeds the
        /// base stats from the level row.
        /// </summary>
        private PlayerSoldier _Create(Player player, SoldierData data, int level, long guid)
        {
            _guid = guid;
            _data = data;
            _level = level;
            _levelData = _data.GetLevelData(_level);
            _properties = new RefProperties();
            SetInternalBindings(player);

            return this;
        }

        public bool isInScene(int sceneId)
        {
            return _positionList.ContainsKey(sceneId);
        }

        /// <summary>
        /// Binds the owner and creates the rule and equip runtimes. It then subscribes the
        /// derived-stat handlers before SetBaseProperty writes base values, so those writes already
        /// trigger the recomputation. If _properties is null, the runtimes are still created but no
        /// stats are wired.
        /// </summary>
        internal void SetInternalBindings(Player player)
        {
            _player = player;
            _propRuleRuntime = new PropertyRuleRuntime(this);
            _equipRuntime = new EquipRuntime(this);

            if (_properties == null)
            {
                GameLog.Error(ELogCat.Player, "_properties is null");
                return;
            }

            // Each stat has three sources, base integer, added integer and bonus percent float,
            // and all three feed the same handler.
            _properties.GetIntegerRef("基础力量").ValueChanged += Strength_ValueChanged;
            _properties.GetIntegerRef("基础敏捷").ValueChanged += Agility_ValueChanged;
            _properties.GetIntegerRef("基础智力").ValueChanged += Intelligence_ValueChanged;
            _properties.GetIntegerRef("基础体质").ValueChanged += Stamina_ValueChanged;

            _properties.GetIntegerRef("增加力量").ValueChanged += Strength_ValueChanged;
            _properties.GetIntegerRef("增加敏捷").ValueChanged += Agility_ValueChanged;
            _properties.GetIntegerRef("增加智力").ValueChanged += Intelligence_ValueChanged;
            _properties.GetIntegerRef("增加体质").ValueChanged += Stamina_ValueChanged;

            _properties.GetFloatRef("力量加成%").ValueChanged += Strength_ValueChanged;
            _properties.GetFloatRef("敏捷加成%").ValueChanged += Agility_ValueChanged;
            _properties.GetFloatRef("智力加成%").ValueChanged += Intelligence_ValueChanged;
            _properties.GetFloatRef("体质加成%").ValueChanged += Stamina_ValueChanged;

            SetBaseProperty();
        }
        /// <summary>
        /// Re-seeds the base stats from the level row, then stores this class's scaling factors. It
        /// runs on binding and again after a profession change.
        /// </summary>
        private void SetBaseProperty()
        {
            if (_properties == null)
                return;

            TrySyncProperties();

            _properties.SetFloat("力量对伤害的加成", _data.strengthScale);
            _properties.SetFloat("敏捷对伤害的加成", _data.agilityScale);
            _properties.SetFloat("智力对伤害的加成", _data.intelligenceScale);
            _properties.SetFloat("体质对血量的加成", _data.staminaScale);
        }

        /// <summary>
        /// Resets stats, rules and runtime equipment, and drops the slot array without detaching
        /// owners. Later equipping allocates a fresh 11-slot array.
        /// </summary>
        public void Clear()
        {
            _properties.Clear();
            _propRuleRuntime.Clear();
            _equipRuntime.Clear();
            _parts = null;
        }

        /// <summary>
        /// Resolves the model through actor data for the current level and sex. It returns an empty
        /// string when data or actor data is missing.
        /// </summary>
        public string GetModelPath(int variant = 0)
        {
            if (_data != null)
            {
                ActorData actorData = _data.GetActorData(_level, _sock);
                if(actorData != null)
                {
                    return actorData.GetModelPath(variant);
                }
            }
            return string.Empty;
        }

        public Vector3 GetPosition(int sceneid)
        {
            if(positionList.ContainsKey(sceneid))
            {
                return positionList[sceneid];
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Female selects the female key; male and any other value fall through to the male key.
        /// </summary>
        public string GetPortraitIcon()
        {
            switch(socket)
            {
                case pelvavio.Sex.enmSex_Female:
                    return "女主角";
                case pelvavio.Sex.enmSex_Male:
                default:
                    return "男主角";
            }
        }

        /// <summary>
        /// Starts from the male name so that any sex other than the two listed keeps it.
        /// </summary>
        public string GetPlayerPortrait()
        {
            string player = "nanzhujue";
            switch (socket)
            {
                case pelvavio.Sex.enmSex_Male:
                    player = "nanzhujue"; 
                    break;
                case pelvavio.Sex.enmSex_Female:
                    player = "nvzhujue";
                    break;
                default:
                    break;
            }
            return player;
        }

        public string GetClazzIcon()
        {
            // The config key is "职业" followed by the numeric profession value; for example, a
            // value of 2 looks up "职业2".
            return GameData.GetStrPref("职业" + (int)clazz);
        }

        #region 属性改变事件
        /// <summary>
        /// Derived stat = (base + added) * (1 + bonus). For example, base 10, added 5 and bonus 0.2
        /// give 15 * 1.2 = 18.
        /// </summary>
        void Strength_ValueChanged(object sender, EventArgs e)
        {   
            _properties.SetFloat("当前力量", (_properties.GetInteger("基础力量") + _properties.GetInteger("增加力量")) * (1 + _properties.GetFloat("力量加成%")));
        }

        void Agility_ValueChanged(object sender, EventArgs e)
        {   
            _properties.SetFloat("当前敏捷", ((_properties.GetInteger("基础敏捷") + _properties.GetInteger("增加敏捷")) * (1 + _properties.GetFloat("敏捷加成%"))));
        }

        void Intelligence_ValueChanged(object sender, EventArgs e)
        {   
            _properties.SetFloat("当前智力", (_properties.GetInteger("基础智力") + _properties.GetInteger("增加智力")) * (1 + _properties.GetFloat("智力加成%")));
        }

        void Stamina_ValueChanged(object sender, EventArgs e)
        {   
            _properties.SetFloat("当前体质", (_properties.GetInteger("基础体质") + _properties.GetInteger("增加体质")) * (1 + _properties.GetFloat("体质加成%")));
        }
        #endregion

        #region 从网络同步数据
        /// <summary>
        /// Builds the UI display actor once; later calls return immediately. Of the code shown,
        /// only CreateMainSoldier calls it.
        /// </summary>
        private void CreateActorProxy()
        {
            // 主角创建这些角色的代理
            if (_actorProxy != null)
            {
                return;
            }

            _actorProxy = ActorProxyUtils.Create(_data.GetActorData(_level, _sock));
            _actorProxy.layerName = "UI";
            var tm = _actorProxy.transform;
            // The actor is scaled to 0.6 and flattened to almost no depth on z, then turned 180
            // degrees about Y and placed at the parent origin.
            tm.localScale = new Vector3(0.6f, 0.6f, 0.001f);
            tm.localRotation = Quaternion.Euler(0, 180, 0);
            tm.localPosition = Vector3.zero;

            // Shaders are replaced and a white _Color tint filter is added before the default
            // parts are combined.
            ActorHelper.ReplaceShaders(_actorProxy);
            _actorProxy.AddFilter(new ShaderTint("_Color", UnityEngine.Color.white));
            ActorHelper.CombineDefault(_actorProxy);
            // A null equipment argument selects the plain standing animation with no weapon type.
            RefreshAnimation(null, false);
        }
        #endregion

        #region 网络相关
        /// <summary>
        /// Writes the four base stats from the level row. Each write raises the matching
        /// ValueChanged handler, so the derived stats follow. It returns false and writes nothing
        /// when _levelData is null.
        /// </summary>
        public bool TrySyncProperties()
        {
            if(_levelData == null)
                return false;
            _properties.SetInteger("基础力量", _levelData.strength);
            _properties.SetInteger("基础敏捷", _levelData.agility);
            _properties.SetInteger("基础智力", _levelData.intelligence);
            _properties.SetInteger("基础体质", _levelData.stamina);
            return true;
        }

        /// <summary>
        /// Updates the current scene only if it already has an entry; this overload never adds a
        /// scene.
        /// </summary>
        public void SC_SetPosition(Vector3 pos2d)
        {
            if (positionList.ContainsKey(player.scene))
            {
                positionList[player.scene] = pos2d;
                _player.OnPositionChanged(this);
            }
        }

        /// <summary>
        /// Updating an existing scene notifies the player. Adding a new scene entry does not notify
        /// the player.
        /// </summary>
        public void SC_SetPosition(int sceneId, Vector3 pos2d)
        {
            if (positionList.ContainsKey(sceneId))
            {
                positionList[sceneId] = pos2d;
                _player.OnPositionChanged(this);
            }
            else
            {
                positionList.Add(sceneId, pos2d);
            }
        }

        /// <summary>
        /// The player is notified only when an entry was actually removed.
        /// </summary>
        public void SC_DeletePosition(int sceneId)
        {
            if (positionList.ContainsKey(sceneId))
            {
                positionList.Remove(sceneId);
                _player.OnPositionChanged(this);
            }
        }

        /// <summary>
        /// Moves the soldier in the current scene. A missing scene entry logs an error and returns
        /// false. Offline, the move applies directly. An unchanged position returns true without a
        /// request. Online, it returns false and changes nothing while a MessageResponse is
        /// pending.
        /// </summary>
        public bool TrySyncPosition(Vector3 pos2d)
        {
            // The scene id is captured here so that a later rollback restores the scene the move
            // was made in, even if the player's scene changes meanwhile.
            int currentScene = player.scene;
            if (positionList.ContainsKey(currentScene))
            {
                if (GameConnection.IsOffline())
                {
                    _positionList[currentScene] = pos2d;
                    _player.OnPositionChanged(this);
                    return true;
                }

                if (pos2d != _positionList[currentScene])
				{
                    if (!GameConnection.IsPending<pelvavio.MessageResponse>())
                    {
                        // Optimistic update: the new position is applied and announced before the
                        // server replies, and the old one is kept for rollback.
                        Vector3 oldPos = _positionList[currentScene];
                        _positionList[currentScene] = pos2d;
                        _player.OnPositionChanged(this);
                        int sessionId = GameConnection.Send(new pelvavio.game.MessageMoveBuildToNewPosReq()
                        {
                            guid = _guid,
                            newx = pos2d.x,
                            newz = pos2d.z,
                        });
                        GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(sessionId, delegate(object msg)
                        {
                            pelvavio.MessageResponse rsp = msg as pelvavio.MessageResponse;
                            // On a nonzero error_code, the old position is restored and announced
                            // again, and a warning is logged with the code, description and guid.
                            if (rsp.error_code != 0)
                            {
                                _positionList[currentScene] = oldPos;
                                _player.OnPositionChanged(this);
                                GameLog.Warning(ELogCat.Player, "MoveBuildingRsp: code {0} desc {1} guid {2}", rsp.error_code, rsp.error_desc, _guid);
                            }
                        }, true);
                        return true;
                    }
				}
                else
                {
                    return true;
                }
            }
            else
            {
                GameLog.Error("不存在当前场景Id");
            }
            return false;
        }

        /// <summary>
        /// Applies server key/value attributes. Keys are cast to AttrType, only level and
        /// experience are handled, and other keys are ignored. A null list does nothing.
        /// </summary>
        public void SC_Import(List<pelvavio.ClientKeyValue> rsp)
        {
            if (rsp != null)
            {
                for (int i = 0, icount = rsp.Count; i < icount; ++i)
                {
                    pelvavio.ClientKeyValue kv = rsp[i];
                    switch ((pelvavio.AttrType)kv.key)
                    {
                        case pelvavio.AttrType.enmAttrType_Level:
                            {
                                // SC_SetLevel returns the previous level on a change and the
                                // unchanged level otherwise. For example, 3 to 4 returns 3, which
                                // differs from 4, so a LevelUp message from 3 to 4 is sent.
                                int oldlvl = SC_SetLevel((int)kv.value);
                                int newlvl = _level;
                                if(oldlvl != (int)kv.value)
                                {
                                    // Level.. ups.
                                    if(oldlvl != 0)
                                    {
                                        ME.Messages.LevelUp msg = GameMessages.Send<ME.Messages.LevelUp>();
                                        msg.from = oldlvl;
                                        msg.to = newlvl;
                                        Dispatch("Levelup");
                                    }
                                }
                                // Base stats are re-seeded for every level entry, even when the
                                // level did not change.
                                TrySyncProperties();
                            }
                            break;
                        case pelvavio.AttrType.enmAttrType_Exp:
                            {
                                // The experience value is narrowed to a 32-bit integer before
                                // storing.
                                SC_SetInteger("经验", (Int32)kv.value);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public void SC_SetInteger(string prop,int value)
        {
            _properties.SetInteger(prop, value);
        }

        public void SC_SetFloat(string prop,float value)
        {
            _properties.SetFloat(prop, value);
        }

        /// <summary>
        /// Stores the panoply flag and the given list reference, then raises "ChangeProfession".
        /// The actor is not recombined until CombineActorProxy or RefreshPanoply runs.
        /// </summary>
        public void SC_SetPanoply(bool usePanoply, List<int> equiped)
        {
            this.usePanoply = usePanoply;
            this.equipedPanoplys = equiped;
            Dispatch("ChangeProfession");
        }

        /// <summary>
        /// Returns the old level on a change, or the current level when it is unchanged. SC_Import
        /// relies on this to detect real changes.
        /// </summary>
        public int SC_SetLevel(int level)
        {
            if (this._level != level)
            {
                int oldLevel = this._level;

                this._level = level;
                this._levelData = this._data.GetLevelData(_level);
                pelvavio.Profession attrType = pelvavio.Profession.enmProfession_Warrior;
                // Walks profession values from Warrior up to 32 one step at a time. Values with no
                // profession on the main player, or whose special slot is already set (id not -1),
                // are skipped.
                for (; (int)attrType <= 32; attrType = attrType + 1)
                {
                    PlayerProfession profession = PlayerManager.mainPlayer.GetProfession(attrType);
                    if (profession == null)
                    {
                        continue;
                    }
                    if (profession.specialSlot.id != -1)
                        continue;
                    // The callback fills the slot with the first special spell whose reqLevel
                    // equals PlayerManager.mainPlayer.level, not this soldier's _level. It returns
                    // false on that match and true otherwise.
                    GameData.ForEachSpecialSpell(attrType, delegate(SkillData skilldata)
                    {
                        if (skilldata.reqLevel == PlayerManager.mainPlayer.level)
                        {
                            profession.specialSlot.ReplaceEx(skilldata.id, attrType);
                            return false;
                        }
                        return true;
                    });
                }
                return oldLevel;
            }
            return this._level;
        }

        public int GetInteger(string prop)
        {
            return _properties.GetInteger(prop);
        }

        public float GetFloat(string prop)
        {
            return _properties.GetFloat(prop);
        }
        #endregion

        #region 装备渲染相关
        /// <summary>
        /// Returns null before any equipment has been placed. Otherwise it indexes the 11-slot
        /// array by the part's integer value.
        /// </summary>
        public PlayerEquip GetEquip(EEquipPart bodyPart)
        {
            return _parts == null ? null : _parts[(int)bodyPart];
        }
        /// <summary>
        /// Linear scan of all 11 slots that returns the first equipment with the given id, or null.
        /// </summary>
        public PlayerEquip GetEquipById(int id)
        {
            if (this._parts != null)
            {
                for (int i = 0; i < 11; ++i)
                {
                    PlayerEquip equip = this._parts[i];
                    if (equip != null && equip.id == id)
                    {
                        return equip;
                    }
                }
            }
            return null;
        }

        public void RefreshAnimation(bool useRandom)
        {
            RefreshAnimation(GetEquip(EEquipPart.Hand), useRandom);
        }

        public void RefreshAnimation(PlayerEquip equip)
        {
            RefreshAnimation(equip, false);
        }

        /// <summary>
        /// Derives the weapon type from the hand slot; an empty hand gives EWeaponType.None.
        /// </summary>
        public EWeaponType _GetWeaponType()
        {
            PlayerEquip hand = GetEquip(EEquipPart.Hand);
            return hand == null ? EWeaponType.None : hand.weaponType;
        }

        /// <summary>
        /// Plays animations on the display actor. A null proxy does nothing. Null equipment plays
        /// an optional random clip and then unarmed standing. Non-hand equipment plays nothing.
        /// </summary>
        public void RefreshAnimation(PlayerEquip equip, bool useRandom)
        {
            if (_actorProxy == null)
            {
                return;
            }

            if (equip == null)
            {
                if (useRandom)
                {
                    // Both the random and the standing clip are cross-faded in sequence with the
                    // same arguments; the standing call comes last.
                    _actorProxy.CrossFade(AnimationHelper.Anim(GameData.GetStrPref("随机"), EWeaponType.None), null, 1);
                }
                _actorProxy.CrossFade(AnimationHelper.Anim(GameData.GetStrPref("站立"), EWeaponType.None), null, 1);
            }
            else
            {
                if (equip.part == EEquipPart.Hand)
                {
                    if (useRandom)
                    {
                        // The extra effect runs only for a mage whose sex is not female, and only
                        // on the random path.
                        if (_data.clazz == pelvavio.Profession.enmProfession_Mage && _sock != pelvavio.Sex.enmSex_Female)
                        {
                            // The root is created once per lifetime of _fuckingFx, on the UI
                            // layer, and handed to WaitForDestroy.Setup with 6 seconds. Each later
                            // call adds new particle children under the existing root.
                            if (_fuckingFx == null)
                            {
                                _fuckingFx = GameObjectEx.Create("fucking", _actorProxy.transform);
                                GameObjectEx.SetLayer(_fuckingFx, "UI");
                                WaitForDestroy.Setup(6f, _fuckingFx);
                            }

                            GameObjectProxy particle = GameObjectProxy.CreateGameObject(GameObjectEx.Create("fx1", _fuckingFx), "battlefx/fashieffect");
                            GameObjectProxy particle2 = GameObjectProxy.CreateGameObject(GameObjectEx.Create("fx2", _fuckingFx), "battlefx/fashieffect02");
                            // The first particle is synchronized to the actor's "shield" bind
                            // point. The second particle is only rescaled to 500.
                            SynchronizedTransform.Setup(particle.gameObject, _actorProxy.transform, _actorProxy.GetBindPoint("shield"));
                            particle2.transform.localScale = new Vector3(500, 500, 500);

                            // After 3.6 seconds, a third particle is created under the same root
                            // and synchronized to the "shield" bind point.
                            WaitForAction.SetupNew(3.6f, _fuckingFx, delegate(GameObject go)
                            {
                                GameObjectProxy particle3 = GameObjectProxy.CreateGameObject(GameObjectEx.Create("fx3", _fuckingFx), "battlefx/fashieffect03");
                                SynchronizedTransform.Setup(particle3.gameObject, _actorProxy.transform, _actorProxy.GetBindPoint("shield"));
                            });
                        }

                        _actorProxy.CrossFade(AnimationHelper.Anim(GameData.GetStrPref("随机"), equip.weaponType), null, 1);
                        _actorProxy.CrossFade(AnimationHelper.Anim(GameData.GetStrPref("站立"), equip.weaponType), null, 1);
                    }
                    else
                    {
                        // Used hand equipment plays the flourish and then armed standing.
                        // Otherwise the actor returns to unarmed standing.
                        if (equip.used)
                        {
                            _actorProxy.CrossFade(AnimationHelper.Anim(GameData.GetStrPref("耍酷"), equip.weaponType), null, 1);
                            _actorProxy.CrossFade(AnimationHelper.Anim(GameData.GetStrPref("站立"), equip.weaponType), null, 1);
                        }
                        else
                        {
                            _actorProxy.CrossFade(AnimationHelper.Anim(GameData.GetStrPref("站立"), EWeaponType.None), null, 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only while the effect root exists: it stops the actor's animation, destroys the
        /// root at once and clears the field, so the next random refresh builds a new one.
        /// </summary>
        public void StopAnim()
        {
            if (_fuckingFx != null)
            {
                if (_actorProxy != null)
                {
                    _actorProxy.StopAnimation();
                }
                UnityEngine.Object.DestroyImmediate(_fuckingFx);
                _fuckingFx = null;
            }
        }

        /// <summary>
        /// Switches the soldier to another class's config. The same class, or a class with no
        /// soldier config, changes nothing.
        /// </summary>
        public void ChangeProfession(pelvavio.Profession professionType)
        {
            if (professionType == _data.clazz)
            {
                return;
            }
            int soldierId = GameData.Class2Soldier(professionType);
            SoldierData data = GameData.LoadSoldierData(soldierId);
            if (data == null)
            {
                return;
            }

            // Take off
            for (EEquipPart part = EEquipPart.Head; (int)part < 11; ++part)
            {
                SC_RemoveEquip(part);
            }

            _data = data;
            _levelData = _data.GetLevelData(_level);
            // Level row, base stats and scaling factors are recomputed for the new class at the
            // unchanged level.
            SetBaseProperty();
            
            // Put on
            for (EEquipPart part = EEquipPart.Head; (int)part < 11; ++part)
            {
                // Re-equips each part from the owner's profession equipment. A rejected piece
                // (used or incompatible) is skipped silently, because the return value is ignored.
                SC_ReplaceEquip(part, this.player.profession.GetEquipByPart(part));
            }

            Dispatch("ChangeProfession");
        }

        public void RefreshPanoply()
        {
            CombineActorProxy();
        }

        /// <summary>
        /// Detaches the equipment in a slot. It does nothing when there is no slot array or the
        /// slot is empty.
        /// </summary>
        private void SC_RemoveEquip(EEquipPart bodyPart)
        {
            if (_parts == null)
                return;
            PlayerEquip prev = _parts[(int)bodyPart];
            if (prev != null)
            {
                // The owner is cleared and the runtime entry removed before the animation refresh
                // and the "TakeoffEquipment" event.
                prev.ChangeOwner(null);
                _parts[(int)bodyPart] = null;
                _equipRuntime.Remove(bodyPart);
                RefreshAnimation(prev, false);
                Dispatch("TakeoffEquipment");
            }
        }

        /// <summary>
        /// Places equipment for another player's view. It applies the same used and compatibility
        /// checks as SC_ReplaceEquip, then mirrors the change onto the bound player's main soldier.
        /// </summary>
        public bool SC_ImportOtherPlayerEquip(EEquipPart bodyPart, PlayerEquip equip)
        {
            if (equip != null)
            {
                if (equip.used || !equip.IsCompatible(bodyPart))
                {
                    Debug.LogError(bodyPart + ";" + equip.part);
                    GameLog.Verbose(ELogCat.Equip, "装备已经占用, 或者, 装备位置不对");
                    return false;
                }
            }

            PlayerSoldier otherplayer = player.GetMainSoldier();
            if (equip == null)
            {
                // Null equipment only removes the part from that main soldier's runtime; this
                // soldier's own slot is left as it is.
                otherplayer.equips.Remove(bodyPart);
            }
            else
            {
                otherplayer.equips.CreateByPrototype(equip);
            }

            if (equip != null)
            {
                if (this._parts == null)
                {
                    this._parts = new PlayerEquip[11];
                }
                // The previous occupant is overwritten without SC_RemoveEquip, and no event is
                // dispatched on this path.
                this._parts[(int)bodyPart] = equip;
                equip.ChangeOwner(this);
                _equipRuntime.CreateByPrototype(equip);
                RefreshAnimation(equip, false);
            }
            return true;
        }

        /// <summary>
        /// Puts equipment on a part. Used or incompatible equipment returns false and changes
        /// nothing. Null equipment acts as a plain take-off and returns true.
        /// </summary>
        public bool SC_ReplaceEquip(EEquipPart bodyPart, PlayerEquip equip)
        {
            if (equip != null)
            {
                if (equip.used || !equip.IsCompatible(bodyPart))
                {
                    Debug.LogError(bodyPart + ";" + equip.part);
                    GameLog.Verbose(ELogCat.Equip, "装备已经占用, 或者, 装备位置不对");
                    return false;
                }
            }
            // The old piece is removed first, so its owner is cleared and "TakeoffEquipment" fires
            // before the new piece is placed.
            SC_RemoveEquip(bodyPart);
            RefreshActorProxy(bodyPart, equip);
            if (equip != null)
            {
                if (this._parts == null)
                {
                    this._parts = new PlayerEquip[11];
                }
                this._parts[(int)bodyPart] = equip;
                equip.ChangeOwner(this);
                _equipRuntime.CreateByPrototype(equip);
                RefreshAnimation(equip, false);
                // The event name is spelled "PutonEquipemnt"; listeners must use the same string.
                Dispatch("PutonEquipemnt");
            }
            return true;
        }

        /// <summary>
        /// Mirrors the part onto the HomeController's main soldier. It skips silently when no such
        /// controller or soldier exists.
        /// </summary>
        private void RefreshActorProxy(EEquipPart bodyPart, PlayerEquip equip)
        {
            var controller = GameStory.GetController<HomeController>();
            if (controller == null)
                return;

            var homesoldier = controller.GetMainSoldier();
            if (homesoldier == null)
                return;

            if (equip == null)
            {
                homesoldier.equips.Remove(bodyPart);
            }
            else
            {
                homesoldier.equips.CreateByPrototype(equip);
            }
        }

        #endregion

        /// <summary>
        /// Expects SetInternalBindings to have run, because both runtimes are used unconditionally
        /// at the end.
        /// </summary>
        public void OnDestroy()
        {
            if (_actorProxy != null)
            {
                // The proxy is destroyed and nulled first, so the RefreshAnimation calls inside
                // the removals below return early.
                GameObject.DestroyImmediate(_actorProxy.gameObject);
                _actorProxy = null;
            }

            if (_parts != null)
            {
                for (int i = 0; i < 11; ++i)
                {
                    SC_RemoveEquip((EEquipPart)i);
                }
            }

            _propRuleRuntime.OnDestroy();
            _equipRuntime.OnDestroy();
        }

        /// <summary>
        /// The hand attaches equip data, while other parts combine a model. A part with no runtime
        /// instance passes null to the helper.
        /// </summary>
        private void _CombineEquip(EEquipPart part)
        {
            if (_actorProxy != null && _equipRuntime != null)
            {
                EquipInstance inst = _equipRuntime.GetEquipInstanceByPart(part);
                if (part == EEquipPart.Hand)
                {
                    ActorHelper.Attach(_actorProxy, part, inst != null ? inst.data : null);
                }
                else
                {
                    ActorHelper.Combine(_actorProxy, part, inst != null ? inst.model : null);
                }
            }
        }

        /// <summary>
        /// Applies each of this soldier's panoplies in list order. The weapon is applied only if
        /// the panoply lists one for this class's integer value.
        /// </summary>
        private void _CombinePanoplys()
        {
            if (_actorProxy != null && equipedPanoplys != null)
            {
                for(int i = 0, icount = equipedPanoplys.Count; i < icount; ++i)
                {
                    PanoplyData panoply = GameData.LoadPanoplyData(equipedPanoplys[i]);
                    if (panoply != null)
                    {
                        if (panoply.equipWeaponDic.ContainsKey((int)clazz))
                        {
                            EquipData weapon = GameData.LoadEquipData(panoply.equipWeaponDic[(int)clazz]);
                            // The hand is attached with null before the panoply weapon is
                            // attached.
                            ActorHelper.Attach(_actorProxy, EEquipPart.Hand, null);
                            ActorHelper.Attach(_actorProxy, EEquipPart.Hand, weapon);
                        }

                        // Body and head ids are stored as strings and parsed with int.Parse, which
                        // throws on non-numeric text. A missing equip config makes the .model
                        // access throw.
                        EquipData body = GameData.LoadEquipData(int.Parse(panoply.equipBody));
                        ActorHelper.Combine(_actorProxy, EEquipPart.Body, body.model);

                        EquipData head = GameData.LoadEquipData(int.Parse(panoply.equipHead));
                        ActorHelper.Combine(_actorProxy, EEquipPart.Head, head.model);
                    }
                }
            }
        }

        /// <summary>
        /// Same combining steps as _CombinePanoplys, but the panoply ids come from
        /// PlayerManager.previewPanoply.
        /// </summary>
        private void _CombinePreviewPanoplys()
        {
            if (_actorProxy != null && PlayerManager.previewPanoply != null)
            {
                var current = PlayerManager.previewPanoply;
                for (int i = 0, icount = current.Count; i < icount; ++i)
                {
                    PanoplyData panoply = GameData.LoadPanoplyData(current[i]);
                    if (panoply != null)
                    {
                        if (panoply.equipWeaponDic.ContainsKey((int)clazz))
                        {
                            EquipData weapon = GameData.LoadEquipData(panoply.equipWeaponDic[(int)clazz]);
                            ActorHelper.Attach(_actorProxy, EEquipPart.Hand, null);
                            ActorHelper.Attach(_actorProxy, EEquipPart.Hand, weapon);
                        }

                        EquipData body = GameData.LoadEquipData(int.Parse(panoply.equipBody));
                        ActorHelper.Combine(_actorProxy, EEquipPart.Body, body.model);

                        EquipData head = GameData.LoadEquipData(int.Parse(panoply.equipHead));
                        ActorHelper.Combine(_actorProxy, EEquipPart.Head, head.model);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the actor's look. Hand, head and body are always combined from equipment first,
        /// and a panoply outfit may then be laid over them.
        /// </summary>
        public void CombineActorProxy()
        {
            _CombineEquip(EEquipPart.Hand);
            _CombineEquip(EEquipPart.Head);
            _CombineEquip(EEquipPart.Body);

            // For the main player's own soldier, matched by guid, while the fitting room is
            // active, a non-empty preview list wins. Otherwise the check is on
            // PlayerManager.equipedPanoply, but the combining reads this soldier's
            // equipedPanoplys.
            if (PlayerManager.mainPlayer.guid == guid && PlayerManager.fittingRoom)
            {
                if (PlayerManager.previewPanoply != null && PlayerManager.previewPanoply.Count > 0)
                {
                    _CombinePreviewPanoplys();
                }
                else if (PlayerManager.equipedPanoply != null && PlayerManager.equipedPanoply.Count > 0)
                {
                    _CombinePanoplys();
                }
            }
            else if (usePanoply)
            {
                _CombinePanoplys();
            }
        }

        #region IReplicateTarget...
        public void PushShape(Shape shape) { }
        public void PopShape(Shape shape) { }
        public ActorStackEntry PushActorStack(ActorData data) { return null; }
        public void PopActorStack(ActorStackEntry entry) { }
        #endregion
        public void OnSkillStarted(Skill skill) { }

        public void PushVolatileState(EVolatileState state, IStateFactor factor) { }
        public void PullVolatileState(EVolatileState state, IStateFactor factor) { }

        #region IRuleActor
        /// <summary>
        /// Always returns 0 without reading its arguments.
        /// </summary>
        public int _InvokeF(string name, float arg0)
        {
            return 0;
        }
        #endregion
        public override string ToString()
        {
            // Formats as the config name followed by the guid in parentheses, for example "Name
            // (42)". This requires _data to be set.
            return string.Format("{0} ({1})", _data.name, _guid);
        }
    }
}
