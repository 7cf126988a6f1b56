/*
 * Registers the generated wrap tables in one pass. BeginModule(null) opens the global module, each
 * wrap's Register adds its type's table, and EndModule closes it, so every Register call sits
 * between the two.
 */
using LuaInterface;

/// <summary>
/// Registers every *Wrap class with the state. The tables land in the global module, in the
/// order below.
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        L.BeginModule(null);
        // The calls are in ordinal order of the wrap class names: the ME.Entity enums, then its
        // classes, then ME, ME.Scene, ME.Utils, and last the UnityEngine enum.
        ME_Entity_EPropertyRulePhaseWrap.Register(L);
        ME_Entity_EPropertyRuleTypeWrap.Register(L);
        ME_Entity_ERoutineIndexWrap.Register(L);
        ME_Entity_ERoutineTypeWrap.Register(L);
        ME_Entity_ERuleModeWrap.Register(L);
        ME_Entity_ESkillAttributeWrap.Register(L);
        ME_Entity_ESkillTypeWrap.Register(L);
        ME_Entity_ESkillUsageWrap.Register(L);
        ME_Entity_ESkillUseResultWrap.Register(L);
        ME_Entity_ESoldierBehaveWrap.Register(L);
        ME_Entity_ESoldierKindWrap.Register(L);
        ME_Entity_ESoldierRaceWrap.Register(L);
        ME_Entity_ESoldierTypeWrap.Register(L);
        ME_Entity_PlanetSoldierWrap.Register(L);
        ME_Entity_PlayerManagerWrap.Register(L);
        ME_Entity_PropertyAliasWrap.Register(L);
        ME_Entity_SkillEventsWrap.Register(L);
        ME_GameGuideWrap.Register(L);
        ME_GameTraceWrap.Register(L);
        ME_Scene_ENebulaePlanetTypeWrap.Register(L);
        ME_Scene_ESceneKindWrap.Register(L);
        ME_Scene_ETaskTypeWrap.Register(L);
        ME_Scene_PlanetSceneWrap.Register(L);
        ME_Scene_SceneEventsWrap.Register(L);
        ME_Utils_TransformExWrap.Register(L);
        UnityEngine_AnimationBlendModeWrap.Register(L);
        L.EndModule();
    }
}
