// ===================================================
// 框架常数定义
// ME.Consts.cs
// ===================================================

using UnityEngine;
using pelvavio;

namespace ME
{
	/// <summary>
	/// 集中常量定义，方便管理，避免出现魔法数字
	/// </summary>
	public static class Consts
	{
		// 游戏地图坐标系使用另一条扩展序列
		public const float OLD_WATER_HEIGHT_FIX = -23.9f;
		/// <summary>
		/// Each value here is a compile-time const, which C# copies into every caller when it is
		/// built, so a changed value only reaches code that is rebuilt against it.
		/// </summary>
		public const float DEFAULT_WATER_HEIGHT = -5f;
		public const float WorldExtension = 100f;
		/// <summary>
		/// An enum const like this one can also be used as a default parameter value or a switch
		/// case label.
		/// </summary>
		public const Profession DefaultClass = Profession.enmProfession_Warrior;
		
		/// <summary>
		/// The four priorities are ordered 1200 &gt; 1100 &gt; 900 &gt; 800, which leaves gaps for
		/// levels in between.
		/// </summary>
		public const int HighestPriority = 1200;
		public const int HighPriority = 1100;
		public const int LowPriority = 900;
		/// <summary>
		/// 0800 is a decimal literal in C#, because a leading zero does not mean octal, so
		/// LowestPriority is 800.
		/// </summary>
		public const int LowestPriority = 0800;
		
		public const int SkirmishVersion = 0;
		public const int AllStars = 3;
		
		public const int BatchedObjectLoad = 6;
		public const int PlaygroundSceneId = 1;
		public const int MaxSpellSlots = 5;
		public const int MaxBossSlots = 3;
		public const int ExpandCellsOffset = 40;
		/// <summary>
		/// Unlike the consts, this is a mutable static field. LayerMask.NameToLayer fills it at
		/// runtime when the class is first initialized, and reading a const does not trigger that.
		/// NameToLayer gives -1 if no layer has this name.
		/// </summary>
		public static int SelectableSceneCollider = LayerMask.NameToLayer("SelectableSceneCollider");
		
		// entity identity
		public const int NullId = -1;
		/// <summary>
		/// SelfId and NewId are both 0, so comparing an id against one of them cannot tell the two
		/// meanings apart. NullId is -1, distinct from every other id constant here.
		/// </summary>
		public const int SelfId = 0;
		public const int EnemyId = 1;
		public const int NewId = 0;
		public const int NullActorId = 162; 
		
		// battle	
		public const float DefaultShotSize = 2f;
		/// <summary>
		/// DefaultFxTime and CombatTime share the value 6, and CombatTimeInt and RevalidateTime are
		/// each half of that, at 3.
		/// </summary>
		public const float DefaultFxTime = 6f;
		public const int DefaultFxLimit = 3;
		public const float CombatTime = 6f;
		public const float CombatTimeInt = 3f;
		public const float RevalidateTime = 3f;
		// attributes
		public const float DefaultEnergy = 100f;
		/// <summary>
		/// DefaultEnergy and SpecialMax are separate constants that happen to share the value 100,
		/// so changing one leaves the other as it is.
		/// </summary>
		public const float SpecialMax = 100f;
		public const float DefaultCrossFade = 0.25f;
		public const float IgnoreAnimation = 0.15f;
		
		
		/// <summary>
		/// All three recovery intervals are 1. They are kept as separate constants so each can be
		/// changed alone.
		/// </summary>
		public const float RecoverInt = 1f;
		public const float EnergyRecoverInt = 1f;
		public const float SpecialRecoverInt = 1f;
		/// <summary>
		/// PointTargetRange and PickTargetRange are both 1.5, far below the 8 of
		/// FindSingleTargetRange.
		/// </summary>
		public const float PointTargetRange = 1.5f;
		public const float FindSingleTargetRange = 8f;
		public const float PickTargetRange = 1.5f;
		
