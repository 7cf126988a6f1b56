/*
 * Building, skill-slot and message enums, each starting at 0; BuildingState.max is 2.
 */
namespace ME.UI
{
    public enum BuildingState
    {
        canbuild = 0,
        cantbuild,
        max,
    }

    public enum SkillState
    {
        normal = 0,
        unopen,
        equip,
    }

    public enum EMessageType
    {
        Info,
        Warning,
        Error,
    }
}
