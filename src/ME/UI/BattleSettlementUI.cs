/*
 * Fills the end-of-battle screen: after timed reveals it reads the scene's result, then fills boss
 * slots, reward counters and item icons from whichever story, skirmish or visit session exists.
 * Skirmish and visit panels are drawn at once and again on the session's Resulted event, and the
 * handler detaches after a full pass. Award tweens are staggered through one growing delay. Close
 * hides the screen, then waits for a pending level-up screen or moves on to home, the friend
 * galaxy or the nebulae.
 */
using ME.Entity;
using ME.Messages;
using ME.Scene;
using ME.Utils;
using pelvavio;
using pelvavio.battle;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace ME.UI
{
	public class BattleSettlementUI : MonoBehaviour
	{
		public GameObject winGo;
		public GameObject loseGo;

		public BattleSettlementUIAward expAward;
		public Text expText;
		public ResourceChanger expChanger;
		public BattleSettlementUIAward cupsAward;
		public Text cupsText;
		public ResourceChanger cupsChanger;
		public BattleSettlementUIAward goldAward;
		public Text goldText;
		public ResourceChanger goldChanger;
		public BattleSettlementUIAward materialAward;
		public Text materialText;
		public ResourceChanger materialChanger;

		public GameObject friendSandboxGo;

		public Image[] dropImage;
		public Text[] dropText;
		public ResourceChanger[] dropChanger;

		public BattleSettlementUIBoss[] bossArray;

		public RectTransform itemParent;
		public UIItemTemplate itemTemplate;
		/// <summary>
		/// Icons built for the current panel; SetPVPInfo destroys the previous ones before
		/// rebuilding because it can run twice.
		/// </summary>
		private List<UIItemTemplate> _items;

		public GameObject boxGo;
		public GameObject backGo;
		public GameObject resourceGo;
		public GameObject exitGo;

		public float tweenerDelayInterval = 0.1f;
		/// <summary>
		/// Each award adds tweenerDelayInterval before using this value, so with both at 0.1 the
		/// first award waits about 0.2 s and the next about 0.3 s; it is never reset.
		/// </summary>
		private float tweenerDelay = 0.1f;

		// Use this for initialization
		void Start()
		{
			StartCoroutine("DelaySetInfo");
		}

		/// <summary>
		/// The waits show the box at 2 s and the exit control at 4.6 s after Start; panel content
		/// is filled only after both.
		/// </summary>
		IEnumerator DelaySetInfo()
		{
			yield return new WaitForSeconds(2f);
			boxGo.SetActive(true);
			yield return new WaitForSeconds(2.6f);
			exitGo.SetActive(true);

			StorySession storySession = GameStory.GetSession<StorySession>();
			bool isPassed = false;
			var scene = GameStory.GetScene();
			var result = scene.result;
			switch (result) {
			case EBattleResult.Win:
				winGo.SetActive(true);
				loseGo.SetActive(false);
				break;
			case EBattleResult.Lose:
				winGo.SetActive(false);
				loseGo.SetActive(true);
				break;
			}
			if (storySession != null) {
				SetPVEInfo(storySession, result, isPassed);
			}

			SkirmishSession skirmishSession = GameStory.GetSession<SkirmishSession>();
			if (skirmishSession != null) {
				// Draws the current state with the session as sender, then attaches so a later
				// Resulted redraws; the unsubscribe inside this first call finds nothing to
				// remove.
				SetPVPInfo(skirmishSession, System.EventArgs.Empty);
				skirmishSession.Resulted += SetPVPInfo;
			}

			VisitSession visitSession = GameStory.GetSession<VisitSession>();
			if (visitSession != null) {
				SetVisitInfo(visitSession, System.EventArgs.Empty);
				visitSession.Resulted += SetVisitInfo;
			}
		}

		private void ActivateAwardGo(GameObject go) {
			go.SetActive(true);
		}

		/// <summary>
		/// Experience and gold roll up from zero with staggered tween delays, and boss slots are
		/// filled later from the encoded boss string.
		/// </summary>
		public void SetReward(string boss, int exp, int gold)
		{
			StartCoroutine("_SetBoss", boss);

			resourceGo.SetActive(true);

			expAward.SetDelay(tweenerDelay += tweenerDelayInterval);
			expAward.gameObject.SetActive(true);
			expChanger.ResourceChange(0, exp, recursive:true);

			goldAward.SetDelay(tweenerDelay += tweenerDelayInterval);
			goldAward.gameObject.SetActive(true);
			goldText.text = "+" + gold;
			goldChanger.ResourceChange(0, gold, recursive:true);

			// Drop slots from index 1 onward are hidden; slot 0 is left as it is.
			for (int i = 1, cnt = dropImage.Length; i < cnt; i++) {
				dropImage[i].gameObject.SetActive(false);
				dropText[i].gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// The 4.6 s wait matches the moment DelaySetInfo reveals the exit control. Each converted
		/// pair fills the next slot in enumeration order, key as boss id and value as level,
		/// cleared when the id is positive.
		/// </summary>
		IEnumerator _SetBoss(string boss) {
			yield return new WaitForSeconds(4.6f);
			Dictionary<int, int> bossList = Converter.StringToDict(boss);
			if (bossList != null) {
				int index = 0;
				foreach (KeyValuePair<int, int> item in bossList) {
					bossArray[index].SetInfo(item.Key, item.Value, item.Key > 0);
					index++;
				}
			}
		}

		/// <summary>
		/// Shows the back control on a loss and the resource panel on a win, marks boss slots
		/// against the scene's stars, and on a win lists the session's rewards.
		/// </summary>
		private void SetPVEInfo(StorySession storySession, EBattleResult result, bool isPassed)
		{
			backGo.SetActive(result != EBattleResult.Win);
			resourceGo.SetActive(result == EBattleResult.Win);

			friendSandboxGo.SetActive(false);

			// 指定章节&关卡波数
			EpisodeData episodeData = GameData.LoadStory(storySession.chapter, storySession.episode);
			if (episodeData == null) {
				return;
			}

			// 设置boss
			PlanetScene scene = storySession.GetScene();
			if (scene == null) {
				return;
			}
			// stars counts bosses with a positive id so far, and a slot shows cleared while
			// scene.stars reaches that count: with scene.stars 2 and ids 5, 7, 9 the counts are 1,
			// 2, 3, so only the first two are cleared.
			int stars = 0;
			for (int i = 0, cnt = episodeData.GetBossCount(); i < cnt; i++) {
				int boss, level;
				episodeData.GetBossByIndex(i, out boss, out level);
				if (boss > 0) {
					stars++;
				}
				bossArray[i].SetInfo(boss, level, scene.stars >= stars);
			}

			_items = new List<UIItemTemplate>();

			// 战斗胜利
			if (result == EBattleResult.Win && !isPassed) {
				int dropIndex = 0;
				// 显示奖励
				for (int i = 0, cnt = storySession.resource.Count; i < cnt; i++) {
					ClientKeyValue item = storySession.resource[i];
					// Entries keyed 401 only drive the experience text and counter, never a drop
					// slot or icon.
					if (item.key == 401) {
						expText.text = "+" + item.value;
						expChanger.ResourceChange(0, (int)item.value, recursive: true);
						continue;
					}
					// Keys with item base data become icons; cards and equipment get their entity
					// set, other item types still get a sized, framed icon.
					ItemBaseData baseData = GameData.LoadItemBaseData((int)item.key);
					if (baseData != null) {
						UIItemTemplate obj = GameObject.Instantiate(itemTemplate);
						obj.transform.SetParent(itemParent, false);
						
						CardData cardData = baseData as CardData;
						if (cardData != null) {
							obj.SetItem(PlayerCard.Create(cardData));
						}
						EquipData equipData = baseData as EquipData;
						if (equipData != null) {
							obj.SetItem(PlayerEquip.Create(equipData));
						}
						obj.SetSize(new Vector2(85, 85));
						obj.backgroundImage.sprite = AtlasFinder.LoadSprite("结算界面_物品底框");
						_items.Add(obj);
					} else {
						// Other keys fill the fixed drop slots in order; entries beyond the last
						// slot are skipped.
						if (dropIndex >= dropImage.Length) {
							continue;
						}
						dropImage[dropIndex].gameObject.SetActive(true);
						dropText[dropIndex].gameObject.SetActive(true);
						dropImage[dropIndex].sprite = UIUtils.GetResourceSprite((int)item.key);
						dropText[dropIndex].text = "+" + item.value;
						dropChanger[dropIndex].ResourceChange(0, (int)item.value, recursive:true);
						dropIndex++;
					}
				}
				// Hides slots left unused: with three slots and two entries, slot 2 is hidden.
				for (int i = dropIndex, cnt = dropImage.Length; i < cnt; i++) {
					dropImage[i].gameObject.SetActive(false);
					dropText[i].gameObject.SetActive(false);
				}
			}

			if (_items.Count > 0) {
				itemParent.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Sender must be the skirmish session; cups roll up by changeCups, and bosses come from
		/// the enemy player's template.
		/// </summary>
		private void SetPVPInfo(object sender, System.EventArgs args)
		{
			backGo.SetActive(false);
			resourceGo.SetActive(true);

			friendSandboxGo.SetActive(false);

			// On any early return below, the handler stays subscribed, so the next Resulted tries
			// again.
			SkirmishSession session = sender as SkirmishSession;
			if (session == null) {
				return;
			}

			// 设置boss
			PlanetScene scene = session.GetScene();
			if (scene == null) {
				return;
			}

			PlanetPlayer player = session.GetEnemyPlayer();
			if (player == null) {
				return;
			}

			cupsAward.SetDelay(tweenerDelay += tweenerDelayInterval);
			cupsAward.gameObject.SetActive(true);

			cupsChanger.ResourceChange(0, session.changeCups, recursive:true);

			if (_items != null) {
				foreach (UIItemTemplate old in _items) {
					Destroy(old.gameObject);
				}
			}
			_items = new List<UIItemTemplate>();
            
			int starts = 0;
			var template = player.template;
			for (int i = 0, cnt = template.bosses == null ? 0 : template.bosses.Count; i < cnt; i++) {
				ClientEnemyBoss boss = template.bosses[i];
				if (boss.boss > 0) {
					starts++;
				}
				bossArray[i].SetInfo(boss.boss, boss.level, scene.stars >= starts);
			}

			// 显示奖励
			int dropIndex = 0;
			for (int i = 0, cnt = session.changeResources.Count; i < cnt; i++) {
				ClientKeyValue item = session.changeResources[i];
				if (item.key == 401) {
					expText.text = "+" + item.value;
					expChanger.ResourceChange(0, (int)item.value, recursive: true);
					continue;
				}
				ItemBaseData baseData = GameData.LoadItemBaseData((int)item.key);
				if (baseData != null) {
					UIItemTemplate obj = GameObject.Instantiate(itemTemplate);
					obj.transform.SetParent(itemParent, false);
					CardData cardData = baseData as CardData;
					if (cardData != null) {
						obj.SetItem(PlayerCard.Create(cardData));
					}
					EquipData equipData = baseData as EquipData;
					if (equipData != null) {
						obj.SetItem(PlayerEquip.Create(equipData));
					}
					obj.SetSize(new Vector2(85, 85));
					obj.backgroundImage.sprite = AtlasFinder.LoadSprite("结算界面_物品底框");
					_items.Add(obj);
				} else {
					if (dropIndex >= dropImage.Length) {
						continue;
					}
					dropImage[dropIndex].gameObject.SetActive(true);
					dropText[dropIndex].gameObject.SetActive(true);
					dropImage[dropIndex].sprite = UIUtils.GetResourceSprite((int)item.key);
					dropText[dropIndex].text = "+" + item.value;
					dropChanger[dropIndex].ResourceChange(0, (int)item.value, recursive:true);
					dropIndex++;
				}
			}

			// When book fragments were earned, one icon is added for the item whose id comes from
			// the int preference.
			if (session.bookFragCount > 0) {
				ItemBaseData baseData = GameData.LoadItemBaseData(GameData.GetIntPref("行者之书道具ID"));
				if (baseData != null) {
					UIItemTemplate obj = GameObject.Instantiate(itemTemplate);
					obj.transform.SetParent(itemParent, false);
					obj.SetItem(PlayerCard.Create(baseData as CardData));
					obj.SetSize(new Vector2(85, 85));
					obj.backgroundImage.sprite = AtlasFinder.LoadSprite("结算界面_物品底框");
					_items.Add(obj);
				}
			}

			for (int i = dropIndex, cnt = dropImage.Length; i < cnt; i++) {
				dropImage[i].gameObject.SetActive(false);
				dropText[i].gameObject.SetActive(false);
			}

			if (_items.Count > 0) {
				itemParent.gameObject.SetActive(true);
			}

			// Detaching here means only the first Resulted after subscription redraws the panel.
			session.Resulted -= SetPVPInfo;
		}

		/// <summary>
		/// Shows the friend sandbox block, hides back, resource and item rows, and fills boss slots
		/// from the visited player's template.
		/// </summary>
		private void SetVisitInfo(object sender, System.EventArgs args)
		{
			backGo.SetActive(false);
			resourceGo.SetActive(false);
			
			friendSandboxGo.SetActive(true);

			VisitSession session = sender as VisitSession;
			if (session == null) {
				return;
			}

			// 设置boss
			PlanetScene scene = session.GetScene();
			if (scene == null) {
				return;
			}

			PlanetPlayer player = session.GetEnemyPlayer();
			if (player == null) {
				return;
			}

			_items = new List<UIItemTemplate>();

			int stars = 0;
			var template = player.template;
			for (int i = 0, cnt = template.bosses == null ? 0 : template.bosses.Count; i < cnt; i++) {
				ClientEnemyBoss boss = template.bosses[i];
				if (boss.boss > 0) {
					stars++;
				}
				bossArray[i].SetInfo(boss.boss, boss.level, scene.stars >= stars);
			}

			itemParent.gameObject.SetActive(false);

			session.Resulted -= SetVisitInfo;
		}

		/// <summary>
		/// A pending LevelUp message takes priority: the level-up screen opens and navigation waits
		/// until it is closed.
		/// </summary>
		public void Close()
		{
			// Hiding and the camera reset run before the level-up check, so they also happen on
			// the deferred path.
			gameObject.SetActive(false);
			GameStory.GetScene().planetCamera.Reset();

			LevelUp levelUp = GameMessages.Get<LevelUp>();
			if (levelUp != null) {
				UIManager.LoadProxy("升级界面");
				levelUp.Discard();
				// Once the level-up screen is closed, the navigation below follows.
				UIManager.RegisterEvt("OnClose", OnUIClose);
				return;
			}

			PlanetScene scene = GameStory.GetScene();

			// goHome wins and skips the unload below; otherwise a visit returns to the friend
			// galaxy, anything else to the nebulae, and the scene is unloaded after that call.
			if (scene != null && scene.data != null && scene.data.goHome) {
				GameStory.StartHome();
			}
			else {
				VisitSession visitSession = GameStory.GetSession<VisitSession>();
				if (visitSession != null) {
					GameStory.GetController().GotoFriendGalaxy();
				}
				else {
					GameStory.GetController().GotoNebulae();
				}

				if (scene != null) {
					scene.Unload();
				}
			}
		}

		/// <summary>
		/// Reacts only to the level-up proxy closing; unregistering before Close makes it run once
		/// per registration.
		/// </summary>
		private void OnUIClose(object name, object frame)
		{
			var uiname = name as string;
			if (uiname == "升级界面") {
				UIManager.UnregisterEvt("OnClose", OnUIClose);
				Close();
			}
		}
	}
}
