/*
 * Summons waves of soldiers around a master and caps the total food cost of living summons rather
 * than their count. Setup adds the component only for an active master. Run takes the cap from the
 * master's level data and the wave interval from its data. It then calls the Lua hook
 * OnPlanetSoldierWaveSpawnSetup with this component, so script can fill slots through AddSlot or
 * ReadSlots and change the cap, and starts the endless _SpawnProcess coroutine. Each pass spawns
 * every slot's count while the cap allows, then waits the interval, scaled by speedScale and
 * paused while isSpawnEnabled is false. _OnSlaveDie gives back the count and food of each summon
 * that dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using ME.Utils;
using ME.Scene;
using pelvavio;
using LuaInterface;
using ME.Scripting.Lua;

namespace ME.Entity
{
    [LuaBind]
    // 波次召唤单位
    public class PlanetSoldierWaveSpawn : MonoBehaviour
    {
        /// <summary>
        /// One queued soldier type: its id, its level and how many to summon per wave.
        /// </summary>
        private struct Slot
        {
            public int id;
            public int level;
            public int count;
        }

        private PlanetSoldier _master;
        /// <summary>
        /// Living summons and their summed food cost; both rise on creation and fall in
        /// _OnSlaveDie.
        /// </summary>
        private int _slaves;
        private int _slavesFood;
        private float _spawnTime;         // 波次间隔
        private float _spawnTimeMax;      // 波次间隔
        /// <summary>
        /// Food cap for this master; a negative value removes the cap.
        /// </summary>
        private int _spawnMax;
        private float _speedScale = 1;
        private bool _isSpawnEnabled = true;
        private List<Slot> _slots = new List<Slot>();

        public int id
        {
            get{ return _master != null ? _master.id : 0; }
        }

        public int slaves {
            get { return _slaves; }
        }

        public float spawnTime { 
            get { return _spawnTime; }
        }

        public float spawnTimeMax { 
            get { return _spawnTimeMax; }
        }

        public int spawnMax {
            get { return _spawnMax; }
        }

        public int slavesFood {
            get { return _slavesFood; }
        }

        public float speedScale {
            get { return _speedScale; }
            set { _speedScale = value; }
        }

        public bool isSpawnEnabled {
            get { return _isSpawnEnabled; }
            set { _isSpawnEnabled = value; }
        }

        internal static void Setup(PlanetSoldier spawn_master)
        {
            if (spawn_master.isActived)
            {
                var com = spawn_master.gameObject.AddComponent<PlanetSoldierWaveSpawn>();
                com.Run(spawn_master);
            }
        }

        public bool Run(PlanetSoldier master)
        {
            _master = master;
            _spawnMax = _master.levelData.maxfoodCap;
            _spawnTimeMax = _master.data.spawnInt;

            // Runs before the coroutine starts, so slots and a cap set by the script apply to the
            // first wave.
            ScriptCaching.Call("OnPlanetSoldierWaveSpawnSetup", this);

            StartCoroutine(_SpawnProcess());
            return true;
        }

        public void SetSpawnMax(int max)
        {
            _spawnMax = max;
        }

        public void AddSlot(int id, int level, int count)
        {
            // Slots with id 0 or count 0 are ignored; the same id may be added more than once.
            if (id == 0 || count == 0) return;
            _slots.Add(new Slot { id = id, level = level, count = count });
        }

        // 读取已经放入的契约兽生成队列数据
        public void ReadSlots()
        {
            if (_master == null) return;
            var player = _master.player;
            if (player == null) return;
            var prototype = player.prototype;
            if (prototype == null) return;
            var roster = prototype.roster;

            // Reads the first three queue slots and takes each level from the roster entry; a slot
            // whose monster is missing from the roster is skipped.
            for (int i = 0; i < 3; ++i)
            {
                var slot = player.GetQueueSlot(i);
                if (slot != null){
                    var monster = roster.GetMonster(slot.id);
                    if (monster != null)
                        _slots.Add(new Slot { id = slot.id, level = monster.level, count = slot.count });
                }
            }
        }

        private void _NotifyMaster()
        {
            _master.PlayAnim("work");
            _master.PlayFx(_master.data.spawn_fx);
        }

        private void _OnSlaveDie(object sender)
        {
            // The count drops for any sender, but food is returned only when the sender is a
            // PlanetSoldier.
            _slaves--;
            var slv = sender as PlanetSoldier;
            if (slv != null){
                _slavesFood -= slv.data.food;
            }
        }

        //召唤物个数小于最大值时，进行召唤
        private IEnumerator _SpawnProcess()
        {
            var player = _master.player;
            var ma_data = _master.data;

            while (true)
            {
                // Checked once per wave: a wave starts only while food is below the cap, or when
                // the cap is negative.
                if (_spawnMax < 0 || _slavesFood < _spawnMax)
                {
                    var scene = _master.scene;

                    // 场景还存活
                    if (scene.state <= ME.Scene.EBattleState.Run)
                    {
                        // 召唤者还存活
                        if (_master != null && _master.isAlive)
                        {
                            //播放召唤动作
                            _NotifyMaster();

                            int qsize = _slots.Count;
                            for (int i = 0; i < qsize; ++i)
                            {
                                var slot = _slots[i];
                                var csize = slot.count;

                                // 逐一召唤指定数量，每个召唤有小延时
                                for (int ci = 0; ci < csize; ++ci)
                                {
                                    var sl_data = GameData.LoadSoldierData(slot.id);
                                    // Breaks only the current slot's loop, so a later slot with
                                    // cheaper units can still fit. Example: with cap 10, food 6
                                    // and a slot costing 3, one unit spawns (food 9), then the
                                    // slot stops; a following slot costing 1 still adds one unit,
                                    // reaching 10.
                                    if (_spawnMax >= 0 && _slavesFood + sl_data.food > _spawnMax)
                                        break;

                                    var inst = scene.CreateSoldierById(0, player, slot.id, slot.level);
                                    if (inst != null){
                                        _slaves++;
                                        _slavesFood += sl_data.food;
                                        // Random point in a 24 by 24 square centred on the master.
                                        inst.Offset(_master.position2d + new Vector3(UnityEngine.Random.Range(-12f, 12f), 0, UnityEngine.Random.Range(-12f, 12f)), 12);
                                        inst.Register1("Die", _OnSlaveDie, true);
                                        inst.PlayFx(sl_data.spawn_fx);
                                    }

                                    if (ci != csize - 1)
                                    {//最后一只不需要延时
                                        // WaitForSeconds uses Unity's scaled time rather than
                                        // speedScale, and there is no wait after the last unit of
                                        // a slot.
                                        yield return new WaitForSeconds(ma_data.spawnLag);
                                    }
                                }
                            }
                        }
                    }
                }

                // 召唤间隔，为了保险，召唤者单位如果开启减速，则会影响召唤实际的间隔时间
                _spawnTime = _spawnTimeMax;
                while (true)
                {
                    // Yields before counting, so each wait lasts at least one frame even with a
                    // zero interval; while spawning is disabled, the timer holds its value.
                    yield return 1;
                    if (_isSpawnEnabled)
                    {
                        // Example: an interval of 10 with speedScale 2 ends after about 5 seconds.
                        _spawnTime -= Time.deltaTime * _speedScale;
                        if (_spawnTime <= 0)
                        {
                            _spawnTime = 0;
                            break;
                        }
                    }
                }
            }
        }
    }
}
