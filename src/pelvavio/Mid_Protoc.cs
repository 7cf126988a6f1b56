/*
 * Declares four integer enumerations of message identifiers that protobuf-net and XmlSerializer
 * can both read, through paired attributes on each type and each member. For every member, the C#
 * name, the XmlEnum text and the ProtoEnum name are the same string, and the ProtoEnum Value
 * equals the assigned number, so these must be edited together. The types hold no state and run no
 * code; they only map names to fixed numbers. No number repeats across the four enums: kStore uses
 * 2601 to 2603, kItem 8960 to 8991, kMail 9473 to 9494 with a gap, and kStar 10752 to 10773.
 */
using ProtoBuf;
using System.Xml.Serialization;

namespace pelvavio
{
	namespace game
	{

		/// <summary>
		/// ProtoContract and XmlTypeAttribute both give the type the name kItem, so the name each
		/// serializer sees stays the same even if the C# type is renamed.
		/// </summary>
		[ProtoContract(Name = @"kItem")]
		[XmlTypeAttribute(TypeName = @"kItem")]
		public enum kItem
		{
			/// <summary>
			/// kItem members run without gaps from 8960 upward, one step each, 32 in all. A member
			/// added after the last one in the same pattern would take 8992.
			/// </summary>
			[XmlEnum("kMessageItem_GetPackInfo_C")]
			[ProtoEnum(Name = @"kMessageItem_GetPackInfo_C", Value = 8960)]
			kMessageItem_GetPackInfo_C = 8960,
			/// <summary>
			/// As with every member here, the number appears twice, in ProtoEnum Value and in the
			/// assignment. Changing one without the other leaves the two disagreeing.
			/// </summary>
			[XmlEnum("kMessageItem_PackInfoNoti_S")]
			[ProtoEnum(Name = @"kMessageItem_PackInfoNoti_S", Value = 8961)]
			kMessageItem_PackInfoNoti_S = 8961,
			[XmlEnum("kMessageItem_SellItem_C")]
			[ProtoEnum(Name = @"kMessageItem_SellItem_C", Value = 8962)]
			kMessageItem_SellItem_C = 8962,
			[XmlEnum("kMessageItem_OperatingEquip_C")]
			[ProtoEnum(Name = @"kMessageItem_OperatingEquip_C", Value = 8963)]
			kMessageItem_OperatingEquip_C = 8963,
			[XmlEnum("kMessageItem_MountEquip_C")]
			[ProtoEnum(Name = @"kMessageItem_MountEquip_C", Value = 8964)]
			kMessageItem_MountEquip_C = 8964,
			[XmlEnum("kMessageItem_EquipInfoNoti_S")]
			[ProtoEnum(Name = @"kMessageItem_EquipInfoNoti_S", Value = 8965)]
			kMessageItem_EquipInfoNoti_S = 8965,
			[XmlEnum("kMessageItem_TestAddAsset_C")]
			[ProtoEnum(Name = @"kMessageItem_TestAddAsset_C", Value = 8966)]
			kMessageItem_TestAddAsset_C = 8966,
			[XmlEnum("kMessageItem_EnhanceEquipment_C")]
			[ProtoEnum(Name = @"kMessageItem_EnhanceEquipment_C", Value = 8967)]
			kMessageItem_EnhanceEquipment_C = 8967,
			[XmlEnum("kMessageItem_GetEquipmentShopList_C")]
			[ProtoEnum(Name = @"kMessageItem_GetEquipmentShopList_C", Value = 8968)]
			kMessageItem_GetEquipmentShopList_C = 8968,
			[XmlEnum("kMessageItem_SendEquipmentShopList_S")]
			[ProtoEnum(Name = @"kMessageItem_SendEquipmentShopList_S", Value = 8969)]
			kMessageItem_SendEquipmentShopList_S = 8969,
			[XmlEnum("kMessageItem_RefreshEquipmentShopList_C")]
			[ProtoEnum(Name = @"kMessageItem_RefreshEquipmentShopList_C", Value = 8970)]
			kMessageItem_RefreshEquipmentShopList_C = 8970,
			[XmlEnum("kMessageItem_ClearEquipmentShopRefreshCD_C")]
			[ProtoEnum(Name = @"kMessageItem_ClearEquipmentShopRefreshCD_C", Value = 8971)]
			kMessageItem_ClearEquipmentShopRefreshCD_C = 8971,
			[XmlEnum("kMessageItem_GetEquipmentShopProducingInfo_C")]
			[ProtoEnum(Name = @"kMessageItem_GetEquipmentShopProducingInfo_C", Value = 8972)]
			kMessageItem_GetEquipmentShopProducingInfo_C = 8972,
			[XmlEnum("kMessageItem_ProduceEquipmentShopEquipment_C")]
			[ProtoEnum(Name = @"kMessageItem_ProduceEquipmentShopEquipment_C", Value = 8973)]
			kMessageItem_ProduceEquipmentShopEquipment_C = 8973,
			[XmlEnum("kMessageItem_SendEquipmentShopProducingInfo_S")]
			[ProtoEnum(Name = @"kMessageItem_SendEquipmentShopProducingInfo_S", Value = 8974)]
			kMessageItem_SendEquipmentShopProducingInfo_S = 8974,
			[XmlEnum("kMessageItem_ClearEquipmentShopProduceCD_C")]
			[ProtoEnum(Name = @"kMessageItem_ClearEquipmentShopProduceCD_C", Value = 8975)]
			kMessageItem_ClearEquipmentShopProduceCD_C = 8975,
			[XmlEnum("kMessageItem_GetEquipmentShopCD_C")]
			[ProtoEnum(Name = @"kMessageItem_GetEquipmentShopCD_C", Value = 8976)]
			kMessageItem_GetEquipmentShopCD_C = 8976,
			[XmlEnum("kMessageItem_SendEquipmentShopCD_S")]
			[ProtoEnum(Name = @"kMessageItem_SendEquipmentShopCD_S", Value = 8977)]
			kMessageItem_SendEquipmentShopCD_S = 8977,
			[XmlEnum("kMessageItem_ReceiveEquipmentShopEquipment_C")]
			[ProtoEnum(Name = @"kMessageItem_ReceiveEquipmentShopEquipment_C", Value = 8978)]
			kMessageItem_ReceiveEquipmentShopEquipment_C = 8978,
			[XmlEnum("kMessageItem_BuyEquipmentShop_C")]
			[ProtoEnum(Name = @"kMessageItem_BuyEquipmentShop_C", Value = 8979)]
			kMessageItem_BuyEquipmentShop_C = 8979,
			[XmlEnum("kMessageItem_GetEquipmentShopCount_C")]
			[ProtoEnum(Name = @"kMessageItem_GetEquipmentShopCount_C", Value = 8980)]
			kMessageItem_GetEquipmentShopCount_C = 8980,
			[XmlEnum("kMessageItem_SendBuyEquipmentShopCount_S")]
			[ProtoEnum(Name = @"kMessageItem_SendBuyEquipmentShopCount_S", Value = 8981)]
			kMessageItem_SendBuyEquipmentShopCount_S = 8981,
			/// <summary>
			/// The avatar-named members continue the same unbroken run from 8982, so any insertion
			/// in the middle would shift nothing automatically; every value is written out
			/// explicitly.
			/// </summary>
			[XmlEnum("kMessageItem_OperatingAvatar_C")]
			[ProtoEnum(Name = @"kMessageItem_OperatingAvatar_C", Value = 8982)]
			kMessageItem_OperatingAvatar_C = 8982,
			[XmlEnum("kMessageItem_GetAvatarList_C")]
			[ProtoEnum(Name = @"kMessageItem_GetAvatarList_C", Value = 8983)]
			kMessageItem_GetAvatarList_C = 8983,
			[XmlEnum("kMessageItem_SendAvatarList_S")]
			[ProtoEnum(Name = @"kMessageItem_SendAvatarList_S", Value = 8984)]
			kMessageItem_SendAvatarList_S = 8984,
			[XmlEnum("kMessageItem_GetEquipedAvatarList_C")]
			[ProtoEnum(Name = @"kMessageItem_GetEquipedAvatarList_C", Value = 8985)]
			kMessageItem_GetEquipedAvatarList_C = 8985,
			[XmlEnum("kMessageItem_SendEquipedAvatarList_S")]
			[ProtoEnum(Name = @"kMessageItem_SendEquipedAvatarList_S", Value = 8986)]
			kMessageItem_SendEquipedAvatarList_S = 8986,
			[XmlEnum("kMessageItem_ChangeAvatarStatus_C")]
			[ProtoEnum(Name = @"kMessageItem_ChangeAvatarStatus_C", Value = 8987)]
			kMessageItem_ChangeAvatarStatus_C = 8987,
			[XmlEnum("kMessageItem_BuyAvatar_C")]
			[ProtoEnum(Name = @"kMessageItem_BuyAvatar_C", Value = 8988)]
			kMessageItem_BuyAvatar_C = 8988,
			[XmlEnum("kMessageItem_GetTokenCupRewardList_C")]
			[ProtoEnum(Name = @"kMessageItem_GetTokenCupRewardList_C", Value = 8989)]
			kMessageItem_GetTokenCupRewardList_C = 8989,
			[XmlEnum("kMessageItem_SendTokenCupRewardList_S")]
			[ProtoEnum(Name = @"kMessageItem_SendTokenCupRewardList_S", Value = 8990)]
			kMessageItem_SendTokenCupRewardList_S = 8990,
			/// <summary>
			/// This is the highest kItem value: 8960 plus 31 steps gives 8991 for the 32nd member.
			/// </summary>
			[XmlEnum("kMessageItem_TakeCupReward_C")]
			[ProtoEnum(Name = @"kMessageItem_TakeCupReward_C", Value = 8991)]
			kMessageItem_TakeCupReward_C = 8991,
		}
		/// <summary>
		/// kMail's numbers are not contiguous. 9473 through 9481 are assigned, 9482 through 9488
		/// are unused, and the list resumes at 9489.
		/// </summary>
		[ProtoContract(Name = @"kMail")]
		[XmlTypeAttribute(TypeName = @"kMail")]
		public enum kMail
		{
			/// <summary>
			/// No member takes 9472, so casting 9472 to kMail yields a value that matches no
			/// member, and Enum.IsDefined reports false for it.
			/// </summary>
			[XmlEnum("kMessageMail_SendToRecv_S")]
			[ProtoEnum(Name = @"kMessageMail_SendToRecv_S", Value = 9473)]
			kMessageMail_SendToRecv_S = 9473,
			[XmlEnum("kMessageMail_SendToAll_S")]
			[ProtoEnum(Name = @"kMessageMail_SendToAll_S", Value = 9474)]
			kMessageMail_SendToAll_S = 9474,
			[XmlEnum("kMessageMail_GetAllMail_C")]
			[ProtoEnum(Name = @"kMessageMail_GetAllMail_C", Value = 9475)]
			kMessageMail_GetAllMail_C = 9475,
			[XmlEnum("kMessageMail_GetAllMail_S")]
			[ProtoEnum(Name = @"kMessageMail_GetAllMail_S", Value = 9476)]
			kMessageMail_GetAllMail_S = 9476,
			[XmlEnum("kMessageMail_ReadMail_C")]
			[ProtoEnum(Name = @"kMessageMail_ReadMail_C", Value = 9477)]
			kMessageMail_ReadMail_C = 9477,
			[XmlEnum("kMessageMail_ReadMail_S")]
			[ProtoEnum(Name = @"kMessageMail_ReadMail_S", Value = 9478)]
			kMessageMail_ReadMail_S = 9478,
			[XmlEnum("kMessageMail_DelMail_C")]
			[ProtoEnum(Name = @"kMessageMail_DelMail_C", Value = 9479)]
			kMessageMail_DelMail_C = 9479,
			[XmlEnum("kMessageMail_DelMail_S")]
			[ProtoEnum(Name = @"kMessageMail_DelMail_S", Value = 9480)]
			kMessageMail_DelMail_S = 9480,
			/// <summary>
			/// This closes the first run of nine kMail members, 9473 through 9481.
			/// </summary>
			[XmlEnum("kMessageMail_GetReward_C")]
			[ProtoEnum(Name = @"kMessageMail_GetReward_C", Value = 9481)]
			kMessageMail_GetReward_C = 9481,
			/// <summary>
			/// This starts the second run of six members at 9489, after the seven unused numbers
			/// 9482 to 9488. A new member placed in that gap would not collide with existing
			/// values.
			/// </summary>
			[XmlEnum("kMessageMail_NewMail_S")]
			[ProtoEnum(Name = @"kMessageMail_NewMail_S", Value = 9489)]
			kMessageMail_NewMail_S = 9489,
			/// <summary>
			/// The GM members come in pairs whose names differ only in the trailing letter and
			/// whose numbers are consecutive: 9490 with 9491, then 9492 with 9493.
			/// </summary>
			[XmlEnum("kMessageMail_GM_AddGlobalMail_C")]
			[ProtoEnum(Name = @"kMessageMail_GM_AddGlobalMail_C", Value = 9490)]
			kMessageMail_GM_AddGlobalMail_C = 9490,
			[XmlEnum("kMessageMail_GM_AddGlobalMail_S")]
			[ProtoEnum(Name = @"kMessageMail_GM_AddGlobalMail_S", Value = 9491)]
			kMessageMail_GM_AddGlobalMail_S = 9491,
			[XmlEnum("kMessageMail_GM_SendMail_C")]
			[ProtoEnum(Name = @"kMessageMail_GM_SendMail_C", Value = 9492)]
			kMessageMail_GM_SendMail_C = 9492,
			[XmlEnum("kMessageMail_GM_SendMail_S")]
			[ProtoEnum(Name = @"kMessageMail_GM_SendMail_S", Value = 9493)]
			kMessageMail_GM_SendMail_S = 9493,
			/// <summary>
			/// 9494 is the highest kMail value, and no member in this enum has the same name with
			/// the other suffix.
			/// </summary>
			[XmlEnum("kMessageMail_UnreadCount_S")]
			[ProtoEnum(Name = @"kMessageMail_UnreadCount_S", Value = 9494)]
			kMessageMail_UnreadCount_S = 9494,
		}
		/// <summary>
		/// kStar is contiguous from 10752 to 10773, 22 members with no gaps. Its type name is fixed
		/// for both serializers, as with the other enums.
		/// </summary>
		[ProtoContract(Name = @"kStar")]
		[XmlTypeAttribute(TypeName = @"kStar")]
		public enum kStar
		{
			[XmlEnum("kMessageStar_GetStarMapInfo_C")]
			[ProtoEnum(Name = @"kMessageStar_GetStarMapInfo_C", Value = 10752)]
			kMessageStar_GetStarMapInfo_C = 10752,
			[XmlEnum("kMessageStar_GetStarMapInfo_S")]
			[ProtoEnum(Name = @"kMessageStar_GetStarMapInfo_S", Value = 10753)]
			kMessageStar_GetStarMapInfo_S = 10753,
			[XmlEnum("kMessageStar_EditStarBoss_C")]
			[ProtoEnum(Name = @"kMessageStar_EditStarBoss_C", Value = 10754)]
			kMessageStar_EditStarBoss_C = 10754,
			[XmlEnum("kMessageStar_UpgradeScienceLv_C")]
			[ProtoEnum(Name = @"kMessageStar_UpgradeScienceLv_C", Value = 10755)]
			kMessageStar_UpgradeScienceLv_C = 10755,
			[XmlEnum("kMessageStar_ScienceUpgradeInfo_S")]
			[ProtoEnum(Name = @"kMessageStar_ScienceUpgradeInfo_S", Value = 10756)]
			kMessageStar_ScienceUpgradeInfo_S = 10756,
			[XmlEnum("kMessageStar_StartBossMission_C")]
			[ProtoEnum(Name = @"kMessageStar_StartBossMission_C", Value = 10757)]
			kMessageStar_StartBossMission_C = 10757,
			[XmlEnum("kMessageStar_BossMissionInfo_S")]
			[ProtoEnum(Name = @"kMessageStar_BossMissionInfo_S", Value = 10758)]
			kMessageStar_BossMissionInfo_S = 10758,
			[XmlEnum("kMessageStar_OpenNewBoss_C")]
			[ProtoEnum(Name = @"kMessageStar_OpenNewBoss_C", Value = 10759)]
			kMessageStar_OpenNewBoss_C = 10759,
			[XmlEnum("kMessageStar_StarProduceChangeInfo_S")]
			[ProtoEnum(Name = @"kMessageStar_StarProduceChangeInfo_S", Value = 10760)]
			kMessageStar_StarProduceChangeInfo_S = 10760,
			[XmlEnum("kMessageStar_GetStarProduceStatusChange_C")]
			[ProtoEnum(Name = @"kMessageStar_GetStarProduceStatusChange_C", Value = 10761)]
			kMessageStar_GetStarProduceStatusChange_C = 10761,
			[XmlEnum("kMessageStar_OpenNewStar_C")]
			[ProtoEnum(Name = @"kMessageStar_OpenNewStar_C", Value = 10762)]
			kMessageStar_OpenNewStar_C = 10762,
			[XmlEnum("kMessageStar_ResetProduceState_C")]
			[ProtoEnum(Name = @"kMessageStar_ResetProduceState_C", Value = 10763)]
			kMessageStar_ResetProduceState_C = 10763,
			[XmlEnum("kMessageStar_AcceBossMission_C")]
			[ProtoEnum(Name = @"kMessageStar_AcceBossMission_C", Value = 10764)]
			kMessageStar_AcceBossMission_C = 10764,
			[XmlEnum("kMessageStar_AcceUpgradeScienceLevel_C")]
			[ProtoEnum(Name = @"kMessageStar_AcceUpgradeScienceLevel_C", Value = 10765)]
			kMessageStar_AcceUpgradeScienceLevel_C = 10765,
			[XmlEnum("kMessageStar_UnlockStarScene_C")]
			[ProtoEnum(Name = @"kMessageStar_UnlockStarScene_C", Value = 10766)]
			kMessageStar_UnlockStarScene_C = 10766,
			[XmlEnum("kMessageStar_ChangeStarScene_C")]
			[ProtoEnum(Name = @"kMessageStar_ChangeStarScene_C", Value = 10767)]
			kMessageStar_ChangeStarScene_C = 10767,
			[XmlEnum("kMessageStar_FinishBossMission_C")]
			[ProtoEnum(Name = @"kMessageStar_FinishBossMission_C", Value = 10768)]
			kMessageStar_FinishBossMission_C = 10768,
			[XmlEnum("kMessageStar_BuyBossMissionSlot_C")]
			[ProtoEnum(Name = @"kMessageStar_BuyBossMissionSlot_C", Value = 10769)]
			kMessageStar_BuyBossMissionSlot_C = 10769,
			[XmlEnum("kMessageStar_GetBossMissionInfo_C")]
			[ProtoEnum(Name = @"kMessageStar_GetBossMissionInfo_C", Value = 10770)]
			kMessageStar_GetBossMissionInfo_C = 10770,
			[XmlEnum("kMessageStar_GetSingleBossInfo_C")]
			[ProtoEnum(Name = @"kMessageStar_GetSingleBossInfo_C", Value = 10771)]
			kMessageStar_GetSingleBossInfo_C = 10771,
			[XmlEnum("kMessageStar_PushSingleBossInfo_S")]
			[ProtoEnum(Name = @"kMessageStar_PushSingleBossInfo_S", Value = 10772)]
			kMessageStar_PushSingleBossInfo_S = 10772,
			/// <summary>
			/// This is the highest kStar number, 10773, so the next free number after the run is
			/// 10774.
			/// </summary>
			[XmlEnum("kMessageStar_StartTuhaoBossMission_C")]
			[ProtoEnum(Name = @"kMessageStar_StartTuhaoBossMission_C", Value = 10773)]
			kMessageStar_StartTuhaoBossMission_C = 10773,
		}
		/// <summary>
		/// kStore holds the smallest numbers in this file: three members, 2601 to 2603.
		/// </summary>
		[ProtoContract(Name = @"kStore")]
		[XmlTypeAttribute(TypeName = @"kStore")]
		public enum kStore
		{
			[XmlEnum("kMessageStore_GetAllInfo_C")]
			[ProtoEnum(Name = @"kMessageStore_GetAllInfo_C", Value = 2601)]
			kMessageStore_GetAllInfo_C = 2601,
			/// <summary>
			/// This member's name spells store in lower case, unlike its neighbours, and the
			/// XmlEnum and ProtoEnum names copy that spelling. Any lookup by name must match it
			/// exactly, and changing the case in only one place would make the name forms disagree.
			/// </summary>
			[XmlEnum("kMessagestore_GetAllInfo_S")]
			[ProtoEnum(Name = @"kMessagestore_GetAllInfo_S", Value = 2602)]
			kMessagestore_GetAllInfo_S = 2602,
			/// <summary>
			/// This member and kItem's kMessageItem_SellItem_C at 8962 share a name ending but are
			/// separate numbers in separate enums, so one cannot be cast to the other by value.
			/// </summary>
			[XmlEnum("kMessageStore_SellItem_C")]
			[ProtoEnum(Name = @"kMessageStore_SellItem_C", Value = 2603)]
			kMessageStore_SellItem_C = 2603,
		}
	}
}
