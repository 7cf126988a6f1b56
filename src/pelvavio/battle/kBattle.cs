/*
 * Declares the battle enums for protobuf-net and XmlSerializer, each member carrying an explicit
 * name and number. RewardType is a small value set starting at an invalid zero. kBattle holds one
 * contiguous block of message identifiers from 0x7100 to 0x7134, covering the PVP and non-PVP
 * sections. kBattleTest keeps its single identifier in a separate enum.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace pelvavio.battle
{
	/// <summary>
	/// Its four members take the values 0 to 3. The zero member is the one a RewardType field holds
	/// when nothing has been assigned.
	/// </summary>
	[ProtoContract(Name = "RewardType")]
	[XmlType(TypeName = "RewardType")]
	public enum RewardType
	{
		[ProtoEnum(Name = "enmRewardType_Invalid", Value = 0), XmlEnum("enmRewardType_Invalid")]
		enmRewardType_Invalid		= 0,
		[ProtoEnum(Name = "enmRewardType_KillHero", Value = 1), XmlEnum("enmRewardType_KillHero")]
		enmRewardType_KillHero		= 1,
		[ProtoEnum(Name = "enmRewardType_DestroyMain", Value = 2), XmlEnum("enmRewardType_DestroyMain")]
		enmRewardType_DestroyMain	= 2,
		[ProtoEnum(Name = "enmRewardType_DestroyCamp", Value = 3), XmlEnum("enmRewardType_DestroyCamp")]
		enmRewardType_DestroyCamp	= 3,
	}

	/// <summary>
	/// No value in this block is repeated. Reusing a number already present would give two names
	/// the same wire value, and a lookup from number to name could then resolve to either.
	/// </summary>
	[ProtoContract(Name = "kBattle")]
	[XmlType(TypeName = "kBattle")]
	public enum kBattle
	{
		// pvp
		[ProtoEnum(Name = "kMessageBattle_MatchPlayer_C", Value = 0x7100), XmlEnum("kMessageBattle_MatchPlayer_C")]
		kMessageBattle_MatchPlayer_C				= 0x7100,
		/// <summary>
		/// Many requests and replies here take consecutive values, 0x7100 followed by 0x7101, but
		/// the pairing by value plus one does not hold for every message.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_MatchPlayer_S", Value = 0x7101), XmlEnum("kMessageBattle_MatchPlayer_S")]
		kMessageBattle_MatchPlayer_S				= 0x7101,

		[ProtoEnum(Name = "kMessageBattle_StartBattle_C", Value = 0x7102), XmlEnum("kMessageBattle_StartBattle_C")]
		kMessageBattle_StartBattle_C				= 0x7102,
		[ProtoEnum(Name = "kMessageBattle_StartBattle_S", Value = 0x7103), XmlEnum("kMessageBattle_StartBattle_S")]
		kMessageBattle_StartBattle_S				= 0x7103,

		/// <summary>
		/// GetLoadInfo_S has no _C member alongside it in this enum.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_GetLoadInfo_S", Value = 0x7104), XmlEnum("kMessageBattle_GetLoadInfo_S")]
		kMessageBattle_GetLoadInfo_S				= 0x7104,

		[ProtoEnum(Name = "kMessageBattle_BattleDigestList_S", Value = 0x7105), XmlEnum("kMessageBattle_BattleDigestList_S")]
		kMessageBattle_BattleDigestList_S			= 0x7105,

		/// <summary>
		/// BattleEnd_C is 0x7106, while its _S counterpart sits at 0x710d, so the two are not
		/// adjacent.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_BattleEnd_C", Value = 0x7106), XmlEnum("kMessageBattle_BattleEnd_C")]
		kMessageBattle_BattleEnd_C					= 0x7106,

		[ProtoEnum(Name = "kMessageBattle_BattleContent_C", Value = 0x7107), XmlEnum("kMessageBattle_BattleContent_C")]
		kMessageBattle_BattleContent_C				= 0x7107,
		[ProtoEnum(Name = "kMessageBattle_BattleContent_S", Value = 0x7108), XmlEnum("kMessageBattle_BattleContent_S")]
		kMessageBattle_BattleContent_S				= 0x7108,

		[ProtoEnum(Name = "kMessageBattle_BattleRevenge_C", Value = 0x7109), XmlEnum("kMessageBattle_BattleRevenge_C")]
		kMessageBattle_BattleRevenge_C				= 0x7109,
		/// <summary>
		/// Hex digits are lower-case here and upper-case from 0x712D on. C# literals ignore case,
		/// so 0x710a and 0x710A are the same value: 0x7100 + 10 = 28938.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_BattleRevenge_S", Value = 0x710a), XmlEnum("kMessageBattle_BattleRevenge_S")]
		kMessageBattle_BattleRevenge_S				= 0x710a,

		[ProtoEnum(Name = "kMessageBattle_Visit_C", Value = 0x710b), XmlEnum("kMessageBattle_Visit_C")]
		kMessageBattle_Visit_C						= 0x710b,
		[ProtoEnum(Name = "kMessageBattle_Visit_S", Value = 0x710c), XmlEnum("kMessageBattle_Visit_S")]
		kMessageBattle_Visit_S						= 0x710c,

		[ProtoEnum(Name = "kMessageBattle_BattleEnd_S", Value = 0x710d), XmlEnum("kMessageBattle_BattleEnd_S")]
		kMessageBattle_BattleEnd_S					= 0x710d,

		[ProtoEnum(Name = "kMessageBattle_MatchPlayerErr_S", Value = 0x710e), XmlEnum("kMessageBattle_MatchPlayerErr_S")]
		kMessageBattle_MatchPlayerErr_S				= 0x710e,
		/// <summary>
		/// GetPlayerDigest_C is declared without an _S member.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_GetPlayerDigest_C", Value = 0x710f), XmlEnum("kMessageBattle_GetPlayerDigest_C")]
		kMessageBattle_GetPlayerDigest_C			= 0x710f,

		/// <summary>
		/// This member and the next two are _S names with no _C counterpart.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_UpdateShield_S", Value = 0x7110), XmlEnum("kMessageBattle_UpdateShield_S")]
		kMessageBattle_UpdateShield_S				= 0x7110,
		[ProtoEnum(Name = "kMessageBattle_BattleUidList_S", Value = 0x7111), XmlEnum("kMessageBattle_BattleUidList_S")]
		kMessageBattle_BattleUidList_S				= 0x7111,
		[ProtoEnum(Name = "kMessageBattle_PlayerDelCombat_S", Value = 0x7112), XmlEnum("kMessageBattle_PlayerDelCombat_S")]
		kMessageBattle_PlayerDelCombat_S			= 0x7112,

		[ProtoEnum(Name = "kMessageBattle_GetRankInfo_C", Value = 0x7113), XmlEnum("kMessageBattle_GetRankInfo_C")]
		kMessageBattle_GetRankInfo_C				= 0x7113,
		[ProtoEnum(Name = "kMessageBattle_GetRankInfo_S", Value = 0x7114), XmlEnum("kMessageBattle_GetRankInfo_S")]
		kMessageBattle_GetRankInfo_S				= 0x7114,

		// Not PVP
		[ProtoEnum(Name = "kMessageBattle_GetEnemyList_C", Value = 0x7115), XmlEnum("kMessageBattle_GetEnemyList_C")]
		kMessageBattle_GetEnemyList_C				= 0x7115,
		/// <summary>
		/// The non-PVP section continues straight after GetRankInfo_S at 0x7114. PVP and non-PVP
		/// identifiers therefore share one numeric range and cannot be told apart by range alone.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_SendEnemyList_S", Value = 0x7116), XmlEnum("kMessageBattle_SendEnemyList_S")]
		kMessageBattle_SendEnemyList_S				= 0x7116,

		/// <summary>
		/// SetEnemiesPosition_C stands alone with no _S member.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_SetEnemiesPosition_C", Value = 0x7117), XmlEnum("kMessageBattle_SetEnemiesPosition_C")]
		kMessageBattle_SetEnemiesPosition_C			= 0x7117,

		[ProtoEnum(Name = "kMessageBattle_RefreshEnemy_C", Value = 0x7118), XmlEnum("kMessageBattle_RefreshEnemy_C")]
		kMessageBattle_RefreshEnemy_C				= 0x7118,
		[ProtoEnum(Name = "kMessageBattle_SendNewEnemy_S", Value = 0x7119), XmlEnum("kMessageBattle_SendNewEnemy_S")]
		kMessageBattle_SendNewEnemy_S				= 0x7119,

		[ProtoEnum(Name = "kMessageBattle_GetEnemyDetail_C", Value = 0x711a), XmlEnum("kMessageBattle_GetEnemyDetail_C")]
		kMessageBattle_GetEnemyDetail_C				= 0x711a,
		[ProtoEnum(Name = "kMessageBattle_SendEnemyDetail_S", Value = 0x711b), XmlEnum("kMessageBattle_SendEnemyDetail_S")]
		kMessageBattle_SendEnemyDetail_S			= 0x711b,

		[ProtoEnum(Name = "kMessageBattle_AttackEnemy_C", Value = 0x711c), XmlEnum("kMessageBattle_AttackEnemy_C")]
		kMessageBattle_AttackEnemy_C				= 0x711c,
		[ProtoEnum(Name = "kMessageBattle_AttackEnemy_S", Value = 0x711d), XmlEnum("kMessageBattle_AttackEnemy_S")]
		kMessageBattle_AttackEnemy_S				= 0x711d,

		[ProtoEnum(Name = "kMessageBattle_AttackEnd_C", Value = 0x711e), XmlEnum("kMessageBattle_AttackEnd_C")]
		kMessageBattle_AttackEnd_C					= 0x711e,
		[ProtoEnum(Name = "kMessageBattle_AttackEnd_S", Value = 0x711f), XmlEnum("kMessageBattle_AttackEnd_S")]
		kMessageBattle_AttackEnd_S					= 0x711f,

		[ProtoEnum(Name = "kMessageBattle_GetBattleDigests_C", Value = 0x7120), XmlEnum("kMessageBattle_GetBattleDigests_C")]
		kMessageBattle_GetBattleDigests_C			= 0x7120,
		[ProtoEnum(Name = "kMessageBattle_SendBattleDigests_S", Value = 0x7121), XmlEnum("kMessageBattle_SendBattleDigests_S")]
		kMessageBattle_SendBattleDigests_S			= 0x7121,

		[ProtoEnum(Name = "kMessageBattle_GetBattleDetail_C", Value = 0x7122), XmlEnum("kMessageBattle_GetBattleDetail_C")]
		kMessageBattle_GetBattleDetail_C			= 0x7122,
		[ProtoEnum(Name = "kMessageBattle_SendBattleDetail_S", Value = 0x7123), XmlEnum("kMessageBattle_SendBattleDetail_S")]
		kMessageBattle_SendBattleDetail_S			= 0x7123,

		/// <summary>
		/// These non-PVP detail messages, 0x7124 and 0x7125, have numbers distinct from
		/// GetEnemyDetail at 0x711a and 0x711b, so the two flows never share an identifier.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_NONPVPGetEnemyDetail_C", Value = 0x7124), XmlEnum("kMessageBattle_NONPVPGetEnemyDetail_C")]
		kMessageBattle_NONPVPGetEnemyDetail_C		= 0x7124, // 获得敌方阵容信息(非pvp)
		[ProtoEnum(Name = "kMessageBattle_NONPVPSendEnemyDetail_S", Value = 0x7125), XmlEnum("kMessageBattle_NONPVPSendEnemyDetail_S")]
		kMessageBattle_NONPVPSendEnemyDetail_S		= 0x7125, // 发回敌方阵容信息(非pvp)

		[ProtoEnum(Name = "kMessageBattle_SaveEnemySoldierGroup_C", Value = 0x7126), XmlEnum("kMessageBattle_SaveEnemySoldierGroup_C")]
		kMessageBattle_SaveEnemySoldierGroup_C		= 0x7126, // 保存敌方上阵士兵组

		[ProtoEnum(Name = "kMessageBattle_GetRankList_C", Value = 0x7127), XmlEnum("kMessageBattle_GetRankList_C")]
		kMessageBattle_GetRankList_C				= 0x7127, // 请求排行榜信息
		[ProtoEnum(Name = "kMessageBattle_RetRankList_S", Value = 0x7128), XmlEnum("kMessageBattle_RetRankList_S")]
		kMessageBattle_RetRankList_S				= 0x7128, // 返回排行榜信息

		[ProtoEnum(Name = "kMessageBattle_GetSelfEVPInfo_C", Value = 0x7129), XmlEnum("kMessageBattle_GetSelfEVPInfo_C")]
		kMessageBattle_GetSelfEVPInfo_C				= 0x7129, // 请求自身EVP(EventPVP)副本信息
		[ProtoEnum(Name = "kMessageBattle_RetSelfEVPInfo_S", Value = 0x712a), XmlEnum("kMessageBattle_RetSelfEVPInfo_S")]
		kMessageBattle_RetSelfEVPInfo_S				= 0x712a, // 返回自身EVP(EventPVP)副本信息

		/// <summary>
		/// Both the start and the end members of this pair are _C names, and neither has an _S
		/// reply declared here.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_ReqStartNewEVP_C", Value = 0x712b), XmlEnum("kMessageBattle_ReqStartNewEVP_C")]
		kMessageBattle_ReqStartNewEVP_C				= 0x712b, // 请求开启新一轮副本
		[ProtoEnum(Name = "kMessageBattle_ReqEndNewEVP_C", Value = 0x712c), XmlEnum("kMessageBattle_ReqEndNewEVP_C")]
		kMessageBattle_ReqEndNewEVP_C				= 0x712c, // 请求结束当前副本

		/// <summary>
		/// 0x712D is 0x7100 + 45 = 28973.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_ReqAddEVPPlayer_C", Value = 0x712D), XmlEnum("kMessageBattle_ReqAddEVPPlayer_C")]
		kMessageBattle_ReqAddEVPPlayer_C			= 0x712D, // 请求添加EVP玩家

		[ProtoEnum(Name = "kMessageBattle_ReqStartFriEVP_C", Value = 0x712E), XmlEnum("kMessageBattle_ReqStartFriEVP_C")]
		kMessageBattle_ReqStartFriEVP_C				= 0x712E, // 请求快速开启副本
		[ProtoEnum(Name = "kMessageBattle_ReqEndFriEVP_C", Value = 0x712F), XmlEnum("kMessageBattle_ReqEndFriEVP_C")]
		kMessageBattle_ReqEndFriEVP_C				= 0x712F, // 请求快速结束副本

		[ProtoEnum(Name = "kMessageBattle_GetEVPAward_C", Value = 0x7130), XmlEnum("kMessageBattle_GetEVPAward_C")]
		kMessageBattle_GetEVPAward_C				= 0x7130, // 请求领取EVP副本奖励
		[ProtoEnum(Name = "kMessageBattle_RetEVPAward_S", Value = 0x7131), XmlEnum("kMessageBattle_RetEVPAward_S")]
		kMessageBattle_RetEVPAward_S				= 0x7131, // 返回EVP副本奖励

		/// <summary>
		/// The NonePVP attack members, 0x7132 and 0x7133, are numbered separately from AttackEnemy
		/// at 0x711c and 0x711d.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_NonePVPAttackEnemy_C", Value = 0x7132), XmlEnum("kMessageBattle_NonePVPAttackEnemy_C")]
		kMessageBattle_NonePVPAttackEnemy_C			= 0x7132,
		[ProtoEnum(Name = "kMessageBattle_NonePVPAttackEnemy_S", Value = 0x7133), XmlEnum("kMessageBattle_NonePVPAttackEnemy_S")]
		kMessageBattle_NonePVPAttackEnemy_S			= 0x7133,

		/// <summary>
		/// At 0x7134 this is the highest value in kBattle.
		/// </summary>
		[ProtoEnum(Name = "kMessageBattle_NonePVPAttackEnd_C", Value = 0x7134), XmlEnum("kMessageBattle_NonePVPAttackEnd_C")]
		kMessageBattle_NonePVPAttackEnd_C			= 0x7134,

	}

	/// <summary>
	/// This separate contract has a single member, 0x7001 (28673). That value lies below kBattle's
	/// first identifier, 0x7100, so the two enums share no value.
	/// </summary>
	[ProtoContract(Name = "kBattleTest")]
	[XmlType(TypeName = "kBattleTest")]
	public enum kBattleTest
	{
		// pvp
		[ProtoEnum(Name = "kMessageBattleTest_MatchPlayer_T", Value = 0x7001), XmlEnum("kMessageBattleTest_MatchPlayer_T")]
		kMessageBattleTest_MatchPlayer_T			= 0x7001,
	}
}
