/*
 * String event names for buff and aura hooks, each value equal to its member name.
 */
namespace ME.Entity
{
    public static class BuffEvents
    {
        /// <summary>
        /// AuraEvents.OnInit is the same string, so a listener keyed only by name cannot tell buff
        /// init from aura init.
        /// </summary>
        public const string OnInit = "OnInit";
        public const string OnStart = "OnStart";
        public const string OnActive = "OnActive";
        public const string OnEnd = "OnEnd";
        public const string OnApplyDamage = "OnApplyDamage";
    }

    public static class AuraEvents
    {
        public const string OnInit = "OnInit";
        public const string OnEnabled = "OnEnabled";
        public const string OnDisabled = "OnDisabled";
        public const string OnEnterAura = "OnEnterAura";
        public const string OnLeaveAura = "OnLeaveAura";
        public const string OnShotEnterAura = "OnShotEnterAura";
        public const string OnShotLeaveAura = "OnShotLeaveAura";
    }
}
