/*
 * Declares three message-id enumerations: kChar, kCopy and kHome. Every member carries a fixed
 * integer plus protobuf-net and XmlSerializer attributes that repeat the member's own name and
 * number. The ProtoEnum Value is the number protobuf-net maps to the member, and XmlEnum fixes the
 * text XmlSerializer uses. Both formats therefore stay tied to these attributes rather than to the
 * C# identifier alone. The three enums use ranges that do not overlap (kChar 8455 to 8510, kHome
 * 8704 to 8743, kCopy 9216 to 9221), and each range has holes where no member is defined.
 */
using ProtoBuf;

namespace pelvavio.game
{
	/// <summary>
	/// ProtoContract Name and XmlType TypeName both spell out kChar, which is the name protobuf-net
	/// and XmlSerializer use for this enum. Renaming the C# enum alone leaves that serialized name
	/// as kChar.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"kChar")]
    [global::System.Xml.Serialization.XmlType(TypeName="kChar")]
	public enum kChar
	{
	/// <summary>
	/// Each member states its number twice, in ProtoEnum Value and in the C# initializer, and its
	/// name three times. Every member in this file keeps them equal, so the number carried in a
	/// message is the number the code compares against. kChar starts at 8455, not at zero, so
	/// default(kChar), which is 0, names no member.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_DuplicateLoginNoti_S", Value=8455)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_DuplicateLoginNoti_S")]kMessageChar_DuplicateLoginNoti_S = 8455,
	/// <summary>
	/// XmlEnum makes XmlSerializer write and read exactly this text for the member. Renaming the C#
	/// identifier alone therefore changes neither the XML form nor the ProtoEnum Name.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_AssetChangeNoti_S", Value=8456)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_AssetChangeNoti_S")]kMessageChar_AssetChangeNoti_S = 8456,
	/// <summary>
	/// GetProfessionInfo uses two consecutive numbers: 8457 for the _C form and 8458 for the _S
	/// form. GetMonsterInfo (8463, 8464), Guide (8480, 8481) and Setting (8482, 8483) follow the
	/// same adjacent pattern. EquipSkill_C and EquipExSkill_C have no _S member at all.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_GetProfessionInfo_C", Value=8457)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_GetProfessionInfo_C")]kMessageChar_GetProfessionInfo_C = 8457,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_GetProfessionInfo_S", Value=8458)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_GetProfessionInfo_S")]kMessageChar_GetProfessionInfo_S = 8458,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_EquipSkill_C", Value=8459)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_EquipSkill_C")]kMessageChar_EquipSkill_C = 8459,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_EquipExSkill_C", Value=8460)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_EquipExSkill_C")]kMessageChar_EquipExSkill_C = 8460,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ExchangeProfession_C", Value=8461)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ExchangeProfession_C")]kMessageChar_ExchangeProfession_C = 8461,
	/// <summary>
	/// Values 8455 through 8465 run without a hole, so any member added to this block must take a
	/// number outside it.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_TestResetAccount_C", Value=8462)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_TestResetAccount_C")]kMessageChar_TestResetAccount_C = 8462,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_GetMonsterInfo_C", Value=8463)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_GetMonsterInfo_C")]kMessageChar_GetMonsterInfo_C = 8463,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_GetMonsterInfo_S", Value=8464)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_GetMonsterInfo_S")]kMessageChar_GetMonsterInfo_S = 8464,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_MonsterLevelUp_C", Value=8465)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_MonsterLevelUp_C")]kMessageChar_MonsterLevelUp_C = 8465,
	/// <summary>
	/// Guide_C jumps from the previous 8465 to 8480. Numbers 8466 through 8479 are used by no kChar
	/// member, so a new member placed there would not clash with an existing value in this enum.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_Guide_C", Value=8480)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_Guide_C")]kMessageChar_Guide_C = 8480,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_Guide_S", Value=8481)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_Guide_S")]kMessageChar_Guide_S = 8481,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_Setting_C", Value=8482)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_Setting_C")]kMessageChar_Setting_C = 8482,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_Setting_S", Value=8483)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_Setting_S")]kMessageChar_Setting_S = 8483,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_SetSelfPattern_C", Value=8484)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_SetSelfPattern_C")]kMessageChar_SetSelfPattern_C = 8484,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqDiamondShop_C", Value=8485)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqDiamondShop_C")]kMessageChar_ReqDiamondShop_C = 8485,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqChangeName_C", Value=8486)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqChangeName_C")]kMessageChar_ReqChangeName_C = 8486,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqGetQuestInfo_C", Value=8487)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqGetQuestInfo_C")]kMessageChar_ReqGetQuestInfo_C = 8487,
	/// <summary>
	/// The identifier and both attribute strings share the spelling
	/// kMessageCHar_PushGetQuestinfo_S. Code, XML and schema that refer to it must use this exact
	/// casing, or they will name no member.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageCHar_PushGetQuestinfo_S", Value=8488)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageCHar_PushGetQuestinfo_S")]kMessageCHar_PushGetQuestinfo_S = 8488,
	/// <summary>
	/// ReqGetNewQuest_C, ReqUpdateQuest_C and ReqFinishQuest_C take 8489 to 8491 in a row, with no
	/// _S member between them.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqGetNewQuest_C", Value=8489)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqGetNewQuest_C")]kMessageChar_ReqGetNewQuest_C = 8489,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqUpdateQuest_C", Value=8490)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqUpdateQuest_C")]kMessageChar_ReqUpdateQuest_C = 8490,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqFinishQuest_C", Value=8491)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqFinishQuest_C")]kMessageChar_ReqFinishQuest_C = 8491,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqLimitRaidInfo_C", Value=8492)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqLimitRaidInfo_C")]kMessageChar_ReqLimitRaidInfo_C = 8492,
	/// <summary>
	/// From ReqLimitRaidInfo_C at 8492 up to PushPlayerSearch_C at 8505, Req and Push names come in
	/// adjacent pairs. Both members of each pair end in _C, so the suffix alone does not tell the
	/// two apart. By contrast, the quest pair at 8487 and 8488 ends its Push member in _S.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_PushLimitRaidInfo_C", Value=8493)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_PushLimitRaidInfo_C")]kMessageChar_PushLimitRaidInfo_C = 8493,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqFriendBaseInfo_C", Value=8494)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqFriendBaseInfo_C")]kMessageChar_ReqFriendBaseInfo_C = 8494,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_PushFriendBaseInfo_C", Value=8495)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_PushFriendBaseInfo_C")]kMessageChar_PushFriendBaseInfo_C = 8495,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqFriendList_C", Value=8496)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqFriendList_C")]kMessageChar_ReqFriendList_C = 8496,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_PushFriendList_C", Value=8497)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_PushFriendList_C")]kMessageChar_PushFriendList_C = 8497,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqFriendRequireList_C", Value=8498)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqFriendRequireList_C")]kMessageChar_ReqFriendRequireList_C = 8498,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_PushFriendRequireList_C", Value=8499)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_PushFriendRequireList_C")]kMessageChar_PushFriendRequireList_C = 8499,
	/// <summary>
	/// ReqFriendRequire_C at 8500 and ReqFriendRequireAccept_C at 8501 have no Push member after
	/// them, which breaks the Req then Push alternation of the neighbouring values.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqFriendRequire_C", Value=8500)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqFriendRequire_C")]kMessageChar_ReqFriendRequire_C = 8500,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqFriendRequireAccept_C", Value=8501)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqFriendRequireAccept_C")]kMessageChar_ReqFriendRequireAccept_C = 8501,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqOtherPlayerInfo_C", Value=8502)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqOtherPlayerInfo_C")]kMessageChar_ReqOtherPlayerInfo_C = 8502,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_PushOtherPlayerInfo_C", Value=8503)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_PushOtherPlayerInfo_C")]kMessageChar_PushOtherPlayerInfo_C = 8503,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqPlayerSearch_C", Value=8504)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqPlayerSearch_C")]kMessageChar_ReqPlayerSearch_C = 8504,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_PushPlayerSearch_C", Value=8505)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_PushPlayerSearch_C")]kMessageChar_PushPlayerSearch_C = 8505,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqDelPlayer_C", Value=8506)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqDelPlayer_C")]kMessageChar_ReqDelPlayer_C = 8506,
	/// <summary>
	/// ReqDelPlayer_C (8506) and ReqOpenFunc_C (8507) are single members with no paired partner.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqOpenFunc_C", Value=8507)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqOpenFunc_C")]kMessageChar_ReqOpenFunc_C = 8507,
	/// <summary>
	/// ReqFriendStar_C 8508 and RetFriendStar_S 8509 pair a Req name with a Ret name. kCopy uses
	/// the same naming for ReqStarCopy_C and RetStarCopy_S.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_ReqFriendStar_C", Value=8508)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_ReqFriendStar_C")]kMessageChar_ReqFriendStar_C = 8508,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_RetFriendStar_S", Value=8509)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_RetFriendStar_S")]kMessageChar_RetFriendStar_S = 8509,
	/// <summary>
	/// PushFuncAlert_S at 8510 is the highest kChar value and the last member. It has no trailing
	/// comma, so a member appended after it needs a comma added on this line first.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageChar_PushFuncAlert_S", Value=8510)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageChar_PushFuncAlert_S")]kMessageChar_PushFuncAlert_S = 8510
	}
	 
