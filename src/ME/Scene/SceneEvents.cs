/*
 * Event name strings for scene, battle-state, zone, task and player events, each equal to its
 * identifier. Many names exist both bare and with an On prefix, such as Stars and OnStars. These
 * are distinct strings, so a subscriber must use the exact form that the raiser uses.
 */
using System;
namespace ME.Scene
{
    [LuaInterface.LuaBind]
    public static class SceneEvents
    {
        public const string StateChanged = "StateChanged";
        public const string SoldierDie = "SoldierDie";
        public const string TempCapsulePut = "TempCapsulePut";
        public const string MainSoldierPut = "MainSoldierPut";
        public const string MainSoldierCreated = "MainSoldierCreated";
        public const string MainSoldierChanged = "MainSoldierChanged";
        public const string PickerPut = "PickerPut";
        public const string BossView = "BossView";

        /// <summary>
        /// Player input, progress and star events; Progress and PlayerProgress are separate keys.
        /// </summary>
        public const string PlayerClick = "PlayerClick";
        public const string PlayerProgress = "PlayerProgress";
        public const string Stars = "Stars";
        public const string Progress = "Progress";
        public const string AskingStars = "AskingStars";

        public const string SkillKilling = "SkillKilling";

        // SceneState
        public const string Tick = "Tick";
        public const string Staging = "Staging";
        public const string Staged = "Staged";
        public const string Prepare = "Prepare";
        public const string Ready = "Ready";
        public const string Begin = "Begin";
        public const string Harvest = "Harvest";
        public const string End = "End";
        public const string Destroy = "Destroy";

        public const string EnterLayer = "EnterLayer";
        public const string LeaveLayer = "LeaveLayer";

        public const string VisibleChanged = "VisibleChanged";

        /// <summary>
        /// Start and end pairs for special buffs and soldier auras.
        /// </summary>
        public const string OnSpecialBuffStarted = "OnSpecialBuffStarted";
        public const string OnSpecialBuffEnded = "OnSpecialBuffEnded";

        public const string OnSoldierAuraStarted = "OnSoldierAuraStarted";
        public const string OnSoldierAuraEnded = "OnSoldierAuraEnded";
        
        /// <summary>
        /// On-prefixed names; several duplicate a bare name above as a separate string.
        /// </summary>
        public const string OnInit = "OnInit";
        public const string OnStaging = "OnStaging";
        public const string OnProgress = "OnProgress";
        public const string OnPlayerProgress = "OnPlayerProgress";

        public const string OnStars = "OnStars";
        public const string OnSoldierDie = "OnSoldierDie";
        public const string OnEnterZone = "OnEnterZone";
        public const string OnLeaveZone = "OnLeaveZone";
        public const string OnStaged = "OnStaged";
        public const string OnLoaded = "OnLoaded";
        public const string OnVisibleChanged = "OnVisibleChanged";

        public const string OnTaskAchieved = "OnTaskAchieved";

        public const string OnPlayerClick = "OnPlayerClick";
        public const string OnMainSoldierCreated = "OnMainSoldierCreated";
        public const string OnBegin = "OnBegin";
    }
}
