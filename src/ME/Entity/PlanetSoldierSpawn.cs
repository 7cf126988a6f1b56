/*
 * Keeps a master soldier surrounded by summoned soldiers of one type, up to that type's spawnMax.
 * Setup adds a new component, and Run loads the type's data through Define. _SpawnAllImmediate
 * then destroys any listed slaves and creates a full set at once. Slaves are kept in a linked
 * list, and each slave's Die event calls _OnSlaveDie. That handler drops the slave from the list
 * and starts the _SpawnProcess coroutine unless one is already running. The coroutine waits
 * spawnInt, then refills the missing slaves one by one with spawnLag between them, both sped up by
 * the master's timeScale, and repeats until the list is full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using ME.Utils;
using ME.Scene;
using LuaInterface;
using pelvavio;
using ME.Scripting.Lua;

namespace ME.Entity
{
    // 召唤单位
    public class PlanetSoldierSpawn : MonoBehaviour
    {
        /// <summary>
        /// Soldier type id of the summons; the id setter reloads _data whenever the id changes.
        /// </summary>
        private int _id;
        private int _level;
        private float _range;

        private SoldierData _data;
        private PlanetSoldier _master;

        /// <summary>
        /// True while _SpawnProcess runs, so a second death does not start a parallel coroutine.
        /// </summary>
        private bool _spawning;
        private float _spawnTime;
        /// <summary>
        /// Holds only slaves this component created; entries are removed on death, by
        /// _OnDestroyAllSlave and by ForEachSlave_safe.
        /// </summary>
        private LinkedList<PlanetSoldier> _slaves = new LinkedList<PlanetSoldier>();

        //============================================================

        public int localId
        {
            // Reads the master's id, so it needs Define or Run to have set _master first.
            get { return _master.localId; }
        }

        public int id
        {
            get{
                return _id;
            }

            set{
                if (_id != value)
                {
                    _id = value;
                    _data = GameData.LoadSoldierData(_id);
                }
            }
        }

        public int level
        {
            get{
                return _level;
            }

            set{
                if (_level != value)
                {
                    _level = value;
                }
            }
        }

        public float range
        {
            get{
                return _range;
            }

            set{
                if (_range != value)
                {
                    _range = value;
                }
            }
        }

        public SoldierData data{
            get{
                return _data;
            }
        }

        public float spawnTime{get {return _spawnTime;}}
        /// <summary>
        /// With no data loaded, the interval and the lag both read as Single.MaxValue.
        /// </summary>
        public float spawnInt { get { return _data != null ? _data.spawnInt : Single.MaxValue;} }
        public float spawnLag { get { return _data != null ? _data.spawnLag : Single.MaxValue;} }
        /// <summary>
        /// Reads _data.spawnMax directly, so it expects data to be loaded.
        /// </summary>
        public bool needSpawn { get { return _slaves.Count < _data.spawnMax; } }

        public bool isSpawning { get{return _spawning;} }

        // 开始召唤，即使原先就有此类型召唤单位
        internal static void Setup(PlanetSoldier spawn_master, int id, int level, float range)
        {
            if (spawn_master != null)
            {
                // AddComponent runs on every call, so calling Setup twice leaves two spawners with
                // separate slave lists on the same master.
                var com = spawn_master.gameObject.AddComponent<PlanetSoldierSpawn>();
                com.Run(spawn_master, id, level, range);
            }
        }

        // 定义spawner
        public bool Define(PlanetSoldier master, int id, int level, float range)
        {
            // _master is stored even when the data lookup fails and false is returned; in that
            // case the previous id, level and range are kept.
            _master = master;

            // 普通单位
            _data = GameData.LoadSoldierData(id);
            if (_data != null)
            {
                _id = id;
                _level = level;
                _range = range;
                return true;
            }
            return false;
        }

        // 开始召唤，即使原先就有此类型召唤单位
        public bool Run(PlanetSoldier master, int id, int level, float range)
        {
            if (Define(master, id, level, range))
            {
                _SpawnAllImmediate();
                return true;
            }
            return false;
        }

        // 注意：回调无法删除连接数据，因此不能在回调里破坏连接，如果有可能请使用safe版本。
        public void ForEachSlave_unsafe(Action<PlanetSoldier> func)
        {
            for (var node = _slaves.First; node != null; node = node.Next)
            {
                var val = node.Value;
                // Inactive slaves reach the callback as null, so func must handle null.
                func(!val.isActived ? null : val);
            }
        }

        // 允许过程中破坏连接，从性能角度不建议。
        public void ForEachSlave_safe(Action<PlanetSoldier> func)
        {
            // The list is emptied before any callback runs, so callbacks may destroy slaves or
            // trigger _OnSlaveDie without disturbing the iteration. Afterwards this spawner no
            // longer tracks those slaves. The single-slave case skips the array copy.
            var count = _slaves.Count;
            if (count == 1) {
                var val = _slaves.First.Value;
                _slaves.Clear();
                func(!val.isActived ? null : val);
            }
            else if (count > 1) {
                var temp = new PlanetSoldier[count];
                _slaves.CopyTo(temp, 0);
                _slaves.Clear();
                for (int i = 0; i < count; ++i)
                {
                    var val = temp[i];
                    func(!val.isActived ? null : val);
                }
            }
        }

        private void _NotifyMaster()
        {
            _master.PlayAnim("work");
            _master.PlayFx(_master.data.spawn_fx);
        }

        private void _OnDestroyAllSlave()
        {
            var count = _slaves.Count;

            // Copying and clearing first means any Die handler fired during destruction finds the
            // list already empty.
            var sc = new PlanetSoldier[count];
            _slaves.CopyTo(sc, 0);
            _slaves.Clear();

            for (int i = 0; i < count; i++)
                GameObject.DestroyImmediate(sc[i].gameObject);

            _slaves.Clear();
        }

        private void _OnSlaveDie(object sender)
        {
            var slv = sender as PlanetSoldier;
            if (slv != null)
            {
                _slaves.Remove(slv);

                // this != null uses Unity's destroyed-object check, and StartCoroutine needs an
                // active object, so no refill starts once the spawner is destroyed or its object
                // is inactive.
                if (!_spawning && this != null && gameObject.activeInHierarchy) 
                    StartCoroutine(_SpawnProcess());
            }
        }

        // 召唤单次，一次性召唤
        // 如果已经召唤则销毁重新召唤
        private void _SpawnAllImmediate()
        {
            _OnDestroyAllSlave();

            var session = GameStory.GetSession();
            var scene = session.GetScene() as PlanetScene;

            // 场景还存活
            if(scene.state <= ME.Scene.EBattleState.Run){
                // 召唤者还存活
                if (_master != null && _master.isAlive)
                {
                    int spawn_max = _data.spawnMax;
                    // EBattleState values up to Run count as a live scene. Because
                    // _OnDestroyAllSlave has just emptied the list, spawn_cnt is 0 here, and
                    // spawnMax creations are attempted, for example 3 for a spawnMax of 3.
                    int spawn_cnt = _slaves.Count;
                    if (spawn_cnt < spawn_max)
                    {
                        _NotifyMaster();
                    
                        for (int i = spawn_cnt; i < spawn_max; ++i)
                        {
                            var inst = scene.CreateSoldierById(0, _master.player, _id, _level);
                            if (inst != null)
                            {
                                _slaves.AddLast(inst);
                                if (_range > 0)
                                {
                                    // With range above 0, each slave goes to a random point in a
                                    // square of half-width range around the master; otherwise it
                                    // stands on the master.
                                    inst.Offset(_master.position2d + new Vector3(UnityEngine.Random.Range(-_range, _range), 0, UnityEngine.Random.Range(-_range, _range)), 20);
                                }
                                else
                                {
                                    inst.SetPosition2d(_master.position2d);
                                }
                                
                                // Gives each slave a random facing on the ground plane.
                                inst.SetForward(new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0, UnityEngine.Random.Range(-1.0f, 1.0f)), true);
                                inst.Register1("Die", _OnSlaveDie, true);
                                inst.PlayFx(inst.data.spawn_fx);
                                // Only this immediate path also registers the slave with the
                                // master through _AddSlave; _SpawnProcess does not.
                                _master._AddSlave(inst);
                            }
                        }
                    }
                }
            }
        }

        //召唤物个数小于最大值时，进行召唤
        private IEnumerator _SpawnProcess()
        {
            _spawning = true;

            int spawn_max = _data.spawnMax;
            // Loops until the list is full, so while the scene has ended or the master is dead it
            // waits another full interval and checks again.
            while (_slaves.Count < spawn_max)
            {
                _spawnTime = _data.spawnInt;

                // 召唤间隔，为了保险，召唤者单位如果开启减速，则会影响召唤实际的间隔时间
                while(true){
                    // Scaled by 1 + timeScale: with spawnInt 10, a timeScale of 0 gives 10 seconds
                    // and a timeScale of 1 gives 5. yield return 1 waits one frame.
                    _spawnTime -= Time.deltaTime * (1 + _master.timeScale);
                    if (_spawnTime <= 0)
                    {
                        _spawnTime = 0;
                        break;
                    }
                    yield return 1;
                }

                var session = GameStory.GetSession();
                var scene = session.GetScene() as PlanetScene;

                //场景还存活
                if(scene.state <= ME.Scene.EBattleState.Run){
                    // 召唤者还存活
                    if (_master != null && _master.isAlive)
                    {
                        // Re-reads the count because slaves may have died during the wait.
                        int spawn_cnt = _slaves.Count;
                        if (spawn_cnt < spawn_max)
                        {
                            _NotifyMaster();

                            // 逐一召唤指定数量，每个召唤有小延时
                            for (int i = spawn_cnt; i < spawn_max; ++i)
                            {
                                var inst = scene.CreateSoldierById(0, _master.player, _id, _level);
                                if (inst != null)
                                {
                                    _slaves.AddLast(inst);
                                    if (_range > 0)
                                    {
                                        inst.Offset(_master.position2d + 
                                                    new Vector3(UnityEngine.Random.Range(-_range, _range), 0, UnityEngine.Random.Range(-_range, _range)), 
                                                    20);
                                    }
                                    else
                                    {
                                        inst.SetPosition2d(_master.position2d);
                                    }
                                    
                                    inst.Register1("Die", _OnSlaveDie, true);
                                    inst.PlayFx(inst.data.spawn_fx);
                                }

                                // Example: spawnMax 3 with one slave alive spawns at i = 1, waits
                                // spawnLag, then spawns at i = 2 with no wait after it. A failed
                                // creation still takes its lag.
                                if (i != spawn_max - 1)
                                {//最后一只不需要延时
                                    float lag_time = _data.spawnLag;
                                    while(lag_time > 0)
                                    {
                                        lag_time -= Time.deltaTime * (1 + _master.timeScale);
                                        yield return 1;
                                    }
                                }    
                            }
                        }
                    }
                }
            }

            // Cleared only once the list reaches spawnMax, so a later death can start a new
            // refill.
            _spawning = false;
        }
    }
}
