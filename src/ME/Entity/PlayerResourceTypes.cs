namespace ME.Entity
{
    /// <summary>
    /// Resource ids for Player.GetResource, as pelvavio.AttrType numbers them.
    /// </summary>
    public static class PlayerResourceTypes
    {
        public const int EquipMaterial = 305;
    }
}
