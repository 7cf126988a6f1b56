using pelvavio;

namespace ME.BuildSystem
{
    /// <summary>
    /// What a shop card sells: Building and Goods are the card kinds ShopUI passes to
    /// BuildingBuildItem.SetItemInfo; Gold and Elixir are the goods ids of bought resources.
    /// </summary>
    public enum GoodsType
    {
        Building = 0,
        Goods = 1,
        Gold = AttrType.enmAttrType_GoldCoin,
        Elixir = AttrType.enmAttrType_Elixir,
    }
}