		// memory pools
		public const int PlanetTilePoolSize = 0x1000;
		/// <summary>
		/// In hex, 0x1000 is 4096 and 0x10000 is 65536, so the cell pool is sixteen times the size
		/// of the tile pool above.
		/// </summary>
		public const int PlanetCellPoolSize = 0x10000;
		public const int SkillPoolSize = 200;
		public const int BuffPoolSize = 500;
		public const int ZonePoolSize = 10;
		public const int PointPoolSize = 10;
		public const int PointGroupSize = 10;
		public const int TaskPoolSize = 3;

		// pean发放
		public const int DefaultPean	= 0;
		public const int PeanMax	= 3;

		// 模型部件
		public const string AvatarPartPath = "avatar/Part/";
		
		// avatar variant for entity model
		public const int GenderVariant = -1000;
		/// <summary>
		/// GameAudio.PlayMovie passes GenderVariant to GetModelPath first and falls back to
		/// ExpGenderVariant when that returns null.
		/// </summary>
		public const int HeadVariant = -1001;
		public const int BodyVariant = -1002;
		public const int ExpGenderVariant = -1003;
		public const int SpriteVariant = -2000;
		public const string ShootBone = "shoot";
		// point
		
		public const int CupsIntervalInt = 600;
		/// <summary>
		/// CupsIntervalInt at 600 is exactly three times CupsDetailsInt at 200.
		/// </summary>
		public const int CupsDetailsInt = 200;
		
		// data files
		public const string SceneDataRoot = "data/scenes";
		/// <summary>
		/// None of these paths carries a file extension. GuideScript alone ends with a slash, so a
		/// name can be appended directly to it.
		/// </summary>
		public const string EffectTable = "data/config/effect";
		public const string GuideScript = "data/script/guide/";
		public const string PropertyRuleGen = "data/config/property";
		public const string PropertyRuleScript = "data/script/property_rule";
		public const string ServiceScript = "data/script/service";
		public const string BuffScript = "data/script/buff";
		public const string GameScript = "data/script/game";
		public const string CheatList = "data/config/cheatlist";
		
		public const string TerrainPath = "terrain/";
		/// <summary>
		/// ShuttlePath is exactly TerrainPath + "shuttle".
		/// </summary>
		public const string ShuttlePath = "terrain/shuttle";
		
		// prefabs
		public const string HudPrefab = "gui/soldier_hud";
		public const string ScenePrefab = "scenes/scene_mgr";
		
		// request battle frame effect
		public const string BattleFxRequest = "battlefx";
		/// <summary>
		/// The four marker prefabs sit under the BattleFxRequest folder, while the three range
		/// indicators below sit under "base/".
		/// </summary>
		public const string MouseIndicator = "battlefx/jiantou";
		public const string MouseAtIndicator = "battlefx/zuobiao";
		public const string SelectTargetPrefab = "battlefx/toudingbiaoji";
		public const string GoalPrefab = "battlefx/zhixiang01";
		public const string SpellRangeIndicator = "base/halo_spell";
		public const string HomeRangeIndicator = "base/halo";
		public const string CastRangeIndicator = "base/halo_range";
		/// <summary>
		/// A coefficient of 1 leaves any value multiplied by it unchanged.
		/// </summary>
		public const float BackStrikingCoefficient = 1f;
		
		// soldier stage
		public const string ActorStage = "scenes/actor_stage";
		
		// equip
		public const string AvatarAttachPath = "avatar/Attach/";
		
		// item picker
		public const string PickerPrefab = "base/picker_wrap";
		/// <summary>
		/// Both pick sounds live under "fx/", apart from the picker prefab under "base/".
		/// </summary>
		public const string PickerPickSfx = "fx/pick";
		public const string PickerPutSfx = "fx/put";
		
