/*
 * Game-wide event name strings, each equal to its member name, grouped into story, scene and
 * gameplay events.
 */
using UnityEngine;

namespace ME
{
    public static class GameEvents
    {
        public const string Loaded = "Loaded";
        public const string StoryEntered = "StoryEntered";
        public const string StoryResulted = "StoryResulted";
        public const string StoryPassed = "StoryPassed";

        /// <summary>
        /// Scene events are declared in the order Prepare, Ready, Begin, Harvest, End, Destroy; the
        /// constants themselves set no firing order.
        /// </summary>
        public const string ScenePrepare = "ScenePrepare";
        public const string SceneReady = "SceneReady";
        public const string SceneBegin = "SceneBegin";
        public const string SceneHarvest = "SceneHarvest";
        public const string SceneEnd = "SceneEnd";
        public const string SceneDestroy = "SceneDestroy";

        /// <summary>
        /// Being const strings, these are compiled into callers, and any listener must use the
        /// exact same text.
        /// </summary>
        public const string AddPlayerSoldier = "AddPlayerSoldier";
        public const string SystemUnlock = "SystemUnlock";
        public const string SystemUnlockCheck = "SystemUnlockCheck";
        public const string SoldierDie = "SoldierDie";
        public const string BattleEnd = "BattleEnd";
        public const string SkillKilling = "SkillKilling";
    }
}