	/// <summary>
	/// As with kChar, the ProtoContract and XmlType names fix the serialized name of this enum as
	/// kCopy, independent of the C# identifier.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"kCopy")]
    [global::System.Xml.Serialization.XmlType(TypeName="kCopy")]
	public enum kCopy
	{
			
	/// <summary>
	/// kCopy starts at 9216, well above the kChar and kHome ranges. default(kCopy), which is 0,
	/// names no member.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageCopy_GetCopyInfo_C", Value=9216)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageCopy_GetCopyInfo_C")]kMessageCopy_GetCopyInfo_C = 9216,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageCopy_GetCopyInfo_S", Value=9217)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageCopy_GetCopyInfo_S")]kMessageCopy_GetCopyInfo_S = 9217,
	/// <summary>
	/// DoneCopy_C is 9219, so 9218 is skipped and belongs to no kCopy member. A value of 9218 cast
	/// to kCopy would match none of the names here.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageCopy_DoneCopy_C", Value=9219)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageCopy_DoneCopy_C")]kMessageCopy_DoneCopy_C = 9219,
	/// <summary>
	/// ReqStarCopy_C 9220 and RetStarCopy_S 9221 sit on adjacent numbers, like GetCopyInfo_C 9216
	/// and GetCopyInfo_S 9217.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageCopy_ReqStarCopy_C", Value=9220)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageCopy_ReqStarCopy_C")]kMessageCopy_ReqStarCopy_C = 9220,
	/// <summary>
	/// RetStarCopy_S at 9221 is the highest kCopy value. As the last member it has no trailing
	/// comma, which a later addition must supply.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageCopy_RetStarCopy_S", Value=9221)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageCopy_RetStarCopy_S")]kMessageCopy_RetStarCopy_S = 9221
	}
	 
