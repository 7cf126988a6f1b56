/*
 * Defines two integer-coded enums that are serialized both as XML and as protobuf. AssetChannel
 * tags the source of an asset change; AttrType names attributes and counters, plus numeric bounds
 * for ID spans. Every member carries an XmlEnum and a ProtoEnum attribute that repeat its
 * identifier, and the ProtoEnum Value equals the member's numeric value, so both formats write the
 * same name and number. Several AttrType members are range markers that share a value with a real
 * member.
 */
using System.Xml.Serialization;
using ProtoBuf;

namespace pelvavio
{
	/// <summary>
	/// Codes are grouped in blocks of hundreds: 1–3, 100–111, 200–209, 300, 400, 500–502, 601,
	/// 700–705, 800–807, 900–903 and 1000. No member has value 0, so default(AssetChannel) is an
	/// unnamed 0, and Enum.IsDefined returns false for it.
	/// </summary>
	[XmlType(TypeName = "AssetChannel")]
	[ProtoContract(Name = "AssetChannel")]
	public enum AssetChannel
	{
		/// <summary>
		/// The XmlEnum text and the ProtoEnum Name are the serialized form. Renaming only the C#
		/// identifier keeps the wire text, but editing either string or a Value number breaks
		/// agreement with data already written.
		/// </summary>
		[XmlEnum("enmAssetChannel_Test")]
		[ProtoEnum(Name = "enmAssetChannel_Test", Value = 1)]
		enmAssetChannel_Test = 1,
		[XmlEnum("enmAssetChannel_HttpTest")]
		[ProtoEnum(Name = "enmAssetChannel_HttpTest", Value = 2)]
		enmAssetChannel_HttpTest = 2,
		[XmlEnum("enmAssetChannel_GmTest")]
		[ProtoEnum(Name = "enmAssetChannel_GmTest", Value = 3)]
		enmAssetChannel_GmTest = 3,
		/// <summary>
		/// This block runs without gaps from 100 through 111.
		/// </summary>
		[XmlEnum("enmAssetChannel_NewBuildCost")]
		[ProtoEnum(Name = "enmAssetChannel_NewBuildCost", Value = 100)]
		enmAssetChannel_NewBuildCost = 100,
		[XmlEnum("enmAssetChannel_LevelUpBuild")]
		[ProtoEnum(Name = "enmAssetChannel_LevelUpBuild", Value = 101)]
		enmAssetChannel_LevelUpBuild = 101,
		[XmlEnum("enmAssetChannel_SpeedUpBuild")]
		[ProtoEnum(Name = "enmAssetChannel_SpeedUpBuild", Value = 102)]
		enmAssetChannel_SpeedUpBuild = 102,
		[XmlEnum("enmAssetChannel_CancelBuild")]
		[ProtoEnum(Name = "enmAssetChannel_CancelBuild", Value = 103)]
		enmAssetChannel_CancelBuild = 103,
		[XmlEnum("enmAssetChannel_CollectBuild")]
		[ProtoEnum(Name = "enmAssetChannel_CollectBuild", Value = 104)]
		enmAssetChannel_CollectBuild = 104,
		[XmlEnum("enmAssetChannel_DefendCapsule")]
		[ProtoEnum(Name = "enmAssetChannel_DefendCapsule", Value = 105)]
		enmAssetChannel_DefendCapsule = 105,
		[XmlEnum("enmAssetChannel_CollectFurnace")]
		[ProtoEnum(Name = "enmAssetChannel_CollectFurnace", Value = 106)]
		enmAssetChannel_CollectFurnace = 106,
		/// <summary>
		/// The attribute strings repeat this identifier's spelling exactly, so that spelling is
		/// part of the serialized text.
		/// </summary>
		[XmlEnum("enmAssetChannel_OpenResolveSolt")]
		[ProtoEnum(Name = "enmAssetChannel_OpenResolveSolt", Value = 107)]
		enmAssetChannel_OpenResolveSolt = 107,
		[XmlEnum("enmAssetChannel_CreateCharReward")]
		[ProtoEnum(Name = "enmAssetChannel_CreateCharReward", Value = 108)]
		enmAssetChannel_CreateCharReward = 108,
		[XmlEnum("enmAssetChannel_CollectFarm")]
		[ProtoEnum(Name = "enmAssetChannel_CollectFarm", Value = 109)]
		enmAssetChannel_CollectFarm = 109,
		[XmlEnum("enmAssetChannel_AutoComplete")]
		[ProtoEnum(Name = "enmAssetChannel_AutoComplete", Value = 110)]
		enmAssetChannel_AutoComplete = 110,
		[XmlEnum("enmAssetChannel_QuestionnaireSurvey")]
		[ProtoEnum(Name = "enmAssetChannel_QuestionnaireSurvey", Value = 111)]
		enmAssetChannel_QuestionnaireSurvey = 111,
		/// <summary>
		/// This block runs from 200 through 209 with no gaps.
		/// </summary>
		[XmlEnum("enmAssetChannel_SellItem")]
		[ProtoEnum(Name = "enmAssetChannel_SellItem", Value = 200)]
		enmAssetChannel_SellItem = 200,
		[XmlEnum("enmAssetChannel_InsertEquip")]
		[ProtoEnum(Name = "enmAssetChannel_InsertEquip", Value = 201)]
		enmAssetChannel_InsertEquip = 201,
		[XmlEnum("enmAssetChannel_ComposeEquip")]
		[ProtoEnum(Name = "enmAssetChannel_ComposeEquip", Value = 202)]
		enmAssetChannel_ComposeEquip = 202,
		[XmlEnum("enmAssetChannel_LevelUpMonster")]
		[ProtoEnum(Name = "enmAssetChannel_LevelUpMonster", Value = 203)]
		enmAssetChannel_LevelUpMonster = 203,
		[XmlEnum("enmAssetChannel_ClearComposeEquipCD")]
		[ProtoEnum(Name = "enmAssetChannel_ClearComposeEquipCD", Value = 204)]
		enmAssetChannel_ClearComposeEquipCD = 204,
		[XmlEnum("enmAssetChannel_DecomposeEquip")]
		[ProtoEnum(Name = "enmAssetChannel_DecomposeEquip", Value = 205)]
		enmAssetChannel_DecomposeEquip = 205,
		[XmlEnum("enmAssetChannel_EhanceEquip")]
		[ProtoEnum(Name = "enmAssetChannel_EhanceEquip", Value = 206)]
		enmAssetChannel_EhanceEquip = 206,
		[XmlEnum("enmAssetChannel_BuyEquipmentShop")]
		[ProtoEnum(Name = "enmAssetChannel_BuyEquipmentShop", Value = 207)]
		enmAssetChannel_BuyEquipmentShop = 207,
		[XmlEnum("enmAssetChannel_RefreshEquipmentShop")]
		[ProtoEnum(Name = "enmAssetChannel_RefreshEquipmentShop", Value = 208)]
		enmAssetChannel_RefreshEquipmentShop = 208,
		[XmlEnum("enmAssetChannel_BuyAvatar")]
		[ProtoEnum(Name = "enmAssetChannel_BuyAvatar", Value = 209)]
		enmAssetChannel_BuyAvatar = 209,
		/// <summary>
		/// This is the only member in the 300 block, just as 400 below is the only member in its
		/// block.
		/// </summary>
		[XmlEnum("enmAssetChannel_CopyReward")]
		[ProtoEnum(Name = "enmAssetChannel_CopyReward", Value = 300)]
		enmAssetChannel_CopyReward = 300,
		[XmlEnum("enmAssetChannel_MailReward")]
		[ProtoEnum(Name = "enmAssetChannel_MailReward", Value = 400)]
		enmAssetChannel_MailReward = 400,
		/// <summary>
		/// This block holds 500, 501 and 502.
		/// </summary>
		[XmlEnum("enmAssetChannel_StoreSellCost")]
		[ProtoEnum(Name = "enmAssetChannel_StoreSellCost", Value = 500)]
		enmAssetChannel_StoreSellCost = 500,
		[XmlEnum("enmAssetChannel_StoreSellReward")]
		[ProtoEnum(Name = "enmAssetChannel_StoreSellReward", Value = 501)]
		enmAssetChannel_StoreSellReward = 501,
		[XmlEnum("enmAssetChannel_DiamondShop")]
		[ProtoEnum(Name = "enmAssetChannel_DiamondShop", Value = 502)]
		enmAssetChannel_DiamondShop = 502,
		/// <summary>
		/// This is the only member in the 600 block, and 600 itself is unused.
		/// </summary>
		[XmlEnum("enmAssetChannel_GuideReward")]
		[ProtoEnum(Name = "enmAssetChannel_GuideReward", Value = 601)]
		enmAssetChannel_GuideReward = 601,
		/// <summary>
		/// This block runs from 700 through 705.
		/// </summary>
		[XmlEnum("enmAssetChannel_StartBattleCost")]
		[ProtoEnum(Name = "enmAssetChannel_StartBattleCost", Value = 700)]
		enmAssetChannel_StartBattleCost = 700,
		[XmlEnum("enmAssetChannel_BattleSuccessAward")]
		[ProtoEnum(Name = "enmAssetChannel_BattleSuccessAward", Value = 701)]
		enmAssetChannel_BattleSuccessAward = 701,
		[XmlEnum("enmAssetChannel_BattleDefendAward")]
		[ProtoEnum(Name = "enmAssetChannel_BattleDefendAward", Value = 702)]
		enmAssetChannel_BattleDefendAward = 702,
		[XmlEnum("enmAssetChannel_BattleStarFragment")]
		[ProtoEnum(Name = "enmAssetChannel_BattleStarFragment", Value = 703)]
		enmAssetChannel_BattleStarFragment = 703,
		[XmlEnum("enmAssetChannel_EVPResult")]
		[ProtoEnum(Name = "enmAssetChannel_EVPResult", Value = 704)]
		enmAssetChannel_EVPResult = 704,
		[XmlEnum("enmAssetChannel_CupAward")]
		[ProtoEnum(Name = "enmAssetChannel_CupAward", Value = 705)]
		enmAssetChannel_CupAward = 705,
		/// <summary>
		/// This block runs from 800 through 807. From 803 on, the prefix is spelled enM, in the
		/// identifiers and in the attribute strings alike.
		/// </summary>
		[XmlEnum("enmAssetChannel_UpgradeBossLevel")]
		[ProtoEnum(Name = "enmAssetChannel_UpgradeBossLevel", Value = 800)]
		enmAssetChannel_UpgradeBossLevel = 800,
		[XmlEnum("enmAssetChannel_UpgradeScienceLv")]
		[ProtoEnum(Name = "enmAssetChannel_UpgradeScienceLv", Value = 801)]
		enmAssetChannel_UpgradeScienceLv = 801,
		[XmlEnum("enmAssetChannel_OpenNewBoss")]
		[ProtoEnum(Name = "enmAssetChannel_OpenNewBoss", Value = 802)]
		enmAssetChannel_OpenNewBoss = 802,
		[XmlEnum("enMAssetChannel_UnlockStar")]
		[ProtoEnum(Name = "enMAssetChannel_UnlockStar", Value = 803)]
		enMAssetChannel_UnlockStar = 803,
		[XmlEnum("enMAssetChannel_AccessBossUpgrade")]
		[ProtoEnum(Name = "enMAssetChannel_AccessBossUpgrade", Value = 804)]
		enMAssetChannel_AccessBossUpgrade = 804,
		[XmlEnum("enMAssetChannel_AccessScienceUPgrade")]
		[ProtoEnum(Name = "enMAssetChannel_AccessScienceUPgrade", Value = 805)]
		enMAssetChannel_AccessScienceUPgrade = 805,
		[XmlEnum("enMAssetChannel_UnlockStarScene")]
		[ProtoEnum(Name = "enMAssetChannel_UnlockStarScene", Value = 806)]
		enMAssetChannel_UnlockStarScene = 806,
		[XmlEnum("enMAssetChannel_UnlockBossMissionSlot")]
		[ProtoEnum(Name = "enMAssetChannel_UnlockBossMissionSlot", Value = 807)]
		enMAssetChannel_UnlockBossMissionSlot = 807,
		/// <summary>
		/// This block runs from 900 through 903 and also uses the enM prefix.
		/// </summary>
		[XmlEnum("enMAssetChannel_UnlockArea")]
		[ProtoEnum(Name = "enMAssetChannel_UnlockArea", Value = 900)]
		enMAssetChannel_UnlockArea = 900,
		[XmlEnum("enMAssetChannel_RefreshEnemy")]
		[ProtoEnum(Name = "enMAssetChannel_RefreshEnemy", Value = 901)]
		enMAssetChannel_RefreshEnemy = 901,
		[XmlEnum("enMAssetChannel_OpenAward")]
		[ProtoEnum(Name = "enMAssetChannel_OpenAward", Value = 902)]
		enMAssetChannel_OpenAward = 902,
		[XmlEnum("enMAssetChannel_DailyAward")]
		[ProtoEnum(Name = "enMAssetChannel_DailyAward", Value = 903)]
		enMAssetChannel_DailyAward = 903,
		/// <summary>
		/// At 1000 this is the highest code. The default int underlying type leaves ample room
		/// above it.
		/// </summary>
		[XmlEnum("enmAssetChannel_CompletreQuest")]
		[ProtoEnum(Name = "enmAssetChannel_CompletreQuest", Value = 1000)]
		enmAssetChannel_CompletreQuest = 1000,
	}

