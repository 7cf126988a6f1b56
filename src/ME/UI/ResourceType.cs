using pelvavio;

namespace ME.UI
{
    /// <summary>
    /// Resource ids as UIUtils.GetResourceSprite and the material lists take them.
    /// </summary>
    public enum ResourceType
    {
        Gold = AttrType.enmAttrType_GoldCoin,
        Gem = AttrType.enmAttrType_Diamonds,
        // Not an AttrType: a requirement on attack power, which the player never holds as a resource.
        AttackPower = 306,
    }
}