		/// <summary>
		/// The two UGUI roots are siblings under /UI/Canvas, and the older GUI root uses a separate
		/// /GUI tree.
		/// </summary>
		public const string RootPanel = "/GUI/Panel";
		public const string UGUIRoot = "/UI/Canvas/Normal";
		public const string UGUITopRoot = "/UI/Canvas/OnTop";
		
		/// <summary>
		/// Because this is a const, changing the value changes the key that every caller uses, and
		/// any value stored under the old key no longer matches.
		/// </summary>
		public const string IntroTag = "_INTRO_PLAYED";
		
		// StatsItem :ui path
		public const string IntroUI = "zimu";
		/// <summary>
		/// These UI keys mix ASCII and non-ASCII names. Each must match its target string exactly,
		/// so renaming an entry here renames the key every caller passes.
		/// </summary>
		public const string TutorialUI = "引导界面";
		public const string BattleUI = "战斗界面";
		public const string HomeUGUI = "homeugui";
		public const string CoreUI = "core";
		public const string GuideUI = "guide";
		public const string ConsoleUI = "console";
		public const string PlaygroundUI = "playground";
		public const string PortalUI = "portal";
		public const string ActorStageUI = "选职界面";
		public const string GameLoadUI = "加载界面";
		public const string HeadBubbleUI = "bubble";
		/// <summary>
		/// The three head bubble states are plain ASCII keys, while HeadBubbleUI names the bubble
		/// itself.
		/// </summary>
		public const string HeadBubbleAccept = "canAccept";
		public const string HeadBubbleProcessing = "processing";
		public const string HeadBubbleFinished = "finished";
		public const string SwitchPlanetBubbleUI = "副星气泡";
		public const string HeadNameUI = "头顶名称";
		public const string HeadDialogUI = "头顶对话";
		public const string HeadProduceUI = "头顶生产";
		public const string UpgradeBarUI = "升级条";
		public const string NewTaskHint = "新任务提示";
		public const string CharacterUI = "角色信息界面";
		public const string SettingsUI = "设置界面";
		public const string EquipmentTipUI = "装备提示界面";
		public const string MainUI = "主界面";
		public const string SettlementUI = "结算界面";
		public const string RichUI = "秒钻界面";
		public const string TwoConfirmUI = "二级确认界面";
		public const string EquipmentEhanceUI = "装备增强界面";
		public const string BattleSelectUI = "战斗选择界面";
		public const string PveUI = "PVE界面";
		public const string ChangeProfessionUI = "转职界面";
		public const string CampUI = "营地驻扎界面";
		public const string CapsuleUI = "胶囊界面";
		public const string ShopUI = "商店界面";
		public const string SoldierInfoUI = "小兵信息界面";
		public const string HomeEditorUI = "建筑编辑界面";
		public const string LevelUpUI = "升级界面";
		public const string MatchingUI = "匹配界面";
		public const string MonsterUpgradeUI = "怪物升级界面";
		public const string MailboxUI = "邮箱界面";
		public const string RankingUI = "排行界面";
		public const string SkirmishPlayUI = "战报回放界面";
		public const string SkirmishPlayResultUI = "战报结果界面";
		public const string FriendUI = "好友界面";
		public const string RoleInfoUI = "其他角色信息界面";
		public const string AssignBossUI = "布置Boss界面";
		public const string FriendBossUI = "好友领地Boss界面";
		public const string DevelopBossUI = "养成Boss界面";
		public const string InformationBossUI = "信息Boss界面";
		public const string InformationJokerUI = "信息小怪界面";
		public const string WarehouseUI = "仓库界面";
		public const string DeputyStarResourceUI = "副星产量界面";
		public const string DeputyStarUnlockUI = "副星解锁界面";
		public const string DeputyStarSciencekUI = "副星科技界面";
		public const string DeputyEditorUI = "副星地形界面";
		public const string EquipComposeUI = "装备合成界面";
		public const string EquipDecomposeUI = "装备分解界面";
		public const string EquipStrongUI = "装备强化界面";
		public const string BossAtlasUI = "图鉴界面";
		public const string ReChargeUI = "充值界面";
		public const string QuestionnaireUI = "问卷界面";
		public const string ReloadUI = "重连界面";
		public const string WalkerBookUI = "行者之书界面";
		public const string SteleUI = "石板界面";
		public const string NebulaeUI = "大星空界面";
		public const string DisconnectUI = "断线界面";
		public const string EquipShopUI = "装备商人界面";
		public const string BuySystemUI = "购买界面";
		public const string EVPInviteFriendUI = "EVP邀请好友界面";
		public const string PanoplyUI = "时装界面";
		public const string EVPInitiatorUI = "EVP发起者界面";
		public const string MonsterAtlasUI = "怪物图鉴界面";
		public const string BossTaskUI = "任务Boss界面";
		public const string StepwiseUnlockUI = "逐步解锁";
		public const string TutorialSettingUI = "新手选项标注";
		public const string GetItemHint = "资源道具提示";
		public const string NameUI = "取名界面";
		public const string NPCInteractUI = "交互界面";
		public const string TaskUI = "任务界面";
		public const string NotifyUI = "公告界面";
		
