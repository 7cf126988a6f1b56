namespace ME.Scene
{
    /// <summary>
    /// Star science ids (StarScienceData id, Player.GetScienceLevelData); the name is also the
    /// preference key of the science's level cap.
    /// </summary>
    public enum EScienceType
    {
        GoldSpeed = 80010001,
        BossMaterialSpeed = 80010002,
        EquipMaterialSpeed = 80010003,
        GoldStore = 80010004,
        BossMaterialStore = 80010005,
        EquipMaterialStore = 80010006,
        SoldierLevel1 = 80010007,
        SoldierLevel2 = 80010008,
        SoldierLevel3 = 80010009,
        BossSlot1 = 80010010,
        BossSlot2 = 80010011,
        BossSlot3 = 80010012,
    }
}
