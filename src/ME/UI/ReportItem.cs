/*
 * One pooled row of a battle report list. SetReportInfo binds a SkirmishReport, moves the
 * timelineChange subscription to it, redraws every widget from the report's digest and staggers
 * the fade-in by row index. The report's category decides which side is shown as the player, the
 * hero or the bosses. Replay checks whether the timeline content is ready and requests it if not;
 * whenever timelineChange is raised the same method runs again, starts playback and then raises
 * sceneChange for the owner.
 */
using System;
using System.Collections.Generic;
using ME.Entity;
using ME.Localization;
using pelvavio;
using pelvavio.battle;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
	public class ReportItem : MonoBehaviour
	{
		public EventHandler sceneChange;
		public EventHandler clickInfomation;

		public Text playerName;
		public Image selfHeadIcon;
		public Image enemyHeadIcon;
		public Image selfProfIcon;
		public Image enemyProfIcon;
		public Text levelText;
		public Transform infoParent;
		public MonsterItem monsterItem;
		public Transform monsterParent;
		public MaterialItem materialItem;
		public Transform materialParent;
		public Text cupText;
		public Text timeText;
		public Image resultImage;
		public Image[] stars;
		public Text changeCupText;
		public GameObject revengeGo;
		public Text selfRoleText;
		public GameObject selfHeroRoot;
		public GameObject selfBossRoot;
		public GameObject enemyHeroRoot;
		public GameObject enemyBossRoot;

		private SkirmishReport _report;
		private int _charId;
		private List<GameObject> cachedMatObjs = new List<GameObject>();
		private AssignBossItem[] selfBossItems;
		private AssignBossItem[] enemyBossItems;


		public int charId { get { return _charId; } }

		public void SetReportInfo(SkirmishReport report, int index)
		{
			if (null == report)
			{
				return;
			}

			if (_report != null)
			{
				_report.timelineChange -= OnTimelineChange;
			}
			_report = report;
			// Moves the handler from the previous report, so a pooled row stays subscribed once.
			_report.timelineChange += OnTimelineChange;
			drawReportItem();

			UguiTweenAlpha mTween = base.gameObject.GetComponent<UguiTweenAlpha>();
			if (mTween != null)
			{
				// Row i waits i × 0.15 seconds before fading; for example, the row at index 3
				// starts after 0.45 seconds.
				mTween.delay = index * 0.15f;
			}

		}

		void OnDestroy()
		{
			if (_report != null)
			{
				_report.digestChange -= OnDigestChange;
				_report.timelineChange -= OnTimelineChange;
			}
		}

		private void drawReportItem()
		{
			ClientBattleDigest digest = this._report.GetDigest();
			// mine comes from digest.enemy when cat is the enum's default value and from
			// digest.self otherwise; other is digest.enemy only for Defense.
			ClientBattlePlayer mine = this._report.cat == default(ESkirmishCat) ? digest.enemy : digest.self;
			ClientBattlePlayer other = this._report.cat == ESkirmishCat.Defense ? digest.enemy : digest.self;
			_charId = mine.charid;

			this.playerName.text = mine.name;
			this.playerName.rectTransform.sizeDelta = new Vector2(playerName.preferredWidth, playerName.rectTransform.sizeDelta.y);
			// Attack reports put the hero in the self widgets and the bosses in the enemy widgets;
			// every other category swaps the two.
			var mineisAttacker = _report.cat == ESkirmishCat.Attack;

			var otherisAttacker = !mineisAttacker;
			var isMyHero = !otherisAttacker;
			var isEnemyHero = !mineisAttacker;

			Image hicon = mineisAttacker ? selfHeadIcon : enemyHeadIcon;
			Image picon = mineisAttacker ? selfProfIcon : enemyProfIcon;
			ClientBattleHero hero = mineisAttacker ? other.hero : mine.hero;
			this.showHeroItem(hicon, picon, hero);

			List<ClientEnemyBoss> bosses = !isMyHero ? other.bosses : mine.bosses;
			GameObject bossRoot = !isMyHero ? selfBossRoot : enemyBossRoot;
			AssignBossItem[] bossItems = !isMyHero ? selfBossItems : enemyBossItems;
			this.showBossItems(bosses, bossRoot, bossItems);

			selfHeroRoot.gameObject.SetActive(mineisAttacker);
			selfBossRoot.gameObject.SetActive(!mineisAttacker);
			enemyHeroRoot.gameObject.SetActive(isEnemyHero);
			enemyBossRoot.gameObject.SetActive(!isEnemyHero);

			selfRoleText.text = mineisAttacker ? StringProvider.LoadString("ui", "邮箱", "@攻击方") : StringProvider.LoadString("ui", "邮箱", "@防守方");
			levelText.text = UIUtils.FormatLevel(mine.hero.level);

			Action<GameObject, ClientKeyValue> onInitItem = (GameObject obj, ClientKeyValue item) =>
			{
				ClientKeyValue cpItem = item;
				EquipData eData = GameData.LoadEquipData((int)cpItem.key);
				if (eData == null)
				{
					// Entries with no EquipData show a positive count for attack reports and a
					// negated count otherwise; for example, a value of 500 shows as -500 on
					// defense. Key 403 is moved to the first slot.
					var num = mineisAttacker ? (int)cpItem.value : -1 * (int)cpItem.value;
					MaterialItem mItem = obj.GetComponent<MaterialItem>();
					mItem.SetMaterialInfo((int)cpItem.key, num, false, true);

					if (cpItem.key == 403)
					{
						mItem.transform.SetSiblingIndex(0);
					}
				}
			};

			// Attack reports list digest.harry and other categories list digest.lost, through the
			// pooled cachedMatObjs grid.
			UIUtils.ShowGrid<ClientKeyValue>(mineisAttacker ? digest.harry : digest.lost, materialParent, cachedMatObjs, materialItem.gameObject, null, onInitItem);



			this.cupText.text = mine.cups.ToString();
			// Elapsed time is GameTime.seconds minus the start time; for example, 3700 − 100
			// passes 3600 seconds to TimeToString before the "ago" suffix.
			this.timeText.text = GameTime.TimeToString((int)(GameTime.seconds - digest.start_time)) + StringProvider.LoadString("ui", "@ago");

			// The win flag is used as is for the default category and inverted for the others.
			var talentsWinLose = _report.cat == default(ESkirmishCat) ? digest.win : !digest.win;

			resultImage.sprite = AtlasFinder.LoadSprite(talentsWinLose ? "结算界面_部件05" : "结算界面_部件04");
			resultImage.SetNativeSize();
			for (int i = 0, max = this.stars.Length; i < max; i++)
			{
				// Star i lights when digest.stars > i, so 2 stars across three images light the
				// first two.
				this.stars[i].sprite = AtlasFinder.LoadSprite(digest.stars > i ? "星星高亮" : "星星灰态");
			}

			changeCupText.text = other.changecups.ToString();
			// A non-negative cup change is shown in green and a negative one in red.
			changeCupText.color = other.changecups >= 0 ? new Color32(132, 223, 3, 255) : new Color32(255, 40, 10, 255);
			revengeGo.SetActive(_report.cat == ESkirmishCat.Defense);
		}

		private void showHeroItem(Image headIcon, Image profIcon, ClientBattleHero hero)
		{
			headIcon.sprite = AtlasFinder.LoadSprite(hero.gender == 2 ? "女主角" : "男主角");
			profIcon.sprite = UIUtils.GetProfessionSprite((Profession)hero.profession);
		}

		private void showBossItems(List<ClientEnemyBoss> bosses, GameObject itemsRoot, AssignBossItem[] bossItems)
		{
			// When no array is passed in, every AssignBossItem under the root, inactive ones
			// included, is reset to an empty locked slot.
			if (bossItems == null)
			{
				bossItems = itemsRoot.GetComponentsInChildren<AssignBossItem>(true);
				for (int i = 0, max = bossItems.Length; i < max; i++)
				{
					bossItems[i].SetSelectItemState(-1, i, -1, false);
					bossItems[i].islock = true;
				}
			}

			int count = 0;
			int maxc = bossItems.Length;
			int maxb = bosses.Count;
			// Slots past the end of the boss list, or whose boss id is zero or less, keep their
			// previous state; only valid entries get a boss and a level.
			for (; count < maxc; count++)
			{
				int iBossId = -1;
				//有boss信息
				if (maxb > count)
				{
					if (bosses[count].boss > 0)
					{
						ClientEnemyBoss item = bosses[count];
						iBossId = item.boss;
					}
				}

				if (iBossId != -1)
				{
					bossItems[count].BossChange(iBossId, -1);
					bossItems[count].SetBossLevel(bosses[count].level);
				}
			}
		}

		private void OnDigestChange(object ob, EventArgs ar)
		{
		}



		public void OnInfomationButton()
		{
			if (clickInfomation != null)
				clickInfomation(this, null);
		}

		public void OnShareButton()
		{
			Messages.Show(StringProvider.LoadString("ui", "@功能未开放"));
		}

		public void OnReplayButton()
		{
			OnTimelineChange(null, null);
		}

		private void OnTimelineChange(object ob, EventArgs ar)
		{
			// Without content, the timeline is requested and playback waits; because this method
			// also handles timelineChange, a later raise comes back here.
			if (!_report.isContentReady)
			{
				_report.SC_GetTimeline();
				return;
			}

			GameStory.StartSkirmishPlay(SkirmishReport.CreateReader(_report.GetDigest()));
			if (sceneChange != null)
			{
				sceneChange(this, null);
			}
		}

		public void OnRevengeButton()
		{

		}
	}
}
