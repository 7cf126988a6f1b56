/*
 * Draws one boss cell that serves either as a numbered slot on a planet (isSlot true) or as an
 * entry in the list of owned bosses (isSlot false). The setup methods label a slot by its index
 * and pass the boss id to BossChange, which switches between the filled and empty views. ClickItem
 * checks the lock and task state, marks the cell's red-point key as seen, then raises clickHandle
 * for the owning screen.
 */
using UnityEngine;
using UnityEngine.UI;
using ME;
using ME.Entity;
using System;
using ME.Localization;

namespace ME.UI
{
	public class AssignBossItem : MonoBehaviour
	{
		public EventHandler clickHandle;

		[SerializeField] public GameObject	ownGo;
		[SerializeField] public GameObject	emptyGo;
		[SerializeField] public GameObject	lineGo;
		[SerializeField] public GameObject  lightGo;
		[SerializeField] public Image		bossIcon;
		[SerializeField] public Image       bossPositionImage;
		[SerializeField] public Image       emptyPositionImage;
		[SerializeField] public GameObject  lockImage;
		[SerializeField] public Text        bossLevel;
		[SerializeField] public Image       emptyBackImage;
		[SerializeField] public UITweener   tween;


		public int planetId { get; set; }
		public int index { get; set; }
		public int bossId { get; set; }
		public bool islock { get; set; }
		public bool isSlot { get; set; }

		// 设置星球属性的boss栏
		public void SetFriendBossItemState (int planet, int index, int bossId, bool islock,int bossLevel)
		{
			// Index 0, 1 or 2 picks the label sprite shared by both position images; any other
			// index leaves them as they were. The level is passed straight to BossChange, so it
			// does not come from the local player's roster.
			isSlot = true;
			this.islock = islock;
			switch (index)
			{
			case 0:
				bossPositionImage.sprite = emptyPositionImage.sprite = AtlasFinder.LoadSprite("美术字_Alpha");
				break;
			case 1:
				bossPositionImage.sprite = emptyPositionImage.sprite = AtlasFinder.LoadSprite("美术字_Beta");
				break;
			case 2:
				bossPositionImage.sprite = emptyPositionImage.sprite = AtlasFinder.LoadSprite("美术字_Gamma");
				break;
			default:
				break;
			}
			BossChange (bossId,bossLevel);
			lineGo.SetActive (false);
			if (lockImage != null) {
				lockImage.SetActive (islock);
			}
			planetId = planet;
			this.index = index;
		}

		// 初始化设置选中的boss栏
		public void SetSelectItemState (int planet, int index, int bossId, bool islock)
		{
			// Same slot setup as above, but the level is read from the roster, and an unlocked
			// slot's empty background is reset to white.
			isSlot = true;
			this.islock = islock;
			switch (index)
			{
			case 0:
				bossPositionImage.sprite = emptyPositionImage.sprite = AtlasFinder.LoadSprite("美术字_Alpha");
				break;
			case 1:
				bossPositionImage.sprite = emptyPositionImage.sprite = AtlasFinder.LoadSprite("美术字_Beta");
				break;
			case 2:
				bossPositionImage.sprite = emptyPositionImage.sprite = AtlasFinder.LoadSprite("美术字_Gamma");
				break;
			default:
				break;
			}
			BossChange (bossId);
			lineGo.SetActive (false);
			if (lockImage != null) {
				lockImage.SetActive (islock);
			}
			if (!islock && emptyBackImage != null) {
				emptyBackImage.color = Color.white;
			}
			planetId = planet;
			this.index = index;
		}

		// 资源栏
		public void SetUnselectItem (int bossId)
		{
			// Roster entries are not slots, so OnItemClick treats a click on one as picking a boss
			// for the selected slot.
			isSlot = false;
			BossChange (bossId);
			lineGo.SetActive (true);
			emptyPositionImage.gameObject.SetActive (false);
			if (emptyBackImage != null) {
				emptyBackImage.color = Color.white;
			}
		}

		/// <summary>
		/// A bossId of -1 shows the empty view; any other id shows the icon and level. A level of
		/// -1 means read it from the main player's roster, so BossChange(7) shows roster boss 7's
		/// level while BossChange(7, 3) shows 3. bossId is stored first, and if the soldier data or
		/// roster entry is missing the method returns early, leaving the previous icon or level
		/// text.
		/// </summary>
		public void BossChange (int bossId, int level = -1)
		{
			this.bossId = bossId;
			if (bossId == -1) {
				ownGo.SetActive (false);
				emptyGo.SetActive (true);
			} else {
				ownGo.SetActive (true);
				emptyGo.SetActive (false);
				SoldierData soldierData = GameData.LoadSoldierData (bossId);
				if (soldierData == null) {
					return;
				}
				bossIcon.sprite = AtlasFinder.LoadSprite (soldierData.icon);
				int tempLevel = 0;
				if (level == -1)
				{
					PlayerBoss playerBoss = PlayerManager.mainPlayer.roster.GetBoss(bossId);
					if (playerBoss == null)
					{
						return;
					}
					tempLevel = playerBoss.level;
				}
				else
				{
					tempLevel = level;
				}
				
				bossLevel.text = tempLevel.ToString();
			}
		}

		public void SetBossLevel (int level)
		{
			bossLevel.text = level.ToString();
		}

		public void ClickItem ()
		{
			// Locked slots and bosses on a task only show a message. Otherwise the seen key is
			// marked before clickHandle is raised: a boss marks "OwnBoss" plus its id, an empty
			// slot on planet 4 at index 1 marks "BossSlot4_1".
			if (islock) {
				Messages.Show (StringProvider.LoadString ("ui", "大星云界面", "@升级科技"));
				return;
			}
			if (PlayerManager.mainPlayer.roster.IsBossOnTask (bossId)) {
				Messages.Show (StringProvider.LoadString ("ui", "大星云界面", "@boss升级中"));
				return;
			}
			if (bossId > 0) {
				RedPointUtils.SetSaveState ("OwnBoss" + bossId);
			} else {
				RedPointUtils.SetSaveState ("BossSlot" + planetId + "_" + index);
			}
			if (null != clickHandle) {
				clickHandle (this, EventArgs.Empty);
			}
		}
	}
}
