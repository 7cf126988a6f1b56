/*
 * Holds a player's boss: its soldier data, level and experience, plus the level data cached for
 * the current level. The static factories return null when no soldier data exists for the id.
 * Level changes go through SC_SetLevel, which refreshes the cached level data and raises Changed,
 * while experience changes raise nothing. Upgrade and ClearCD send requests and, on a zero error
 * code, drive PlayerBossCoolingUpgrade objects whose completion raises the level by one. A private
 * dispatcher carries named events on the boss, such as the upgrade begin, stop and end notices
 * that the cooling object raises.
 */
using pelvavio;
using pelvavio.game;
using System;
using System.Collections.Generic;

namespace ME.Entity
{
    public class PlayerBoss
    {
        private Player _player;

        private int _level;

        private int _exp;

        private SoldierData _data;

        private SoldierLevelData _levelData;

        /// <summary>
        /// Per-boss event dispatcher behind Dispatch, Register0 and Unregister0;
        /// PlayerBossCoolingUpgrade raises its upgrade events through it.
        /// </summary>
        protected ME.Utils.Dispatcher _dispatcher = new ME.Utils.Dispatcher();

        /// <summary>
        /// The level data is looked up once here and afterwards only SC_SetLevel refreshes it, so
        /// assigning _level any other way would leave levelData stale.
        /// </summary>
        private PlayerBoss(Player player, SoldierData data, int level, int exp)
        {
            _player= player;
            _data = data;
            _level = level;
            _exp = exp;

            _levelData = data.GetLevelData(level);
        }

        public event EventHandler Changed;

        public Player player { get { return _player; } }

        public int id { get { return _data.id; } }

        public int level { get { return _level; } }

        public int exp { get { return _exp; } }

        public SoldierData data { get { return _data; } }

        public SoldierLevelData levelData { get { return _levelData; } }

        /// <summary>
        /// Returns null when GameData has no soldier data for id; otherwise the boss starts at zero
        /// experience.
        /// </summary>
        public static PlayerBoss Create(Player player, int id, int level)
        {
            var data = GameData.LoadSoldierData(id);
            return data == null ? null : new PlayerBoss(player, data, level, 0);
        }

        public static PlayerBoss Create(Player player, int id, int level, int exp)
        {
            var data = GameData.LoadSoldierData(id);
            return data == null ? null: new PlayerBoss(player, data, level, exp);
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        #region schedule
        /// <summary>
        /// Updates level and cached level data together, then raises Changed;
        /// PlayerBossCoolingUpgrade.OnEnd calls this with level + 1 when an upgrade finishes.
        /// </summary>
        public void SC_SetLevel(int level)
        {
            _level = level;
            _levelData = _data.GetLevelData(level);
            OnChanged();
        }

        /// <summary>
        /// Unlike SC_SetLevel, changing experience raises no Changed event.
        /// </summary>
        public void SC_SetExp(int exp)
        {
            _exp = exp;
        }

        /// <summary>
        /// Upgrading is allowed only while the owning player's level is above the boss level, the
        /// soldier data has an entry for the current level, and the main player holds at least
        /// every material count in that entry's upMaterialList. Example: with boss level 3 and
        /// player level 3 the first check returns false at once.
        /// </summary>
        public bool IsUpgradeable()
        {
            if (_player.level <= _level)
                return false;
            if (!_data.HasLevel(_level))
                return false;
            var nextLevelData = _data.GetLevelData(_level);
            foreach(var kv in nextLevelData.upMaterialList)
            {
                // Resources are counted on PlayerManager.mainPlayer, not on _player.
                int count = PlayerManager.mainPlayer.GetResource(kv.Key);
                if(count<kv.Value)
                {
                    return false;
                }
            }
            return true;
        }

        public void Upgrade()
        {
            // The server finishes a boss still upgrading (for gems) before it starts this one.
            int sessionId = GameConnection.Send<MessageMonsterLevelUpReq>(new MessageMonsterLevelUpReq { monsterid = id });
            // On success every running boss cooling upgrade is ended first, and each End raises
            // that boss one level. A new cooling with task id 0 then starts for this boss, lasting
            // the upTime of the level data cached at that moment.
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, delegate(object msg) {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp != null && rsp.error_code == 0) {
                    _player.FindBossCoolingUpgrades().ForEach(c => c.End());
                    new PlayerBossCoolingUpgrade(this, 0, 0).Begin(_levelData.upTime);
                }
            }, true);
        }

        public void ClearCD()
        {
            // Nothing is sent when this boss has no running cooling upgrade.
            var cooling = _player.FindBossCoolingUpgrade(this);
            if (cooling == null)
                return;
            // The cooling's task id goes out as the mission id; on a zero error code End finishes
            // the cooling, which raises the boss level through OnEnd.
            int sessionId = GameConnection.Send<MessageAccBossMissionReq>(new MessageAccBossMissionReq { missionid = (uint)cooling.taskId });
            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, delegate(object msg) {
                MessageResponse rsp = msg as MessageResponse;
                if (rsp != null && rsp.error_code == 0) {
                    cooling.End();
                }
            }, true);
        }

        #endregion

        #region dispatcher

        /// <summary>
        /// 在角色身上抛出一个事件
        /// </summary>
        /// <param name="eventName">事件名称</param>
        /// <param name="arg0">发送给事件处理者的参数</param>
        /// <returns>参数arg0是否被处理者修改过</returns>
        public bool Dispatch(string eventName, object arg0)
        {
            // Passes null as the dispatcher's third argument.
            return _dispatcher.Dispatch(eventName, arg0, null);
        }

        /// <summary>
        /// 为角色注册无参回调
        /// </summary>
        /// <param name="eventName">事件名称</param>
        /// <param name="func">事件处理回调的具体函数</param>
        /// <param name="isOneShot">此事件处理是否是一次性的，执行过一次之后会被注销</param>
        public void Register0(string eventName, Action func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        /// <summary>
        /// 取消注册无参回调
        /// </summary>
        /// <param name="eventName">事件名称</param>
        /// <param name="func">无参回调的具体函数</param>
        public void Unregister0(string eventName, Action func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }
        #endregion

    }
}
