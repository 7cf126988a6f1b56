/*
 * Ties server messages to client player state. Each block sends a request where one is needed,
 * then registers a handler for the matching notification. The handler casts the message and passes
 * it to PlayerManager or to one of the main player's parts. RegisterPackets registers handlers
 * with a last argument of false, and RegisterPacketsOnce registers them with true.
 * RegisterPacketsOnce also holds a load placeholder until the nebulae area list arrives, and it
 * starts the home scene once copy info arrives, possibly after the opening guide. Some handlers
 * are registered against the session id that Send returned for their request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ME;
using ME.UI;
using ME.Entity;
using pelvavio;
using pelvavio.game;
using pelvavio.battle;
using pelvavio.chat;

namespace ME
{
	public static class GamePacketsReg
	{
		/// <summary>
		/// When true, the copy-info handler starts all guides and holds back the home scene until
		/// guide 1 has passed. When false, home starts as soon as copy info is handled.
		/// </summary>
		public static bool useGuide = false;
		public static void RegisterPackets()
		{
			//监听 MessageAssetChangeNoti/资源变动通知
			GameConnection.Register<MessageAssetChangeNoti>((msg) =>
			{
				// The same key-value list is imported into both the main player and the main
				// soldier, so one asset change updates both.
				MessageAssetChangeNoti moneyChg = msg as MessageAssetChangeNoti;
				PlayerManager.mainPlayer.SC_Import (moneyChg.kvs);
				PlayerManager.mainSoldier.SC_Import (moneyChg.kvs);

			}, false);

			//1.物品信息协议（道具背包）
			GameConnection.Send (new MessageGetPackInfoReq());
			GameConnection.Register<MessagePackInfoNoti>((msgObj) =>{
				var msg = msgObj as MessagePackInfoNoti;
				List<ClientItemInfo> items = msg.item_info;
				// A null item list leaves the bag untouched; otherwise each entry is applied one
				// at a time through SC_ChangeItem.
				if(items != null)
				{
					int count = items.Count;
					Player player = PlayerManager.mainPlayer;
					for(int i = 0; i < count; i++)
					{
						ClientItemInfo info = items [i];
						player.SC_ChangeItem(info);
					}
				}
			}, false);

			GameConnection.Send (new MessageGetComposeEquipInfoReq ());
			GameConnection.Register<MessageComposeEquipInfoNoti>((obj) => 
			{
				var msg = obj as MessageComposeEquipInfoNoti;
				if(msg != null)
				{
					PlayerManager.mainPlayer.SC_Import(msg);
				}
			}, false);

			GameConnection.Register<MessageSendEquipmentShopCDNoti> ((obj) => 
			{
				var msg = obj as MessageSendEquipmentShopCDNoti;
				if(msg != null)
				{
					PlayerManager.mainPlayer.forge.SC_SetEquipmentShopCD(msg);
				}
			}, false);

			GameConnection.Send (new MessageGetEquipmentShopProducingInfoReq ());
			GameConnection.Register<MessageSendEquipmentShopProducingInfoNoti> ((msg) => 
			{
				var result = msg as MessageSendEquipmentShopProducingInfoNoti;
				if(result != null)
				{
					PlayerManager.mainPlayer.SC_Import (result);
				}
			}, false);

			GameConnection.Register<MessageSendEquipmentShopListNoti> ((obj) => 
			{
				var result = obj as MessageSendEquipmentShopListNoti;
				if(result != null)
				{
					PlayerManager.mainPlayer.forge.SC_SetEquipShopList(result);
				}
			}, false);

			GameConnection.Register<MessageNewMailNtf>((msg) => {
				var result = msg as MessageNewMailNtf;
				if(result != null)
				{
					// Each new-mail push raises the count by exactly one; the unread-count reply
					// below replaces it with the server's total.
					PlayerManager.newMailCount++;
                }

            }, false);

            GameConnection.Register<MessageUnreadCountRet>((msg) => {
                var result = msg as MessageUnreadCountRet;
                if (result != null)
                {
                    // Overwrites the local counter outright, so any increments from earlier
                    // new-mail pushes are replaced by this value.
                    PlayerManager.newMailCount = result.count;
                }

            }, false);

			GameConnection.Register<MessageHomeSceneInfoNoti>((msg) =>{
				var result = msg as MessageHomeSceneInfoNoti;
				if(result != null)
				{
					PlayerManager.mainPlayer.SC_Import(result);
				}
			}, false);

			GameConnection.Register<MessageChatNoti>((msg) => {
				var result = msg as MessageChatNoti;
				if(result != null)
				{
					PlayerManager.SC_ReceiveChat(result.chat);
				}
			}, false);

			GameConnection.Register<MessageStarProduceChangeInfoNoti>((msg) => {
				var result = msg as MessageStarProduceChangeInfoNoti;
				if(result != null)
				{
					PlayerManager.mainPlayer.SC_StarStatusChange(result.produce);
				}
			}, false);
			/*新的 Snorch Register*/
			GameConnection.Send (new MessageGetSnorchInfoReq());
			GameConnection.Register<MessageGetSnorchInfoNoti>((msg) =>{
				var result = msg as MessageGetSnorchInfoNoti;
				// The snorch data is always imported. Snorches are spawned only if a
				// HomeController is currently found; otherwise only the data is kept.
				PlayerManager.mainPlayer.SC_Import(result);
				HomeController home = GameStory.GetController<HomeController>();
				if(home != null)
				{
					home.CreateSnorches(result.numSnorch);
				}
			}, false);


			//研究所升级通知
			GameConnection.Register<MessageScienceUpgradeInfoNoti>((msg) => {
				var result = msg as MessageScienceUpgradeInfoNoti;
				if(result != null)
				{
					PlayerManager.mainPlayer.SC_ScienceUpgrade(result.upgradeinfo);
				}
			}, false);

			GameConnection.Send (new MessageGetStarMapInfoReq ());
			GameConnection.Register<MessageGetStarMapInfoNoti>((msg) => {
				var result = msg as MessageGetStarMapInfoNoti;
				PlayerManager.mainPlayer.SC_Import(result);
			
			}, false);
			GameConnection.Register<MessageSendNewEnemyNoti>((msg) => {
				var rsp = msg as MessageSendNewEnemyNoti;
				PlayerManager.mainPlayer.skirmish.SC_NewEnemy(rsp);
			}, false);

			/*公告信息*/
			GameConnection.Register<MessageSendAnnouncementNoti>((msg) => {
				var rsp = msg as MessageSendAnnouncementNoti;
				if(rsp != null)
				{
					// The announcement screen is looked up first. If it exists, the text is set at
					// once. If not, its proxy is loaded and the text is set right away when the
					// proxy is already instanced, or from its AssetInstanced event.
					NotifyUI notifyui = UIManager.Find("公告界面") as NotifyUI;
					var tmpmsg = rsp.announcement;
					// Captures the announcement text so it can run later from the event. It finds
					// NotifyUI among the proxy's children and does nothing if the sender is not a
					// UIProxy or no NotifyUI is found.
					Action<object, EventArgs> setMessage = (sender, args) =>
					{
						UIProxy proxy = sender as UIProxy;
						if(proxy != null)
						{
							NotifyUI p_notifyui = proxy.GetComponentInChildren<NotifyUI> ();
							if(p_notifyui != null)
							{
								p_notifyui.SetNotifyMessage(tmpmsg);
							}
						}
					};
					if(notifyui == null)
					{
						UIProxy proxy = UIManager.LoadProxy ("公告界面");
						if(proxy.isInstanced)
						{
							setMessage (proxy, EventArgs.Empty);
						}
						else
						{
							proxy.AssetInstanced += (obj, args) => {
								setMessage(obj, args);
							};
						}
					}
					else
					{
						notifyui.SetNotifyMessage(tmpmsg);
					}
				}

			}, false);
			/*公告信息end*/

			int sid = GameConnection.Send (new MessageGetQuestInfoReq());
			// Registered against the session id returned by the quest request's Send rather than
			// by message type alone.
			GameConnection.RegisterWithSessionID<MessagePushGetQuestInfoNoti>(sid, (msg) => {
				var rsp = msg as MessagePushGetQuestInfoNoti;
				if(rsp != null)
				{
					PlayerManager.SC_GetMissions(rsp);
				}
			}, false);
			GameConnection.Register<MessagePushLimitRaidInfoNoti>((rsp) => {
				var msg = rsp as MessagePushLimitRaidInfoNoti;
				if(msg != null)
				{
					PlayerManager.SC_GetLimitMission(msg);
				}
			}, false);
			/*观察他人信息*/
			GameConnection.Register<MessagePushOtherPlayerInfo> ((msg) => {
				var rsp = msg as MessagePushOtherPlayerInfo;
				PlayerManager.SetInspectedOtherPlayer (rsp.info);
			}, false);

			GameConnection.Send(new MessageGetAreaAwardInfoReq());
			GameConnection.Register<MessagePushAreaAwardInfoNoti>((msg) => {
				var rsp = msg as MessagePushAreaAwardInfoNoti;
				if(rsp != null)
				{
					PlayerManager.SC_ImportReward(rsp);
				}
			}, false);
			/* add 装备工坊购买信息*/
			GameConnection.Send (new MessageGetEquipmentShopCountReq ());
			GameConnection.Register<MessageSendBuyEquipmentShopCountNoti> ((msg) => {
				var rsp = msg as MessageSendBuyEquipmentShopCountNoti;
				if(rsp != null)
				{
					PlayerManager.mainPlayer.SC_Import (rsp.count);
					// After the purchase count is imported, producing info is requested for each
					// shop index from 0 to count-1. For example, a count of 3 asks for IDs 0, 1
					// and 2.
					for(int i = 0, count = rsp.count ; i < count ; ++i)
					{
						PlayerManager.mainPlayer.forge.GetShopProducingInfoByID (i);
					}
				}
			}, false);
			/* add 功能红点提示通知*/
			GameConnection.Register<MessageFuncAlertPush> ((msg) => {
				var rsp = msg as MessageFuncAlertPush;
				if(rsp == null)
				{
					return;
				}
				// The numeric FuncID is cast straight to the FuncAlert enum and passed on with its
				// value.
				PlayerManager.NewRedPointPush ((FuncAlert)rsp.FuncID, rsp.FuncValue);
			}, false);

			//时装系统 已装备时装信息
			int sid2 = GameConnection.Send (new MessageGetEquipedAvatarListReq());
			GameConnection.RegisterWithSessionID<MessageSendEquipedAvatarListNoti>(sid2,(obj) => {
				var msg = obj as MessageSendEquipedAvatarListNoti;
				if(msg != null)
				{
					// An avatarstatus of 1 switches the panoply on, and any other value switches
					// it off; the same message then goes to the wardrobe state.
					PlayerManager.mainSoldier.SC_SetPanoply(msg.avatarstatus == 1 ,msg.avatarids);
					PlayerManager.SC_GetEquipedWardrobeInfo(msg);
				}
			}, false);
			/*时装系统 end*/

			/* add boss信息更新通知 */
			GameConnection.Register<MessageSingleBossInfoPush> ((msg) => {
				MessageSingleBossInfoPush bossRsp = msg as MessageSingleBossInfoPush;
				if(bossRsp == null)
				{
					return;
				}
				pelvavio.MonsterInfo bossInfo = bossRsp.info;
				// Only the boss's id, level and exp from the push are passed on to the roster.
				PlayerManager.mainPlayer.roster.RefreshBoss (bossInfo.id, bossInfo.level, bossInfo.exp);
			}, false);
		}

		/// <summary>
		/// Subscribed to every guide end. It unsubscribes itself and starts home only once guide 1
		/// has passed, so earlier guide ends leave it subscribed, and home is not started a second
		/// time.
		/// </summary>
		static void _StartHomeAfterGuide()
		{
			if (GameGuide.IsGuideIDPassed (1))
			{
				GameGuide.GuideEndHandler -= _StartHomeAfterGuide;
				GameStory.StartHome();
			}
		}

		public static void RegisterPacketsOnce()
		{
			// Created before any request here and deleted only in the nebulae area list handler,
			// after GameLoad.Dump.
			DummyLoadComponent dummy = GameLoad.Create<DummyLoadComponent>();
			GameConnection.Send (new MessageGetHomeInfoReq());
			GameConnection.Register<MessageBuildBaseInfoNoti>((msg) =>{
				var result = msg as MessageBuildBaseInfoNoti;
				GameAnalytics.SimpleEvent("GAMEPACKETSREG_BUILD_BASE_INFO_NOTI");
				PlayerManager.mainPlayer.SC_Import(result);
			}, true);
			GameConnection.Register<MessageBuildCDQueueNoti>((msg) =>{
				var result = msg as MessageBuildCDQueueNoti;
				List<ClientKeyValue> cds = result.buildcd;
				if(cds != null)
				{
					Player player = PlayerManager.mainPlayer;
					for(int i = 0, count = cds.Count; i < count; i++ )
					{
						ClientKeyValue kv = cds[i];
						long cdTimestamp = kv.value;
						// Entries whose value is 0 or less are skipped; only positive timestamps
						// start a cooldown.
						if(cdTimestamp > 0)
						{
							var soldier = player.FindSoldierByGuid(kv.key);
							Debug.Log(kv.key);
							if(soldier != null)
							{
								// The remaining time is the server timestamp minus the current
								// GameTime.seconds. For example, a timestamp of 1000 at second 940
								// gives a 60-second cooldown. The long is cast to int before the
								// subtraction.
								int cdSeconds = (int)cdTimestamp - GameTime.seconds;
								new PlayerSoldierCoolingUpgrade(soldier).Begin(cdSeconds);
							}
						}
					}
				}
			}, true);

			GameConnection.Send(new MessageGetProfessionInfoReq());
			GameConnection.Register<MessageProfessionInfoNoti>((msg) =>{
				var result = msg as MessageProfessionInfoNoti;
				PlayerManager.mainPlayer.SC_Import(result);
			}, true);

			GameConnection.Send(new MessageGetMonsterInfoReq());
			GameConnection.Register<MessageGetMonsterInfoNoti>((msg) =>{
				var result = msg as MessageGetMonsterInfoNoti;
				PlayerManager.mainPlayer.SC_Import(result);
			}, true);

			//BOSS任务
			GameConnection.Send (new MessageGetBossMissionInfoReq());
			GameConnection.Register<MessageBossMissionInfoNoti>((msg) => {
				var result = msg as MessageBossMissionInfoNoti;
				if(result != null)
				{
					PlayerManager.mainPlayer.roster.SC_BossUpgrade(result);
				}
			}, true);


			GameConnection.Send (new MessageGetCopyInfoReq());
			GameConnection.Register<MessageCopyInfoNoti>((msg) => {
				var result = msg as MessageCopyInfoNoti;
				if(result.copy != null)
				{
					PlayerStory story = PlayerManager.mainStory;
					// Here i holds the count and k is the index.
					for(int i = result.copy.Count, k = 0; k < i; k++ )
					{
						ClientCopyInfo storyInfo = result.copy[k];
						// Every listed copy is opened with its star count before the home or guide
						// decision below.
						story.SC_Open(storyInfo.copyid, storyInfo.star);
					}
					// Reached only when the copy list is not null, so a null list starts neither
					// home nor the guides.
					if(useGuide)
					{
						// All guides start first. If guide 1 has already passed, home starts at
						// once; otherwise _StartHomeAfterGuide waits for it.
						GameGuide.StartAll();
						if (GameGuide.IsGuideIDPassed (1))
						{
							GameStory.StartHome();
						}
						else
						{
							// The opening guide plays before home; home starts once it has passed.
							GameGuide.GuideEndHandler += _StartHomeAfterGuide;
						}
					}
					else
					{
						GameStory.StartHome();
					}
				}
			}, true);


			GameConnection.Send(new MessageGetEnemyListReq());
			GameConnection.Register<MessageSendEnemyListNoti>((msg) => {
				var rsp = msg as MessageSendEnemyListNoti;
				if(rsp != null)
				{
					PlayerManager.mainPlayer.skirmish.SC_Import(rsp);
				}
			}, true);
			GameConnection.Send (new MessageGetNebulaeAreaListReq());
			GameConnection.Register<MessageSendNebulaeAreaListNoti>((msg) => {
				var rsp = msg as MessageSendNebulaeAreaListNoti;
				if(rsp != null)
				{
					PlayerManager.mainPlayer.SC_Import(rsp);
					// This is the one place the load placeholder created at the start of this
					// method is released.
					GameLoad.Dump();
					GameLoad.Delete(ref dummy);
				}
			}, true);
			//积分
			GameConnection.Send (new MessageGetTokenCupRewardListReq());
			GameConnection.Register<MessageSendTokenCupRewardListNoti>((msg) => {
				var rsp = msg as MessageSendTokenCupRewardListNoti;
				if(rsp != null)
				{
					RankReward.SC_Import(rsp);
				}
			}, true);
			//副本战报
			int sid = GameConnection.Send (new MessageGetBattleDigestsReq());
			GameConnection.RegisterWithSessionID<MessageSendBattleDigestsNoti> (sid, (msg) => {
				var rsp = msg as MessageSendBattleDigestsNoti;
				if(rsp != null &&
					rsp.digests != null && rsp.digests.Count > 0)
				{
					List<ClientBattleDigest> defClients = rsp.digests;
					int defClientCount = defClients.Count;
					for(int i = 0; i < defClientCount; ++i)
					{
						var report = SkirmishReport.Create ();
						report.SetupDigest (defClients [i]);
						PlayerManager.AddReport (report);
					}
				}
				// Runs whether or not digests arrived. It counts defence reports whose digest
				// start_time is later than the saved "KnownReport" timestamp.
				var reports = PlayerManager.GetReports(ESkirmishCat.Defense, 0);
				var timestamp = RedPointUtils.GetSaveTimeStamp ("KnownReport");
				int newCount = 0;
				for(int i = 0, count = reports.Count; i < count; ++i)
				{
					if (reports[i].GetDigest().start_time > timestamp)
						newCount++;
				}
				// The mailbox UI proxy is loaded when at least one defence report is newer than
				// that timestamp.
				if (newCount > 0)
				{
#pragma warning disable
					UIProxy proxy = UIManager.LoadProxy("邮箱界面");
#pragma warning restore
				}
			}, true);
			//推荐调查问卷
			int sid2 = GameConnection.Send(new MessageGetSurveyAnswersReq());
			GameConnection.RegisterWithSessionID<MessageSendSurveyAnswersNoti>(sid2, (msg) =>{
				var rsp = msg as MessageSendSurveyAnswersNoti;
				if(rsp != null)
				{
					PlayerManager.SetDownQuestion(rsp.answers);
				}
			}, true);
			/*好友生成索引*/
			int sid3 = GameConnection.Send (new MessageReqFriendBaseInfo());
			GameConnection.RegisterWithSessionID<MessagePushFriendBaseInfo> (sid3, (msg) => {
				var rsp = msg as MessagePushFriendBaseInfo;
				if(rsp != null)
				{
					PlayerManager.SC_GetBaseInfo (rsp);
				}
			},true);
			/*好友列表*/
			int sid4 = PlayerManager.SendFriendListRequest ();
			GameConnection.RegisterWithSessionID<MessagePushFriendList> (sid4, (msg) => {
				var rsp = msg as MessagePushFriendList;
				PlayerManager.SC_GetFriendList (rsp);
			},true);

			// Called after every handler in this method has been registered.
			PlayerManager.SC_GetEVPInfo (true);
		}
	}
}
