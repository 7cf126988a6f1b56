/*
 * Groups shared constants: integer effect ids, preference key strings in Chinese, and shader
 * property names prefixed _ME_.
 */
namespace ME
{
    public static class FxConsts
    {
        /// <summary>
        /// These are const, so their values are compiled into calling code; changing one means
        /// rebuilding the code that uses it.
        /// </summary>
        public const int SendQueue = 98;
        public const int SendHeroFall = 90;
        public const int SandwormShow = 91;
    }

    public static class PrefConsts
    {
        /// <summary>
        /// A lookup by key only finds entries under the identical string, so editing a value
        /// detaches it from anything keyed by the old text.
        /// </summary>
        public const string SpecialStriken = "受击SP";
        public const string DelayEnd = "结束延迟";
        public const string ManAI = "手操AI";
        public const string ManBT = "手操BT";
        public const string ComAI = "托管AI";
        public const string ComBT = "托管BT";
        public const string NovelChapterPage = "小说章节页码";
        public const string NovelChapterIndex = "小说章节定位";
        public const string NovelContent = "小说内容";
        public const string PVPTime = "PVP时间";
        public const string HarvestTime = "收获时间";
        public const string EVPTime = "EVP时间";
        public const string BookDropId = "行者之书掉落物ID";
        public const string EquipDropId = "掉落装备ID";
        public const string EquipDropIdMax = "掉落装备最大ID";
        public const string CommonEquipFxId = "白装特效ID";
        public const string UncommonEquipFxId = "蓝装特效ID";
        public const string RareEquipFxId = "紫装特效ID";
        public const string EpicEquipFxId = "橙装特效ID";
        public const string BookItemId = "行者之书道具ID";
        public const string BossUpgradeFx = "Boss升级特效";
        public const string BuildingRepairFx = "建筑修复特效ID";
        public const string BuildingWorkFxObjName = "建筑激活特效名";
        public const string BossAppearFx = "Boss出现特效";
    }

    public static class ShaderVar
    {
        /// <summary>
        /// Values must match the property names in the shaders they target; some differ from the C#
        /// name, e.g. EntityColor is _ME_EntColor.
        /// </summary>
        public const string UIColor = "_ME_UIColor";
        public const string EntityColor = "_ME_EntColor";
        public const string DecoratorColor = "_ME_DecColor";
        public const string TerrainColor = "_ME_TerColor";
        public const string LightVector = "_ME_LightDir";
        public const string LightColor = "_ME_LightColor";
        public const string FogOrigin = "_ME_FogOrigin";
        public const string FogColor = "_ME_FogColor";
        public const string FogSED = "_ME_FogSED";
    }
}
