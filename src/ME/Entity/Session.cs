/*
 * Provides the base MonoBehaviour for one game session bound to a PlanetScene, holding the session
 * controller, the local and enemy scene players and an optional GUI proxy. Awake creates the local
 * player as index 0 and the enemy player as index 1. SetScene must run before OnSceneStaging,
 * which uses _scene unchecked, and staging must come before OnSceneLoaded, which enables the GUI
 * that staging loaded disabled. Soldier helpers place home, resource and shard soldiers from star
 * scene data. The damage handlers emit floating text and adjust special points, and OnDestroy
 * clears both players and destroys the controller and GUI once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ME.UI;
using ME.Scene;
using ME.Sheet;
using ME.Media.UI;

namespace ME.Entity
{
    /// <summary>
    /// 游戏会话
    /// </summary>
    public abstract class Session : MonoBehaviour
    {
        // session controller
        protected Controller _controller;

        // disposed flag
        protected bool _isDisposed;

        // scene data
        protected SceneData _data;
        // current scene
        protected PlanetScene _scene;
        // current player
        protected PlanetPlayer _localPlayer;
        /// <summary>
        /// Player index 1 from Awake. GetPlayer and GetMainSoldier map id 1 to this player and id 0
        /// to the local player.
        /// </summary>
        protected PlanetPlayer _enemyPlayer;
        // 附加在 SessionManager 上的动态GUI
        private UIProxy _dyn_gui;

        #region properties

        /// <summary>
        /// 场景是否允许挂载脚本
        /// </summary>
        public virtual bool isScriptable { get { return true; } }

        /// <summary>
        /// 战斗会话是否可用
        /// </summary>
        public virtual bool isCombatLogic { get { return true; } }

        /// <summary>
        /// 关卡图层是否可用
        /// </summary>
        public virtual bool isLayerAvailable { get { return true; } }

        /// <summary>
        /// 会话是否已销毁
        /// </summary>
        public bool isDisposed { get { return _isDisposed; } }

        #endregion

        #region status getters

        /// <summary>
        /// 获取布局GUI预制的名字
        /// </summary>
        /// <returns></returns>
        public virtual string GetRootGUI()
        {
            // Null means OnSceneStaging loads no GUI proxy.
            return null;
        }

        /// <summary>
        /// 获得当前的战斗结果
        /// </summary>
        /// <returns></returns>
        public EBattleResult GetResult()
        {
            // Reports Unknown until a scene has been set.
            return (_scene != null ? _scene.result : EBattleResult.Unknown);
        }

        /// <summary>
        /// 获取会话的对象
        /// </summary>
        /// <returns>对象</returns>
        public Controller GetController()
        {
            return _controller;
        }

        /// <summary>
        /// 获取会话的对象
        /// </summary>
        /// <returns>对象</returns>
        [LuaInterface.NoToLua]
        public T GetController<T>() where T : Controller
        {
            // Null when no controller exists or when the controller is of another type. The
            // attribute keeps this generic overload out of the generated Lua bindings.
            return this._controller as T;
        }

        /// <summary>
        /// 获取会话的场景
        /// </summary>
        /// <returns>场景</returns>
        public PlanetScene GetScene()
        {
            return _scene;
        }

        /// <summary>
        /// 创建会话控制器
        /// </summary>
        /// <typeparam name="T">控制器类型</typeparam>
        protected T CreateController<T>() where T : Controller
        {
            // Returns null and leaves _controller unchanged when there is no live scene. Otherwise
            // the component is added to the scene's object and becomes the tracked controller that
            // OnDestroy removes.
            if (_scene != null && _scene.isDisposed == false)
            {
                T ctrl = _scene.gameObject.AddComponent<T>();
                _controller = ctrl;
                return ctrl;
            }

            return null;
        }

        #endregion

        #region life-cycle

        /// <summary>
        /// MonoBehaviour.awake
        /// </summary>
        protected virtual void Awake()
        {
            // The players are created here so that SetScene and the staging hooks can use them.
            // SetLocalPlayer and SetEnemyPlayer may replace them later.
            _localPlayer = new PlanetPlayer(this, 0/*Player1 / self*/);
            _enemyPlayer = new PlanetPlayer(this, 1/*Player2 / enemy*/);
        }

        /// <summary>
        /// MonoBehaviour.start
        /// </summary>
        protected virtual void Start()
        {
        }

        /// <summary>
        /// MonoBehaviour.destroy
        /// </summary>
        protected virtual void OnDestroy()
        {
            // The flag turns a repeated call into a no-op for this base cleanup.
            if (_isDisposed) return;

            _isDisposed = true;

            if (_localPlayer != null)
                _localPlayer.Clear();

            if (_enemyPlayer != null)
                _enemyPlayer.Clear();

            if (_controller != null)
            {
                // DestroyImmediate removes the component at once instead of at the end of the
                // frame.
                GameObject.DestroyImmediate(_controller);
                _controller = null;
            }

            if (_dyn_gui != null)
            {
                // The whole GUI proxy object is destroyed, not only its component.
                GameObject.DestroyImmediate(_dyn_gui.gameObject);
                _dyn_gui = null;
            }
        }

        #endregion

        #region scene-data management

        /// <summary>
        /// 设置关卡数据
        /// </summary>
        /// <param name="data">数据</param>
        public void SetSceneData(SceneData data)
        {
            _data = data;
        }

        /// <summary>
        /// 获取关卡数据
        /// </summary>
        /// <returns>关卡数据</returns>
        public SceneData GetSceneData()
        {
            return _data;
        }

        #endregion

        #region player management

        /// <summary>
        /// 设置本地玩家
        /// </summary>
        public void SetLocalPlayer(PlanetPlayer player)
        {
            _localPlayer = player;
        }

        /// <summary>
        /// 获取本地玩家
        /// </summary>
        /// <returns>本地玩家</returns>
        public PlanetPlayer GetLocalPlayer()
        {
            return _localPlayer;
        }

        /// <summary>
        /// 设置敌对玩家
        /// </summary>
        public void SetEnemyPlayer(PlanetPlayer player)
        {
            _enemyPlayer = player;
        }

        /// <summary>
        /// 获取敌对玩家
        /// </summary>
        /// <returns>敌对玩家</returns>
        public PlanetPlayer GetEnemyPlayer()
        {
            return _enemyPlayer;
        }

        /// <summary>
        /// 检查是否为敌人
        /// </summary>
        public bool IsEnemyBySoldier(PlanetSoldier who)
        {
            // Without a controller nothing counts as an enemy. Otherwise, anything the controller
            // does not report as the player is an enemy.
            return _controller != null ? !_controller.IsPlayer(who) : false;
        }

        /// <summary>
        /// 检查是否为敌人
        /// </summary>
        public bool IsEnemyByPlayer(PlanetPlayer player)
        {
            // Applies the same rule as IsEnemyBySoldier, but to a whole player.
            return _controller != null ? !_controller.IsPlayer(player) : false;
        }

        #endregion

        #region scene management

        /// <summary>
        /// 设置场景
        /// </summary>
        /// <param name="scene"></param>
        public void SetScene(PlanetScene scene)
        {
            // Both players are pointed at the same scene, so they must be non-null, as Awake sets
            // them up.
            _scene = scene;
            _localPlayer.SetScene(_scene);
            _enemyPlayer.SetScene(_scene);
        }

        /// <summary>
        /// 当场景实例化的时候
        /// </summary>
        public void OnSceneInstanced(PlanetScene scene)
        {
            // 设置场景
            SetScene(scene);

            // 场景载入
            _scene.Load(_data);
        }

        public virtual void OnSceneLoading()
        {
        }

        /// <summary>
        /// 当场景即将载入的时候
        /// </summary>
        public virtual void OnSceneStaging()
        {
            // attach GUI entry
            _scene.OnSessionReplaced(this);
            // Tasks are cleared after the scene has been handed to this session.
            _scene.ClearTasks();

            // The GUI is loaded only while none exists, so later stagings reuse the same proxy.
            if (_dyn_gui == null)
            {
                var res = this.GetRootGUI();

                if (res != null)
                {
                    // The proxy stays disabled until OnSceneLoaded. Moving it to first sibling
                    // puts it first among its siblings, so later siblings draw over it.
                    _dyn_gui = UIManager.LoadProxyAsync(res);

                    if (_dyn_gui != null)
                    {
                        _dyn_gui.enabled = false;
                        _dyn_gui.transform.SetAsFirstSibling();
                    }
                    else
                    {
                        // A failed load leaves _dyn_gui null, so the next staging tries again.
                        Debug.LogErrorFormat("failed to initialize gui for {0}", this);
                    }
                }
            }
        }

        public virtual void OnSceneStaged()
        {
            // instantiate 
            InstantiateSheetData();
        }

        /// <summary>
        /// 当场景已经加载的时候
        /// </summary>
        public virtual void OnSceneLoaded()
        {
            // Enables the proxy that staging loaded disabled. A session without a root GUI skips
            // this.
            if (_dyn_gui != null)
            {
                //不等于null的时候，会在OnSceneStaging里面触发
                _dyn_gui.enabled = true;
            }
        }
        #endregion

        #region soldier management


        /// <summary>
        /// 载入星图里的星球
        /// </summary>
        /// <param name="player"></param>
        protected void LoadResourcePlanetHome(PlanetPlayer player, int type, Action<PlanetSoldier> initializer = null)
        {
            // find the slot    
            StarSceneData sceneData = GameData.LoadStarSceneData(_scene.id);
            // Without star scene data for this scene, nothing is created.
            if (sceneData == null)
                return;

            // Only slots whose soldier data has kind Home are used. Each one gets a soldier whose
            // model id is read from an integer preference keyed by the fixed string followed by
            // the type, so type 2 reads that string with 2 appended. A preference value of 0 skips
            // the slot.
            foreach (var slot in sceneData.soldierPositions)
            {
                SoldierData soldierData = GameData.LoadSoldierData(slot.id);
                if (soldierData == null)
                {
                    continue;
                }

                if (soldierData.kind != ESoldierKind.Home)  //跳过不是组件的类别
                {
                    continue;
                }

                int modelID = GameData.GetIntPref("副星" + type);
                if (modelID == 0)
                {
                    continue;
                }

                // create slot
                PlanetSoldier soldier = _scene.CreateSoldierById(                   // 根据 KEY 创建小兵
                        0,                                                          // 场景中的特定编号.若在编辑器中则是 KEY
                        player,                                                     // 小兵所属的(归属)玩家
                        modelID,                                                    // 使用的怪物 模型编号 (缺少的字段时为默认值)
                        0,
                        null,  // 小兵类型编号 (缺少的字段时为默认值)
                        null,                                       // 脚本名称 (缺少的字段时为默认值)
                        ESoldierInternalTags.DontSave,                              // 标签 (缺少的字段时为默认值)
                        slot.position,       // 坐标 (缺少的字段时为默认值)
                        Quaternion.identity,         // 旋转 (缺少的字段时为默认值)
                        slot.forward,         // 旋转 (缺少的字段时为默认值)
                        1.0f);                                                      // 缩放 (缺少的字段时为默认值)

                // Soldiers of the local player are created inactive and all others active. The
                // initializer runs only for soldiers that were actually created.
                if (soldier != null)
                {
                    soldier.isActived = (player != _localPlayer);
                    if (initializer != null) initializer(soldier);
                }
            }
        }

        /// <summary>
        /// 载入场景中的资源小兵
        /// </summary>
        /// <param name="player"></param>
        protected void LoadResourcePlanetSoldier(PlanetPlayer player, Action<PlanetSoldier> initializer)
        {
            // Random groups are picked first, and then only slots in those groups are loaded.
            LoadResourcePlanetSoldier(player, RandomResourcePlanetSoldierGroups(), initializer);
        }


        /// <summary>
        /// A null group list loads every slot; otherwise only slots whose group is in the list are
        /// loaded. The list is handed to the scene through AddGroups before any soldier is created.
        /// </summary>
        public void LoadResourcePlanetSoldier(PlanetPlayer player, List<int> groups, Action<PlanetSoldier> initializer = null)
        {
            // find the slot    
            StarSceneData sceneData = GameData.LoadStarSceneData(_scene.id);
            if (sceneData == null)
                return;

            //新的怪物数据，根据星图表的怪物组和，模型编号*模型怪物组概率的值，得到最终怪物组

            _scene.AddGroups(groups);

            foreach (var slot in sceneData.soldierPositions)
            {
                bool b = false;
                if (groups == null)
                {
                    b = true;
                }
                else if (groups.IndexOf(slot.group) >= 0)
                {
                    b = true;
                }

                if (!b) continue;

                // Level defaults to 1. The first tech entry of the player's template whose key
                // lies in 80010007..80010009 inclusive sets it, so an entry with key 80010008 and
                // value 4 gives every soldier of this call level 4.
                int level = 1;

                //为野怪建筑物增加等级属性
                if (player != null && player.template != null && player.template.tech != null)
                {
                    List<pelvavio.ClientKeyValue> skills = player.template.tech;
                    for (int i = 0, len = skills.Count; i < len; ++i)
                    {
                        if (skills[i].key >= 80010007L && skills[i].key <= 80010009L)
                        {
                            level = (int)skills[i].value;
                            break;
                        }
                    }
                }

                // create slot
                PlanetSoldier soldier = _scene.CreateSoldierById(                   // 根据 KEY 创建小兵
                        0,                                                          // 场景中的特定编号.若在编辑器中则是 KEY
                        player,                                                     // 小兵所属的(归属)玩家
                        slot.id,                                                    // 使用的怪物 模型编号 (缺少的字段时为默认值)
                        level,
                        null,                           // 小兵类型编号 (缺少的字段时为默认值)
                        null,                                       // 脚本名称 (缺少的字段时为默认值)
                        ESoldierInternalTags.DontSave,                              // 标签 (缺少的字段时为默认值)
                        slot.position,                                              // 坐标 (缺少的字段时为默认值)
                        Quaternion.identity,                                        // 旋转 (缺少的字段时为默认值)
                        slot.forward,                                               // 旋转 (缺少的字段时为默认值)
                        1.0f);                                                      // 缩放 (缺少的字段时为默认值)

                if (soldier != null)
                {
                    soldier.isActived = (player != _localPlayer);
                    // The slot's group is stored on the soldier after creation.
                    soldier.SetGroup(slot.group);
                    if (initializer != null) initializer(soldier);
                }
            }
        }

        //随机生成怪物组
        public List<int> RandomResourcePlanetSoldierGroups()
        {

            // Groups with a rate of 1 or more are always taken, and the rest form a random pool.
            // Each drawn group is kept only if the food total stays within the limit, and it is
            // removed from the pool either way. Example: limit 10, a sure group costing 4, and
            // pool groups costing 5 and 3. Drawing 5 first gives 9; 3 would then make 12, so it is
            // dropped and the result holds food 9.
            List<int> groups = new List<int>();

            int food = 0;
            // find the slot    
            StarSceneData sceneData = GameData.LoadStarSceneData(_scene.id);
            // Without star scene data, an empty list is returned.
            if (sceneData == null)
                return groups;

            List<int> pool = new List<int>();

            _scene.ForEachGroup(group =>
            {
                if (group.rate >= 1.0f)
                {
                    groups.Add(group.id);
                    food += GetGroupFood(group.id);
                }
                else
                {
                    pool.Add(group.id);
                }
            });

            // This case is only logged. The sure groups are kept even when they already exceed the
            // limit, and the loop below then adds none.
            if (food > sceneData.foodLimit)
            {
                Debug.Log("场景怪物组别配置有错误！！！！！");
            }

            // The loop ends when the pool is empty or the total is over the limit. Each pass
            // removes one pool entry, so it runs at most as many times as the pool has entries.
            while (true)
            {
                if (food > sceneData.foodLimit)
                {
                    break;
                }
                if (pool.Count == 0)
                {
                    break;
                }
                // The integer overload of Random.Range excludes its upper bound, so idx is always
                // a valid index.
                int idx = UnityEngine.Random.Range(0, pool.Count);
                int groupFood = GetGroupFood(pool[idx]);
                if (food + groupFood <= sceneData.foodLimit)
                {
                    groups.Add(pool[idx]);
                    food += groupFood;
                }
                pool.RemoveAt(idx);
            }

            return groups;
        }

        /// <summary>
        /// Sums the food of every slot in the group whose soldier data exists. An unknown group or
        /// missing scene data gives 0. The scene data is loaded again on each call.
        /// </summary>
        int GetGroupFood(int group)
        {
            int food = 0;
            StarSceneData sceneData = GameData.LoadStarSceneData(_scene.id);
            if (sceneData == null)
                return food;

            foreach (var slot in sceneData.soldierPositions)
            {
                if(slot.group == group)
                {
                    SoldierData soldierData = GameData.LoadSoldierData(slot.id);
                    if(soldierData != null)
                    {
                        food += soldierData.food;
                    }
                }
            }

            return food;
        }


        /// <summary>
        /// Picks one scene point named Shard at random and creates a single unclickable soldier
        /// there, using the point's id as the model argument. The soldier stands at the point's x
        /// and z with y 0, facing right. Nothing happens when no such point exists.
        /// </summary>
        protected void LoadFragSoldier(PlanetPlayer player, Action<PlanetSoldier> initializer = null)
        {
            //find shard SlotPoint    
            List<ME.Scene.PlanetPoint> _points = new List<ME.Scene.PlanetPoint>();

            _scene.ForEachPoint((point) =>
            {

                if (point.name == "Shard")
                {
                    //添加这个point到选择的目标
                    _points.Add(point);
                }
            });
            if (_points.Count <= 0)
            {
                return;
            }
            int ran = UnityEngine.Random.Range(0, _points.Count);

            PlanetSoldier soldier = _scene.CreateSoldierById(                   // 根据 KEY 创建小兵
                        0,                                                          // 场景中的特定编号.若在编辑器中则是 KEY
                        player,                                                     // 小兵所属的(归属)玩家
                        _points[ran].id,                                                    // 使用的怪物 模型编号 (缺少的字段时为默认值)
                        0,
                        "general/角色",                                       // 小兵类型编号 (缺少的字段时为默认值)
                        null,                                       // 脚本名称 (缺少的字段时为默认值)
                        ESoldierInternalTags.Unclickable,                              // 标签 (缺少的字段时为默认值)
                        new Vector3(_points[ran].x, 0.0f, _points[ran].z),       // 坐标 (缺少的字段时为默认值)
                        Quaternion.identity,         // 旋转 (缺少的字段时为默认值)
                        Vector3.right,         // 旋转 (缺少的字段时为默认值)
                        1.0f);   

            if (soldier != null)
            {
                soldier.isActived = (player != _localPlayer);
                if (initializer != null) initializer(soldier);
            }
        }


        #endregion

        #region sheet data instantiation

        /// <summary>
        /// Applies four sheet tables to scene soldiers found by local id. A row is used only when
        /// its soldier exists and carries the EditorMode tag; other rows are skipped. Spawn rows
        /// set up spawners, equip rows create equipment with each of the row's property rules, and
        /// spell rows add spells at the given level.
        /// </summary>
        protected virtual void InstantiateSheetData()
        {
            // loop & instantiate all soldiers
            var dataSpawn = _scene.GetSheetData<SpawnValue>();
            var dataSpawnCount = dataSpawn.Count;

            var dataEquip = _scene.GetSheetData<EquipValue>();
            var dataEquipCount = dataEquip.Count;

            var dataSpell = _scene.GetSheetData<SpellValue>();
            var dataSpellCount = dataSpell.Count;

            var dataSoldierInfo = _scene.GetSheetData<SoldierInfoValue>();
            var dataSoldierInfoCount = dataSoldierInfo.Count;

            // set the spawn sheet data
            for (int i = 0; i < dataSpawnCount; ++i)
            {
                var e = dataSpawn[i];
                var s = _scene.FindSoldierByLocalId(e.localId);
                // The condition on s uses Unity's object truth test, so a missing or destroyed
                // soldier fails it.
                if (s && s.HasInternalTags(ESoldierInternalTags.EditorMode))
                {
                    PlanetSoldierSpawn.Setup(s, e.id, e.level, e.range);
                }
            }

            // set the equip sheet data
            for (int i = 0; i < dataEquipCount; ++i)
            {
                var e = dataEquip[i];
                var s = _scene.FindSoldierByLocalId(e.localId);
                if (s && s.HasInternalTags(ESoldierInternalTags.EditorMode))
                {
                    var equip = s.equips.CreateById(e.id);
                    // A null equip means the id produced no equipment, so its property rules are
                    // skipped.
                    if (equip != null)
                    {
                        // The rule count is read once, and each rule is copied by index onto the
                        // new equipment.
                        for (int j = e.GetPropertyRuleCount(), jcur = 0; jcur < j; ++jcur)
                        {
                            var rule = e.GetPropertyRuleByIndex(jcur);
                            equip.CreatePropertyRule(rule);
                        }
                    }
                }
            }

            // set the spell sheet data
            for (int i = 0; i < dataSpellCount; ++i)
            {
                var e = dataSpell[i];
                var s = _scene.FindSoldierByLocalId(e.localId);
                if (s && s.HasInternalTags(ESoldierInternalTags.EditorMode))
                {
                    s.AddSpell(e.id, e.level);
                }
            }

            // set the soldierinfo
            for (int i = 0; i < dataSoldierInfoCount; ++i)
            {
                var e = dataSoldierInfo[i];
                var s = _scene.FindSoldierByLocalId(e.localId);
                if (s && s.HasInternalTags(ESoldierInternalTags.EditorMode))
                {
                }
            }
        }

        #endregion


        #region player management


        public PlanetPlayer GetPlayerByPrototype(Player player)
        {
            // The enemy player is checked first by reference. When both players share one
            // prototype, as SandboxSession sets up, the enemy player is returned.
            if (_enemyPlayer.prototype == player)
                return _enemyPlayer;
            if (_localPlayer.prototype == player)
                return _localPlayer;

            return null;
        }

        /// <summary>
        /// 获得玩家
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public PlanetPlayer GetPlayer(int playerId)
        {
            // Only ids 0 and 1 map to players; any other id gives null.
            if (playerId == 1)
                return _enemyPlayer;
            else if (playerId == 0)
                return _localPlayer;

            return null;
        }

        /// <summary>
        /// 获得玩家主角
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public PlanetSoldier GetMainSoldier(int playerId)
        {
            // Uses the same id mapping as GetPlayer, and returns null for any other id.
            if (playerId == 1)
                return this._enemyPlayer.GetMainSoldier();
            else if (playerId == 0)
                return this._localPlayer.GetMainSoldier();

            return null;
        }

        public virtual void AddToDeadList(long build_guid)
        {

        }

        /// <summary>
        /// 创建事件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="apply"></param>
        public virtual void CreateEvent<T1>(Action<T1> apply) where T1 : class, new()
        {

        }
        public virtual void CreateEvent<T1, T2>(T2 obj, Action<T1, T2> apply) where T1 : class, new()
        {

        }

        public virtual void CreateEvent<T1, T2, T3>(T2 obj1, T3 obj2, Action<T1, T2, T3> apply) where T1 : class, new()
        {
        }

        #endregion

        #region event handler

        internal virtual void OnSoldierOnApplyEnergy(PlanetSoldier who, float value)
        {
            // Floating energy text is shown only for the controller's main soldier. Without a
            // controller, nothing is emitted.
            if (_controller != null && _controller.IsMainSoldier(who))
            {
                FloatLabelEmitter.EmitEnergy(who, value);
            }
        }

        internal virtual void OnSoldierOnApplyPean(PlanetSoldier who, float value)
        {
            // Applies the same rule as energy: only the controller's main soldier shows the label.
            if (_controller != null && _controller.IsMainSoldier(who))
            {
                FloatLabelEmitter.EmitPean(who, value);
            }
        }

        /// <summary>
        /// Handles a soldier after it is struck. A fatal blow grants special points to the opposing
        /// main soldier. Damage chooses a floating label and may send defense towers after the
        /// attacker. A visible heal on a soldier tagged for main-soldier text shows the healed
        /// amount.
        /// </summary>
        internal virtual void OnSoldierOnPostStriken(PlanetSoldier who, Damage dmg)
        {
            if (dmg.isFatal)
            {
                var enemy = who.enemyPlayer;
                if (enemy != null)
                {
                    var main = enemy.GetMainSoldier();
                    if (main != null)
                    {
                        // The gain is the victim's loot value times the opposing main soldier's
                        // gain rate, taken as an absolute value, so loot 2 and rate -1.5 give 3.
                        var sqv = Mathf.Abs(who.data.sp_loot * main.levelData.sp_gain);
                        main.ApplySpecial(sqv);
                    }
                }
            }

            if (dmg.isDamage)
            {
                var caster = dmg.caster;

                // on attacked
                if (!dmg.isHit)
                {
                    // For a blow that did not hit, the first matching case wins: invincible, then
                    // absorbed, then a dodge label when the target is the main soldier, then a
                    // miss label when the caster is. Otherwise no label is shown.
                    if (dmg.isInvincible)
                        FloatLabelEmitter.EmitTextStrike(who, Strings.Common("IMMORTAL"));
                    else if (dmg.absorbed != 0.0f)
                        FloatLabelEmitter.EmitTextStrike(who, Strings.Common("ABSORBED"));
                    else if (_controller != null && _controller.IsMainSoldier(who))
                        FloatLabelEmitter.EmitTextStrike(who, Strings.Common("DODGED"));
                    else if (_controller != null && _controller.IsMainSoldier(caster))
                        FloatLabelEmitter.EmitTextStrike(who, Strings.Common("MISS"));
                }
                else
                {
                    // behit sparking
                    if ((caster != null) && caster.isMain)
                    {
                        // sparking
                        if (!who.isBurrow && !who.isInvicible && who.finalVisible)
                            who.Spark();

                        // When a main caster strikes a main soldier, the struck soldier's player
                        // is searched. Each defense tower checked that has the caster within its
                        // view range targets the caster unless it is already doing so, and the
                        // predicate returns true for it.
                        if (who.isMain)
                        {
                            // hack.string.复仇防御塔!
                            var player = who.player;
                            player.FindSoldier(obj => {
                                if (obj.kind == ESoldierKind.DefenseTower)
                                {
                                    var dist = obj.DistanceToSoldier(caster);
                                    if (dist < obj.view)
                                    {
                                        if (obj.target != caster)
                                        {
                                            obj.SetIntentSoldier(caster);
                                        }
                                        return true;
                                    }
                                }
                                return false;
                            });
                        }
                    }


                    // striken
                    if (!dmg.isHidden)
                    {
                        // Damage taken by the main soldier uses the striken label, and damage
                        // dealt by the main soldier chain uses the strike label. A hit point value
                        // of 0 shows no number.
                        if (_controller != null && _controller.IsMainSoldier(who))
                        {
                            if (dmg.hitPoint != 0.0f)
                            {
                                FloatLabelEmitter.EmitDamageStriken(who, dmg.hitPoint, dmg.isCritical);
                            }
                            if (dmg.absorbed != 0.0f)
                                FloatLabelEmitter.EmitTextStrike(who, Strings.Common("ABSORBED"));
                        }
                        else if (_controller != null && _controller.IsMainSoldierChain(caster))
                        {
                            if (dmg.hitPoint != 0.0f)
                            {
                                FloatLabelEmitter.EmitDamageStrike(who, dmg.hitPoint, dmg.isCritical);
                            }
                        }
                    }

                    // on injuried
                    if (who.isMain)
                    {
                        // A main soldier gains special points in proportion to its share of
                        // maximum hit points lost, scaled by a float preference, and a preference
                        // of 0 turns this off. Example: 50 damage, maximum 200 and rate 40 give
                        // 10.
                        float rate = GameData.GetFloatPref("受击SP");
                        if (rate != 0.0f)
                        {
                            var v = ((float)dmg.hitPoint * rate) / who.hitPointMax;
                            who.ApplySpecial(Mathf.Abs(v));
                        }
                    }
                    
                }
            }
            else if (dmg.isHeal && !dmg.isHidden && who.HasInternalTags(ESoldierInternalTags.MainSoldierSCT))
            {
                FloatLabelEmitter.EmitDamageStriken(who, dmg.hitPoint, dmg.isCritical);
            }
        }

        public void OnSoldierHealing_SCT(PlanetSoldier who, float amount)
        {
            // Healing text is shown only for soldiers carrying the main-soldier text tag.
            if (who.HasInternalTags(ESoldierInternalTags.MainSoldierSCT))
            {
                FloatLabelEmitter.EmitDamageStriken(who, amount, false);
            }
        }

        #endregion

        /// <summary>
        /// The base does nothing; PlanetSession overrides it to rebuild its main soldier.
        /// </summary>
        public virtual void ResetSceneSoldiers()
        {

        }

        public virtual void OnSoldierDie(PlanetSoldier soldier)
        {
        }

        public override string ToString()
        {
            // Prints the runtime type in angle brackets, which is what the GUI load error message
            // shows for this session.
            return string.Format("<{0}>", this.GetType());
        }
    }
}
