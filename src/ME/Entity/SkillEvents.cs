/*
 * Skill lifecycle and damage event names. Every value is identical to its identifier, so a
 * listener keyed by raw text must match the spelling exactly.
 */
namespace  ME.Entity
{
    [LuaInterface.LuaBind]
    public static class SkillEvents
    { 
        //技能打断
        public const string OnInterrupted = "OnInterrupted";

        //技能冷却
        public const string OnCoolingStarted = "OnCoolingStarted";
        public const string OnCoolingEnded = "OnCoolingEnded";

        public const string OnStart = "OnStart";
        public const string OnReady = "OnReady";
        public const string OnBegin = "OnBegin";
        public const string OnFinish = "OnFinish";
        public const string OnCasting = "OnCasting";
        /// <summary>
        /// Pre, Active, FailActive and Post names form a set; their declaration order here does not
        /// enforce any firing order.
        /// </summary>
        public const string OnPreActive = "OnPreActive";
        public const string OnActive = "OnActive";
        public const string OnFailActive = "OnFailActive";
        public const string OnPostActive = "OnPostActive";
        public const string OnPreApply = "OnPreApply";

        public const string OnPostApply = "OnPostApply";

        /// <summary>
        /// Damage receipt events in Pre, Extra and Post forms.
        /// </summary>
        public const string OnDamagePreRecv = "OnDamagePreRecv";
        public const string OnDamageExtraRecv = "OnDamageExtraRecv";
        public const string OnDamagePostRecv = "OnDamagePostRecv";
    }
}
