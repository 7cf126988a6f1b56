namespace ME.Entity
{
    /// <summary>
    /// Resource ids of the player's variables. The six boss materials share the limit of
    /// BossUpgradeMenu (see Player.GetResourceToplimit).
    /// </summary>
    public enum PlayerVariableType
    {
        BossUpgradeMenu = 4100,
        BossUpgradeMenu1 = 4101,
        BossUpgradeMenu2 = 4102,
        BossUpgradeMenu3 = 4103,
        BossUpgradeMenu4 = 4104,
        BossUpgradeMenu5 = 4105,
        BossUpgradeMenu6 = 4106,
    }
}