	/// <summary>
	/// Some values have more than one name: 301, 502 and 801, which is shared three ways. For a
	/// shared value, ToString or Enum.GetName returns only one of its names, and that may not be
	/// the one the code used. A switch over AttrType cannot have case labels for two aliases,
	/// because equal constant case values fail to compile.
	/// </summary>
	[XmlType(TypeName = "AttrType")]
	[ProtoContract(Name = "AttrType")]
	public enum AttrType
	{
		/// <summary>
		/// This is the only member with value 0, so it is what default(AttrType) yields.
		/// </summary>
		[XmlEnum("enmAttrType_None")]
		[ProtoEnum(Name = "enmAttrType_None", Value = 0)]
		enmAttrType_None = 0,
		/// <summary>
		/// At 300 this sits one below 301, the first asset value.
		/// </summary>
		[XmlEnum("enmMaxAttrValue")]
		[ProtoEnum(Name = "enmMaxAttrValue", Value = 300)]
		enmMaxAttrValue = 300,
		/// <summary>
		/// Equal to enmAttrType_GoldCoin, so == cannot tell the two apart.
		/// </summary>
		[XmlEnum("enmMinValueAssetValue")]
		[ProtoEnum(Name = "enmMinValueAssetValue", Value = 301)]
		enmMinValueAssetValue = 301,
		[XmlEnum("enmAttrType_GoldCoin")]
		[ProtoEnum(Name = "enmAttrType_GoldCoin", Value = 301)]
		enmAttrType_GoldCoin = 301,
		[XmlEnum("enmAttrType_Elixir")]
		[ProtoEnum(Name = "enmAttrType_Elixir", Value = 302)]
		enmAttrType_Elixir = 302,
		[XmlEnum("enmAttrType_Diamonds")]
		[ProtoEnum(Name = "enmAttrType_Diamonds", Value = 303)]
		enmAttrType_Diamonds = 303,
		[XmlEnum("enmAttrType_Snorch")]
		[ProtoEnum(Name = "enmAttrType_Snorch", Value = 304)]
		enmAttrType_Snorch = 304,
		/// <summary>
		/// The value 306 is skipped between this member and the next.
		/// </summary>
		[XmlEnum("enmAttrType_EquipMater")]
		[ProtoEnum(Name = "enmAttrType_EquipMater", Value = 305)]
		enmAttrType_EquipMater = 305,
		[XmlEnum("enmAttrType_ResourceMetalPrism")]
		[ProtoEnum(Name = "enmAttrType_ResourceMetalPrism", Value = 307)]
		enmAttrType_ResourceMetalPrism = 307,
		[XmlEnum("enmAttrType_ResourceProto")]
		[ProtoEnum(Name = "enmAttrType_ResourceProto", Value = 308)]
		enmAttrType_ResourceProto = 308,
		/// <summary>
		/// This block holds Level 400, Exp 401 and Cups 403; 402 is skipped.
		/// </summary>
		[XmlEnum("enmAttrType_Level")]
		[ProtoEnum(Name = "enmAttrType_Level", Value = 400)]
		enmAttrType_Level = 400,
		[XmlEnum("enmAttrType_Exp")]
		[ProtoEnum(Name = "enmAttrType_Exp", Value = 401)]
		enmAttrType_Exp = 401,
		[XmlEnum("enmAttrType_Cups")]
		[ProtoEnum(Name = "enmAttrType_Cups", Value = 403)]
		enmAttrType_Cups = 403,
		/// <summary>
		/// At 499 this closes the 400 block.
		/// </summary>
		[XmlEnum("enmAttrType_Time")]
		[ProtoEnum(Name = "enmAttrType_Time", Value = 499)]
		enmAttrType_Time = 499,
		/// <summary>
		/// Read as an inclusive span, Begin 501 to End 502 covers two values. Of these, 502 is
		/// shared with enmAttrType_HightestCup, and 501 is only the marker.
		/// </summary>
		[XmlEnum("enmDayCounterBegin")]
		[ProtoEnum(Name = "enmDayCounterBegin", Value = 501)]
		enmDayCounterBegin = 501,
		[XmlEnum("enmAttrType_HightestCup")]
		[ProtoEnum(Name = "enmAttrType_HightestCup", Value = 502)]
		enmAttrType_HightestCup = 502,
		[XmlEnum("enmDayCounterEnd")]
		[ProtoEnum(Name = "enmDayCounterEnd", Value = 502)]
		enmDayCounterEnd = 502,
		/// <summary>
		/// Begin, HyCount and End all equal 801, so this span holds exactly one value.
		/// </summary>
		[XmlEnum("enmGameCounterBegin")]
		[ProtoEnum(Name = "enmGameCounterBegin", Value = 801)]
		enmGameCounterBegin = 801,
		[XmlEnum("enmAttrType_HyCount")]
		[ProtoEnum(Name = "enmAttrType_HyCount", Value = 801)]
		enmAttrType_HyCount = 801,
		[XmlEnum("enmGameCounterEnd")]
		[ProtoEnum(Name = "enmGameCounterEnd", Value = 801)]
		enmGameCounterEnd = 801,
		/// <summary>
		/// At 3000 this lies above every member from 301 through 801, and below 4000 and all the
		/// boss members.
		/// </summary>
		[XmlEnum("enmMaxValueAssetValue")]
		[ProtoEnum(Name = "enmMaxValueAssetValue", Value = 3000)]
		enmMaxValueAssetValue = 3000,
		[XmlEnum("enmAttrType_ProtectTime")]
		[ProtoEnum(Name = "enmAttrType_ProtectTime", Value = 4000)]
		enmAttrType_ProtectTime = 4000,
		/// <summary>
		/// This is 4100, and it is followed by the consecutive values 4101 through 4106.
		/// </summary>
		[XmlEnum("enmAttrType_BossAssetClass")]
		[ProtoEnum(Name = "enmAttrType_BossAssetClass", Value = 4100)]
		enmAttrType_BossAssetClass = 4100,
		[XmlEnum("enmAttrType_BossAssetKongJu")]
		[ProtoEnum(Name = "enmAttrType_BossAssetKongJu", Value = 4101)]
		enmAttrType_BossAssetKongJu = 4101,
		[XmlEnum("enmAttrType_BossAssetNuHuo")]
		[ProtoEnum(Name = "enmAttrType_BossAssetNuHuo", Value = 4102)]
		enmAttrType_BossAssetNuHuo = 4102,
		[XmlEnum("enmAttrType_BossAssetGuiZha")]
		[ProtoEnum(Name = "enmAttrType_BossAssetGuiZha", Value = 4103)]
		enmAttrType_BossAssetGuiZha = 4103,
		[XmlEnum("enmAttrType_BossAssetBuQu")]
		[ProtoEnum(Name = "enmAttrType_BossAssetBuQu", Value = 4104)]
		enmAttrType_BossAssetBuQu = 4104,
		[XmlEnum("enmAttrType_BossAssetZhengFu")]
		[ProtoEnum(Name = "enmAttrType_BossAssetZhengFu", Value = 4105)]
		enmAttrType_BossAssetZhengFu = 4105,
		[XmlEnum("enmAttrType_BossAssetFuChou")]
		[ProtoEnum(Name = "enmAttrType_BossAssetFuChou", Value = 4106)]
		enmAttrType_BossAssetFuChou = 4106,
		/// <summary>
		/// Taken as inclusive bounds, this member and enmMaxItemID span 30000000 through 39999999.
		/// For example, 39000007 falls inside that span.
		/// </summary>
		[XmlEnum("enmMinItemID")]
		[ProtoEnum(Name = "enmMinItemID", Value = 30000000)]
		enmMinItemID = 30000000,
		/// <summary>
		/// The scene members use 39000005 to 39000008 and then 39000010; 39000009 is unused. All of
		/// them lie within the item span.
		/// </summary>
		[XmlEnum("enmMinItem_scence1")]
		[ProtoEnum(Name = "enmMinItem_scence1", Value = 39000005)]
		enmMinItem_scence1 = 39000005,
		[XmlEnum("enmMinItem_scence2")]
		[ProtoEnum(Name = "enmMinItem_scence2", Value = 39000006)]
		enmMinItem_scence2 = 39000006,
		[XmlEnum("enmMinItem_scence3")]
		[ProtoEnum(Name = "enmMinItem_scence3", Value = 39000007)]
		enmMinItem_scence3 = 39000007,
		[XmlEnum("enmMinItem_scence4")]
		[ProtoEnum(Name = "enmMinItem_scence4", Value = 39000008)]
		enmMinItem_scence4 = 39000008,
		[XmlEnum("enmMinItem_scence5")]
		[ProtoEnum(Name = "enmMinItem_scence5", Value = 39000010)]
		enmMinItem_scence5 = 39000010,
		[XmlEnum("enmMaxItemID")]
		[ProtoEnum(Name = "enmMaxItemID", Value = 39999999)]
		enmMaxItemID = 39999999,
		/// <summary>
		/// With enmMaxEquipID this gives an inclusive span of 40000000 through 49999999, which is
		/// 10,000,000 values. It directly follows the item span.
		/// </summary>
		[XmlEnum("enmMinEquipID")]
		[ProtoEnum(Name = "enmMinEquipID", Value = 40000000)]
		enmMinEquipID = 40000000,
		[XmlEnum("enmMaxEquipID")]
		[ProtoEnum(Name = "enmMaxEquipID", Value = 49999999)]
		enmMaxEquipID = 49999999,
		/// <summary>
		/// With enmMaxAvatarID this gives 74000000 through 74999999, which is 1,000,000 values.
		/// Nothing in the enum names 50000000 to 73999999.
		/// </summary>
		[XmlEnum("enmMinAvatarID")]
		[ProtoEnum(Name = "enmMinAvatarID", Value = 74000000)]
		enmMinAvatarID = 74000000,
		[XmlEnum("enmMaxAvatarID")]
		[ProtoEnum(Name = "enmMaxAvatarID", Value = 74999999)]
		enmMaxAvatarID = 74999999,
		/// <summary>
		/// At 100000000 this is above every other span and still well within the int maximum of
		/// 2147483647.
		/// </summary>
		[XmlEnum("enmMaxPackItemID")]
		[ProtoEnum(Name = "enmMaxPackItemID", Value = 100000000)]
		enmMaxPackItemID = 100000000,
	}
}