	/// <summary>
	/// The ProtoContract and XmlType names fix the serialized name of this enum as kHome. Its
	/// values lie between the kChar and kCopy ranges.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"kHome")]
    [global::System.Xml.Serialization.XmlType(TypeName="kHome")]
	public enum kHome
	{
			
	/// <summary>
	/// GetHomeInfo_C at 8704 is the lowest kHome value. 8705 is skipped, so the next member is
	/// 8706.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_GetHomeInfo_C", Value=8704)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_GetHomeInfo_C")]kMessageHome_GetHomeInfo_C = 8704,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_BuildBaseInfoNoti_S", Value=8706)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_BuildBaseInfoNoti_S")]kMessageHome_BuildBaseInfoNoti_S = 8706,
	/// <summary>
	/// BuildNewBuild_C is 8707, but BuildNewBuild_S is far away at 8727. The _C and _S forms of one
	/// name are not always adjacent, so values must be looked up here rather than computed by
	/// offset from a partner.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_BuildNewBuild_C", Value=8707)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_BuildNewBuild_C")]kMessageHome_BuildNewBuild_C = 8707,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_MoveBuildToNewPos_C", Value=8708)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_MoveBuildToNewPos_C")]kMessageHome_MoveBuildToNewPos_C = 8708,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_LevelUpBuild_C", Value=8709)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_LevelUpBuild_C")]kMessageHome_LevelUpBuild_C = 8709,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_CollectBuild_C", Value=8710)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_CollectBuild_C")]kMessageHome_CollectBuild_C = 8710,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_SpeedUpBuilding_C", Value=8711)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_SpeedUpBuilding_C")]kMessageHome_SpeedUpBuilding_C = 8711,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_EditMoveBuild_C", Value=8712)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_EditMoveBuild_C")]kMessageHome_EditMoveBuild_C = 8712,
	/// <summary>
	/// Noti_S members such as BuildCDQueueNoti_S at 8713 are interleaved with _C members in number
	/// order rather than grouped in their own block.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_BuildCDQueueNoti_S", Value=8713)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_BuildCDQueueNoti_S")]kMessageHome_BuildCDQueueNoti_S = 8713,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_CancelBuildCD_C", Value=8714)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_CancelBuildCD_C")]kMessageHome_CancelBuildCD_C = 8714,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_DefendMonster_C", Value=8715)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_DefendMonster_C")]kMessageHome_DefendMonster_C = 8715,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_DefendCapsuleMonster_C", Value=8716)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_DefendCapsuleMonster_C")]kMessageHome_DefendCapsuleMonster_C = 8716,
	/// <summary>
	/// GetComposeEquipInfo_C 8717 is followed by ComposeEquipInfoNoti_S 8718. The _S partner here
	/// uses a Noti name rather than repeating Get.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_GetComposeEquipInfo_C", Value=8717)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_GetComposeEquipInfo_C")]kMessageHome_GetComposeEquipInfo_C = 8717,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_ComposeEquipInfoNoti_S", Value=8718)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_ComposeEquipInfoNoti_S")]kMessageHome_ComposeEquipInfoNoti_S = 8718,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_ComposeEquip_C", Value=8719)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_ComposeEquip_C")]kMessageHome_ComposeEquip_C = 8719,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_ReceiveComposeEquip_C", Value=8720)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_ReceiveComposeEquip_C")]kMessageHome_ReceiveComposeEquip_C = 8720,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_ClearComposeCD_C", Value=8721)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_ClearComposeCD_C")]kMessageHome_ClearComposeCD_C = 8721,
	/// <summary>
	/// DecomposeEquipment_C 8722 and DecomposeEquipmentNoti_S 8723 are adjacent. This closes the
	/// contiguous run from 8706 to 8723.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_DecomposeEquipment_C", Value=8722)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_DecomposeEquipment_C")]kMessageHome_DecomposeEquipment_C = 8722,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_DecomposeEquipmentNoti_S", Value=8723)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_DecomposeEquipmentNoti_S")]kMessageHome_DecomposeEquipmentNoti_S = 8723,
	/// <summary>
	/// HomeSceneInfo_S is 8725, so 8724 is skipped. Together with 8705, these are the only two
	/// holes between 8704 and 8743 in kHome.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_HomeSceneInfo_S", Value=8725)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_HomeSceneInfo_S")]kMessageHome_HomeSceneInfo_S = 8725,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_SetDefaultScene_C", Value=8726)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_SetDefaultScene_C")]kMessageHome_SetDefaultScene_C = 8726,
	/// <summary>
	/// BuildNewBuild_S at 8727 is the distant partner of BuildNewBuild_C at 8707.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_BuildNewBuild_S", Value=8727)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_BuildNewBuild_S")]kMessageHome_BuildNewBuild_S = 8727,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_GetSnorchInfo_C", Value=8728)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_GetSnorchInfo_C")]kMessageHome_GetSnorchInfo_C = 8728,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_SnorchInfoNoti_S", Value=8729)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_SnorchInfoNoti_S")]kMessageHome_SnorchInfoNoti_S = 8729,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_CollectSnorch_C", Value=8730)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_CollectSnorch_C")]kMessageHome_CollectSnorch_C = 8730,
	/// <summary>
	/// GetNebulaeAreaList_C 8731 and SendNebulaeAreaList_S 8732 begin a Get then Send pattern on
	/// adjacent numbers. NovelFragmentCount (8734, 8735), SurveyAnswers (8738, 8739), AreaAward
	/// (8740, 8741) and AreaAwardInfo (8742, 8743) repeat it.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_GetNebulaeAreaList_C", Value=8731)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_GetNebulaeAreaList_C")]kMessageHome_GetNebulaeAreaList_C = 8731,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_SendNebulaeAreaList_S", Value=8732)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_SendNebulaeAreaList_S")]kMessageHome_SendNebulaeAreaList_S = 8732,
	/// <summary>
	/// OpenNebulaeArea_C at 8733 sits between two Get/Send pairs and has no _S partner.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_OpenNebulaeArea_C", Value=8733)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_OpenNebulaeArea_C")]kMessageHome_OpenNebulaeArea_C = 8733,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_GetNovelFragmentCount_C", Value=8734)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_GetNovelFragmentCount_C")]kMessageHome_GetNovelFragmentCount_C = 8734,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_SendNovelFragmentCount_S", Value=8735)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_SendNovelFragmentCount_S")]kMessageHome_SendNovelFragmentCount_S = 8735,
	/// <summary>
	/// SendAnnouncement_S at 8736 and AnswerSurveyQuestion_C at 8737 are single members with no
	/// partner.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_SendAnnouncement_S", Value=8736)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_SendAnnouncement_S")]kMessageHome_SendAnnouncement_S = 8736,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_AnswerSurveyQuestion_C", Value=8737)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_AnswerSurveyQuestion_C")]kMessageHome_AnswerSurveyQuestion_C = 8737,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_GetSurveyAnswers_C", Value=8738)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_GetSurveyAnswers_C")]kMessageHome_GetSurveyAnswers_C = 8738,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_SendSurveyAnswers_S", Value=8739)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_SendSurveyAnswers_S")]kMessageHome_SendSurveyAnswers_S = 8739,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_GetAreaAward_C", Value=8740)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_GetAreaAward_C")]kMessageHome_GetAreaAward_C = 8740,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_SendAreaAward_S", Value=8741)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_SendAreaAward_S")]kMessageHome_SendAreaAward_S = 8741,
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_GetAreaAwardInfo_C", Value=8742)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_GetAreaAwardInfo_C")]kMessageHome_GetAreaAwardInfo_C = 8742,
	/// <summary>
	/// SendAreaAwardInfo_S at 8743 is the highest kHome value and the last member. It has no
	/// trailing comma, so a member appended after it needs one added here.
	/// </summary>
	[global::ProtoBuf.ProtoEnum(Name=@"kMessageHome_SendAreaAwardInfo_S", Value=8743)]
	[global::System.Xml.Serialization.XmlEnum(@"kMessageHome_SendAreaAwardInfo_S")]kMessageHome_SendAreaAwardInfo_S = 8743
	}
	
  			
}