		// StatsItem :layer names
		public const string ProjectorLayer = "MEProjector";
		/// <summary>
		/// ProjectorLayer and ProjectorAddLayer hold the same string, so both resolve to one layer.
		/// </summary>
		public const string ProjectorAddLayer = "MEProjector";
		public const string PortraitLayer = "ME3DPortrait";
		public const string PortalLayer = "MEPortal";
		public const string UILayer = "ME2DUI";
		/// <summary>
		/// "UI" is Unity's built-in layer name, unlike the ME-prefixed custom layers above.
		/// </summary>
		public const string UGUILayer = "UI";
		
		// StatsItem :tags
		public const string HomeTargetHint = "green ring";
		public const string TargetHint = "red ring";
		public const string HeroHint = "guanghuan";
		
		// StatsItem :misc
		public const string SelectorName = "editor_selection";
		/// <summary>
		/// These are uint because each value is above int.MaxValue (0x7fffffff), so none of them
		/// would fit in an int without an unchecked cast.
		/// </summary>
		public const uint SelectPass = 0xff00ff00;
		public const uint SelectBlock = 0xffff0000;
		public const uint SelfAreaColor = 0xff49ff49;
		public const uint EnemyAreaColor = 0xffff8787;
		public const uint highlightColor = 0xffaaaaaa;
		/// <summary>
		/// A path with a subfolder rather than a bare name, so it must be resolved relative to
		/// whatever root its user applies.
		/// </summary>
		public const string DefaultBehaviour = "general/角色";
		public const string StartPoint = "StartPoint";

		/// <summary>
		/// All three videos live under static/video/, the same folder that GameAudio.PlayMovie
		/// builds its paths in.
		/// </summary>
		public const string IntroVideoPath	= "static/video/startup.mp4";
		public const string AniLogoPath = "static/video/logo.mp4";
		public const string ZimuVideoPath	= "static/video/zimu_english.mp4";
		public const string FragPoint = "Shard";
		/// <summary>
		/// An integer soldier id written directly here, so it changes only if the data assigns a
		/// different id.
		/// </summary>
		public const int SnorchSoldierID	= 29;

		/// <summary>
		/// Returns Application.temporaryCachePath whenever it is non-empty and uses
		/// persistentDataPath only as a fallback. Callers therefore get the cache folder, which the
		/// operating system may clear, in most cases.
		/// </summary>
		public static string GetDataPath()
		{
			if( !string.IsNullOrEmpty( Application.temporaryCachePath ))
			{
				return Application.temporaryCachePath;
			}
			return Application.persistentDataPath;
		}
	}//class Consts
	
}//namespace ME

//- eof -
