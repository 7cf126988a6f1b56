/*
 * Event name keys for player soldier changes; each constant's string value is spelled exactly like
 * its identifier.
 */
namespace ME.Entity
{
    public static class PlayerSoldierEvents
    {
        public const string PutonEquipemnt = "PutonEquipemnt";
        public const string TakeoffEquipment = "TakeoffEquipment";
        public const string ChangeProfession = "ChangeProfession";
        public const string Levelup = "Levelup";
        public const string PanoplyChange = "PanoplyChange";
    }
}
