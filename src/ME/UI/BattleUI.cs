/*
 * Drives the in-battle heads-up display. On enable it chooses the PVE or PVP layout from whichever
 * session exists, subscribes to scene events, and sets the timer, portrait and energy-bar colour;
 * on disable it removes those subscriptions. The scene's "MainSoldierChanged" event is where the
 * own and enemy players and the main soldier are fetched from the BattleController, their property
 * refs are bound to the HP, MP, SP and pean displays, and the buff and skill widgets are rebuilt.
 * A coroutine polls once a second for a living boss to show in the boss panel, and it restarts
 * when that boss's HP progress reaches zero. Tick events drive the countdown and its warning
 * pop-ups, and the Close path goes through a confirmation dialog before ending or leaving the
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using ME.Entity;
using ME.Localization;
using ME.Scene;
using ME.UI;
using System;
using UnityEngine;
using UnityEngine.UI;
using ME.Utils;
using pelvavio.battle;
using pelvavio;

namespace ME.UI
{
	public class BattleUI : MonoBehaviour
	{
		/// <summary>
		/// Fetched in OnEnable and used for every event registration and most lookups, so all
		/// handlers here run only after OnEnable has set it.
		/// </summary>
		private PlanetScene _scene;
		
		/// <summary>
		/// Fetched in OnEnable; supplies the players, the main soldier and the revive count shown
		/// by this UI.
		/// </summary>
		private BattleController _battleController;
		
		/// <summary>
		/// Assigned only in OnOwnPlanetSoldierChange, so it stays null until the first
		/// "MainSoldierChanged" event.
		/// </summary>
		private PlanetPlayer _ownPlanetPlayer;
		
		/// <summary>
		/// Assigned only in OnOwnPlanetSoldierChange; UpdateResource reads every loot figure from
		/// this player's properties.
		/// </summary>
		private PlanetPlayer _enemyPlanetPlayer;

		/// <summary>
		/// Assigned only in OnOwnPlanetSoldierChange; its property refs and buff events feed the
		/// bars and buff icons.
		/// </summary>
		private PlanetSoldier _ownPlanetSoldier;
		
		public Image portraitImage;
		
		public Text levelText;
		
		public SliderChanger hpSlider;
		
		public SliderChanger mpSlider;

		public Image mpFill;

		/// <summary>
		/// Live property refs taken from the main soldier; handlers attach to their ValueChanged
		/// events in OnOwnPlanetSoldierChange and detach in OnDisable.
		/// </summary>
		private RefProperties.FloatRef _hp;
		
		private RefProperties.FloatRef _hpMax;
		
		private RefProperties.FloatRef _mp;
		
		private RefProperties.FloatRef _mpMax;
		
		private RefProperties.FloatRef _sp;
		
		public Text leftTimeText;

		/// <summary>
		/// Second on the scene clock at which the countdown reaches zero; OnBattleTick shows
		/// nothing while it is zero or less.
		/// </summary>
		private int _battleTotalTime;
		
		/// <summary>
		/// The first N toggles are lit by SetStarCount, where N is the scene's star count.
		/// </summary>
		public Toggle[] stars;

		public GameObject ownResourceGo;

		public Text ownPlayerNameText;

		public Text ownGoldText;

		public Text ownElixirText;

		public GameObject enemyResourceGo;

		public Text enemyPlayerNameText;

		public Text enemyGoldText;

		public Text enemyElixirText;

		public GameObject enemyInfoGo;

		public Image enemyProfessionImage;

		public Text enemyLevelText;

		public Text enemyNameText;

		public GameObject taskGo;

		public Image battleStateImage;

		public GameObject skillGo;
		
		/// <summary>
		/// Slot i shows spell i of the main soldier's current shapes, filled in by
		/// OnSoldierShapeChange.
		/// </summary>
		public BattleUISkillItem[] skillItems;
		
		public BattleUISPSkillItem spSkillItem;

		public GameObject soldierGo;

		public Text reviveCountText;
		
		/// <summary>
		/// Slot i shows queue slot i of the own player.
		/// </summary>
		public BattleUISoldierItem[] soldierItems;

		public UITweener[] tweeners;

		/// <summary>
		/// Enabled only while HP is below a quarter of its maximum and above zero.
		/// </summary>
		public UITweener[] lowHPTweeners;

		public GameObject lowHPGo;

		public BattleBuffTemplate buffTemplate;

		public RectTransform buffParent;

		/// <summary>
		/// Pool of buff widgets; OnSoldierBuffAdd reuses inactive entries before instantiating new
		/// ones.
		/// </summary>
		private List<BattleBuffTemplate> _buffs;

		public BattleSpecialBuffTemplate specialBuffTemplate;

		public RectTransform specialBuffParent;

		/// <summary>
		/// Pool of aura buff icons, managed like _buffs but keyed by buff id instead of buff
		/// instance.
		/// </summary>
		private List<BattleSpecialBuffTemplate> _specialBuffs;

		public GameObject bossGo;

		public Image bossPortraitImage;

		public Text bossLevelText;

		public Slider bossHpSlider;
		/// <summary>
		/// Progress ref of the boss found by GetBoss; it is replaced each time a new boss is found.
		/// </summary>
		private RefProperties.FloatRef _bossHp;
		
		public Slider bossSpellSlider;
		private RefProperties.FloatRef _bossSpell;

		//PVP战利品
		private RefProperties.IntegerRef _pean;

		public GameObject cureGo;

		public Image bossDirectionImage;

		public Text peanText;

		/// <summary>
		/// Remaining-second values at which OnBattleTick shows the warning pop-up and plays a
		/// sound.
		/// </summary>
		private List<int> _timeWarningPoints = new List<int>()
		{
			1,2,3, 10, 20, 30
		};

		//倒计时警告
		public GameObject timeWarningGo;

		public TweenScale timeWarningTween;

		public BeautifulNumber timeWarningNum;

		public AudioClip timeWarningAudio_1;

		public AudioClip timeWarningAudio_2;

		public AudioClip timeWarningAudio_3;

		//命中飘字
		public BattleFlyboardUI flyboardUI;

		//上次出现过的Buff
		private List<int> _appearBuff = new List<int>();

		//战斗时间字体表
		Color leftTimeRedColor = new Color32(255, 40, 10, 255);

		//收获时间字体颜色
		Color harvestTimeColor = new Color32(255, 201, 51, 255);

		//收获标志
		public GameObject harvestGo;

		/// <summary>
		/// Both sessions are checked independently, so each session type that is present applies
		/// its own panel setup.
		/// </summary>
		void OnEnable()
		{
			StorySession storySession = GameStory.GetSession<StorySession>();
			if (storySession != null)
			{
				SetPVEInfo(storySession);
			}
			
			SkirmishSession skirmishSession = GameStory.GetSession<SkirmishSession>();
			if (skirmishSession != null)
			{
				SetPVPInfo(skirmishSession);
			}
			
			_scene = GameStory.GetScene();
			_scene.RegisterEvt("Harvest", IntoHarvest, false);
			_scene.RegisterEvt("MainSoldierChanged", OnOwnPlanetSoldierChange, false);
			_scene.RegisterEvt("Tick", OnBattleTick, false);
			_scene.RegisterEvt("Progress", OnSceneProgressChanged);
			_scene.RegisterEvt("OnSoldierAuraStarted", OnSpecialBuffAdd, false);
			_scene.RegisterEvt("OnSoldierAuraEnded", OnSpecialBuffRemove, false);
			// Only a Time task sets a countdown length; without one the timer text stays "N/A" and
			// ticks do nothing.
			PlanetTask task = _scene.FindTaskByType(ETaskType.Time);
			if (task != null)
			{
				_battleTotalTime = task.x;
			}
			else
			{
				leftTimeText.text = "N/A";
			}
			
			_battleController = GameStory.GetController<BattleController>();
			
			// Plays each entry tweener forward on every enable.
			for (int i = 0, imax = tweeners.Length; i < imax; i++)
			{
				tweeners[i].PlayForward();
			}

			// The portrait uses PlayerManager's main soldier, not the controller's, so it is set
			// once here and is not touched again when the soldier changes.
			portraitImage.sprite = AtlasFinder.LoadSprite(PlayerManager.mainSoldier.GetPortraitIcon());
			
			reviveCountText.text = _battleController.reviveCount.ToString();
			// Shows aura buffs that soldiers already carry when the battle opens; _appearBuff
			// stops the later aura events from adding them again.
			ChectAllBuffs();
			Profession type = PlayerManager.mainPlayer.professionType;
			// Any other profession leaves the fill colour as it is set on the image.
			switch (type)
			{
				case Profession.enmProfession_Warrior:
					mpFill.color = new Color32(239, 61, 1, 255);
					break;
				case Profession.enmProfession_Mage:
					mpFill.color = new Color32(41, 184, 255, 255);
					break;
				case Profession.enmProfession_Thieves:
					mpFill.color = new Color32(240, 195, 50, 255);
					break;
			}
		}

		/// <summary>
		/// Undoes the subscriptions made in OnEnable, OnOwnPlanetSoldierChange,
		/// OnSoldierShapeChange and GetBoss; each block is null-guarded because some refs are bound
		/// only after later events.
		/// </summary>
		void OnDisable()
		{
			if (_scene != null)
			{
				_scene.UnregisterEvt("MainSoldierChanged", OnOwnPlanetSoldierChange);
				_scene.UnregisterEvt("Tick", OnBattleTick);
				_scene.UnregisterEvt("Progress", OnSceneProgressChanged);
				_scene.UnregisterEvt("OnSoldierAuraStarted", OnSpecialBuffAdd);
				_scene.UnregisterEvt("OnSoldierAuraEnded", OnSpecialBuffRemove);
			}
			if (_ownPlanetSoldier != null)
			{
				_ownPlanetSoldier.Unregister2("ShapeChanged", OnSoldierShapeChange);
				_ownPlanetSoldier.Unregister2("AddBuff", OnSoldierBuffAdd);
				_ownPlanetSoldier.Unregister2("RemoveBuff", OnSoldierBuffRemove);
			}
			if (_battleController != null)
			{
				_battleController.reviveCountHandler -= OnSpawn;
			}
			if (_hp != null)
			{
				_hp.ValueChanged -= OnHPChange;
			}
			if (_hpMax != null)
			{
				_hpMax.ValueChanged -= OnHPChange;
			}
			if (_mp != null)
			{
				_mp.ValueChanged -= OnMPChange;
			}
			if (_mpMax != null)
			{
				_mpMax.ValueChanged -= OnMPChange;
			}
			if (_sp != null)
			{
				_sp.ValueChanged -= spSkillItem.OnSPChange;
			}
			if (_bossHp != null)
			{
				_bossHp.ValueChanged -= OnBossHpChange;
			}
			if (_bossSpell != null)
			{
				_bossSpell.ValueChanged -= OnBossSpellChange;
			}
			if (_pean != null)
			{
				_pean.ValueChanged -= OnPeanChange;
			}
			// GetBoss may have registered a visibility handler on any legendary leader, so each
			// one is unregistered here.
			List<PlanetSoldier> bosses = _scene.FindSoldiersByCat(ESoldierCat.LegendaryLeader);
			for (int i = 0, imax = bosses.Count; i < imax; i++)
			{
				if (bosses[i] == null)
				{
					continue;
				}
				bosses[i].Unregister1("VisibilityChanged", OnBossVisibilityChanged);
			}
			// Clears every star so that a later enable starts from zero.
			SetStarCount(0);
		}

		/// <summary>
		/// The task panel is shown only when the episode data for the session's chapter and episode
		/// loads.
		/// </summary>
		private void SetPVEInfo(StorySession storySession)
		{
			if (storySession == null)
			{
				return;
			}

			EpisodeData data = GameData.LoadStory(storySession.chapter, storySession.episode);
			if (data == null)
			{
				return;
			}
			
			taskGo.SetActive(true);
		}
		
		/// <summary>
		/// Each missing player or soldier returns early, so the enemy and resource panels keep
		/// whatever active state they already had.
		/// </summary>
		private void SetPVPInfo(SkirmishSession skirmishSession)
		{
			if (skirmishSession == null)
			{
				return;
			}

			PlanetPlayer localPlanetPlayer = skirmishSession.GetLocalPlayer();
			if (localPlanetPlayer == null)
			{
				return;
			}
			
			PlanetPlayer enemyPlanetPlayer = skirmishSession.GetEnemyPlayer();
			if (enemyPlanetPlayer == null)
			{
				return;
			}

			PlanetSoldier planetSoldier = enemyPlanetPlayer.GetMainSoldier();
			if (planetSoldier == null)
			{
				return;
			}
			
			enemyInfoGo.SetActive(true);
			enemyNameText.text = enemyPlanetPlayer.name;
			enemyLevelText.text = UIUtils.FormatLevel(planetSoldier.level);
			enemyProfessionImage.sprite = UIUtils.GetProfessionSprite(planetSoldier.clazz);

			enemyResourceGo.SetActive(true);
			// Enemy gold shown is the sum of the two stealable sources, floored and clamped by
			// GetInt; for example 120.7 + 30.6 = 151.3, which is shown as 151.
			enemyGoldText.text = GetInt(enemyPlanetPlayer.properties.GetFloat("战斗.金币库可夺取") + enemyPlanetPlayer.properties.GetFloat("战斗.金币矿可夺取")).ToString();
			enemyElixirText.text = GetInt(enemyPlanetPlayer.properties.GetFloat("战斗.原质库可夺取") + enemyPlanetPlayer.properties.GetFloat("战斗.原质矿可夺取")).ToString();

			ownResourceGo.SetActive(true);
			// The own loot figures are also read from the enemy player's properties.
			ownGoldText.text = GetInt(enemyPlanetPlayer.properties.GetFloat("战斗.金币夺取")).ToString();
			ownElixirText.text = GetInt(enemyPlanetPlayer.properties.GetFloat("战斗.原质夺取")).ToString();
			
			taskGo.SetActive(false);
		}

		/// <summary>
		/// Lights the toggles below starCount; with three toggles and starCount 2 the result is on,
		/// on, off, and a count of 0 turns all of them off.
		/// </summary>
		private void SetStarCount(int starCount)
		{
			for (int i=0,imax=stars.Length;i<imax;i++)
			{
				stars[i].isOn = (i < starCount);
			}
		}

		/// <summary>
		/// Moves focus to the controller's main soldier; does nothing before OnEnable or when there
		/// is no soldier.
		/// </summary>
		public void FocusHero()
		{
			if (_battleController != null)
			{
				PlanetSoldier planetSoldier = _battleController.GetMainSoldier();
				if (planetSoldier != null)
				{
					planetSoldier.Focus();
				}
			}
		}

		/// <summary>
		/// Moves focus to the scene's active boss, if there is one.
		/// </summary>
		public void FocusBoss()
		{
			if (_scene != null)
			{
				PlanetSoldier boss = _scene.GetActiveBoss();
				if (boss != null)
				{
					boss.Focus();
				}
			}
		}
		
		/// <summary>
		/// Public entry that starts another run of the boss search coroutine.
		/// </summary>
		public void UpdataBoss()
		{
			StartCoroutine(GetBoss());
		}

		/// <summary>
		/// Hides the boss panel and unhooks the old boss refs, then gathers the candidates:
		/// legendary leaders plus any soldier flagged to show a head, without duplicates. It loops
		/// until harvest begins, the candidate list is empty, or a boss is found. Each pass waits
		/// one second and then binds the first candidate that is non-null, alive and not Deactived.
		/// </summary>
		private IEnumerator GetBoss()
		{
			bossGo.SetActive(false);
			
			if (_bossHp != null)
			{
				_bossHp.ValueChanged -= OnBossHpChange;
			}
			if (_bossSpell != null)
			{
				_bossSpell.ValueChanged -= OnBossSpellChange;
			}
			List<PlanetSoldier> boss = _scene.FindSoldiersByCat(ESoldierCat.LegendaryLeader);
			List<PlanetSoldier> showHeadBoss = _scene.FindSoldiersByShowHead(true);
			for (int i = 0, icount = showHeadBoss.Count; i < icount; i++)
			{
				// IndexOf keeps a soldier that is both a legendary leader and show-head from
				// entering the list twice.
				int index = boss.IndexOf(showHeadBoss[i]);
				if (index < 0)
				{
					boss.Add(showHeadBoss[i]);
				}
			}
            while(true)
            {
				// Harvest is checked before the wait, so the state icon and the timer colour
				// switch as soon as the coroutine runs.
				if(_scene.state == EBattleState.Harvest)
				{
					battleStateImage.sprite = AtlasFinder.LoadSprite("战斗内_胜利拾取标志");
					leftTimeText.color = harvestTimeColor;
					break;
				}
				if(boss.Count == 0)
				{
					break;
				}
				// The wait comes before the scan, so the panel stays hidden for at least one
				// second even when a boss is ready.
				yield return new WaitForSeconds(1);
				bool isfind = false;

				for (int i = 0, length = boss.Count; i < length; i++)
				{
					if (boss[i] != null)
					{
						// Tests the Deactived bit of the volatile state flags; a dead or
						// deactivated candidate is skipped in favour of the next one.
						if ((!boss[i].isAlive || ((boss[i].volatileState & EVolatileState.Deactived) != 0)))
						{
							continue;
						}
						boss[i].Register1("VisibilityChanged", OnBossVisibilityChanged, false);
						OnBossVisibilityChanged(boss[i]);
						RefProperties pro = boss[i].properties;
					
						bossPortraitImage.sprite = AtlasFinder.LoadSprite(boss[i].data.icon);
						bossLevelText.text = UIUtils.FormatLevel(boss[i].level);

						_bossHp = pro.GetFloatRef("HitPointProgress");
						_bossSpell = pro.GetFloatRef("SpellProgress");

						_bossHp.ValueChanged += OnBossHpChange;
						_bossSpell.ValueChanged += OnBossSpellChange;

						// Calling the handlers directly syncs both sliders with the new boss at
						// once, without waiting for its values to change.
						OnBossHpChange(null, EventArgs.Empty);
						OnBossSpellChange(null, EventArgs.Empty);
						
						bossGo.SetActive(true);

						// Points the planet indicator at the boss that was just bound.
						_battleController.SetPlanetIndicatorTarget(boss[i]);
						isfind = true;
						break;
					}
				}
				if(isfind)
				{
					break;
				}

			}
			

		}

		/// <summary>
		/// Progress is hp divided by max, with 0 used when the max is 0. For example 20/100 = 0.2
		/// counts as low HP, while 0 does not, so a dead soldier shows no warning.
		/// </summary>
		private void OnHPChange(object sender, EventArgs e)
		{
			float hpProgress = ((_hpMax.value == 0f) ? 0f : (_hp.value / _hpMax.value));
			hpSlider.Change(_hp.value, _hpMax.value);

			bool bLowHP =(hpProgress < 0.25f && hpProgress>0f) ;
			for (int i = 0; i < lowHPTweeners.Length; ++i)
			{
				if (!bLowHP)
				{
					// Rewinds each tween and samples it at time 0, so the tweened elements return
					// to their starting look before the tween is disabled.
					lowHPTweeners[i].ResetToBeginning();
					lowHPTweeners[i].Sample(0, false);
				}
				lowHPTweeners[i].enabled = bLowHP;
			}
			lowHPGo.SetActive(bLowHP);
		}

		private void OnMPChange(object sender, EventArgs e)
		{
			mpSlider.Change(_mp.value, _mpMax.value);
		}

		/// <summary>
		/// At zero progress the boss counts as beaten, and a new GetBoss run looks for the next
		/// one.
		/// </summary>
		private void OnBossHpChange(object sender, EventArgs e)
		{
			float f = _bossHp.value;
			bossHpSlider.value = f;
			if(f <= 0)
			{
				StartCoroutine(GetBoss());
			}
		}

		private void OnBossSpellChange(object sender, EventArgs e)
		{
			float f = _bossSpell.value;
			bossSpellSlider.value = f;
			// The spell bar is hidden while progress is below 0.05 and shown again above it.
			if(f < 0.05)
			{
				bossSpellSlider.gameObject.SetActive(false);
			}
			else
			{
				bossSpellSlider.gameObject.SetActive(true);

			}
		}

		private void OnBossVisibilityChanged(object sender)
		{
		}

		/// <summary>
		/// Keeps an arrow on the screen edge pointing from the screen centre toward the boss,
		/// updating once per frame until the own soldier or the boss is null. The angle from the
		/// centre is compared with the corner angle to pick the edge the arrow sits on. For
		/// example, on 1920x1080 the half sizes are 960 and 540, the corner angle is atan2(540,
		/// 960) ≈ 29.4°, and a boss straight to the right (0°) falls in the right-edge branch.
		/// </summary>
		private IEnumerator _UpdateBossDirection(PlanetSoldier boss)
		{
			RectTransform rt = bossDirectionImage.rectTransform;

			// 计算半屏幕宽高
			float halfScreenWidth = 0.5f * Screen.width;
			float halfScreenHeight = 0.5f * Screen.height;

			CanvasScaler canvasScaler = GetComponentInParent<CanvasScaler>();
			// Converts screen pixels to canvas units from the reference height; a reference of
			// 1080 on a 2160-pixel screen gives 0.5.
			float scaleFactor = canvasScaler.referenceResolution.y / Screen.height;

			// 计算半屏幕对角线角度
			float screenCornerAngle = Mathf.Atan2(halfScreenHeight, halfScreenWidth);
			float screenCornerDegrees = screenCornerAngle / Mathf.PI * 180.0f;

			while (true)
			{
				if (_ownPlanetSoldier == null)
				{
					break;
				}

				if (boss == null)
				{
					break;
				}

				Vector3 bossPos = Vector3.zero;
				Vector3 bossNormal = Vector3.zero;

				// Maps the boss's 2D planet position to a world position, which the camera then
				// projects to screen pixels.
				_scene.represent.TranslatePositionQuickForce(boss.position2d, ref bossPos, ref bossNormal);

				Vector3 screenPos = _scene.planetCamera.theCamera.WorldToScreenPoint(bossPos);

				// 计算箭头朝向
				float angle = Mathf.Atan2(screenPos.y - halfScreenHeight, screenPos.x - halfScreenWidth);
				// Degrees run from -180 to 180, with 0 meaning directly right of the screen
				// centre.
				float degrees = angle / Mathf.PI * 180.0f;

				// 旋转箭头朝向目标
				rt.localRotation = Quaternion.Euler(0, 0, degrees + 90);

				// 依据角度设置箭头位置和旋转方向
				if (degrees > -180.0f + screenCornerDegrees && degrees <= -screenCornerDegrees)
				{
					// Bottom edge: y is fixed at minus the half height and x = y / tan(angle).
					// Half the arrow size is added to pull it back inside the screen.
					rt.anchoredPosition = new Vector2(-halfScreenHeight / Mathf.Tan(angle), -halfScreenHeight) * scaleFactor + new Vector2(rt.sizeDelta.y / Mathf.Tan(angle), rt.sizeDelta.y) * 0.5f; // 加上箭头自适应半宽高
				}
				else if (degrees > -screenCornerDegrees && degrees <= screenCornerDegrees)
				{
					// Right edge: x is fixed at the half width and y = tan(angle) · x. Half the
					// arrow size is subtracted to keep it on screen.
					rt.anchoredPosition = new Vector2(halfScreenWidth, (Mathf.Tan(angle) * halfScreenWidth)) * scaleFactor - new Vector2(rt.sizeDelta.x, Mathf.Tan(angle) * rt.sizeDelta.x) * 0.5f; // 减去箭头自适应半宽高
				}
				else if (degrees > screenCornerDegrees && degrees <= 180.0f - screenCornerDegrees)
				{
					// Top edge, mirroring the bottom-edge case with the half height positive and
					// the arrow offset subtracted.
					rt.anchoredPosition = new Vector2(halfScreenHeight / Mathf.Tan(angle), halfScreenHeight) * scaleFactor - new Vector2(rt.sizeDelta.y / Mathf.Tan(angle), rt.sizeDelta.y) * 0.5f; // 减去箭头自适应半宽高
				}
				else
				{
					// Left edge, covering the angles beyond 180 minus the corner angle in either
					// direction.
					rt.anchoredPosition = new Vector2(-halfScreenWidth, (Mathf.Tan(angle) * -halfScreenWidth)) * scaleFactor + new Vector2(rt.sizeDelta.x, Mathf.Tan(angle) * rt.sizeDelta.x) * 0.5f; // 加上箭头自适应半宽高
				}

				// A non-null yield resumes the loop on the next frame.
				yield return 1;
			}
		}

		private void OnPeanChange(object sender, EventArgs e)
		{
			peanText.text = "当前豆豆数：" + _pean.value.ToString();
		}

		/// <summary>
		/// Progress events refresh the stars first and then the loot figures.
		/// </summary>
		private void OnSceneProgressChanged(object sender)
		{
			SetStarCount(_scene.stars);

			UpdateResource();
		}
		
		/// <summary>
		/// Own loot is what has already been taken. Enemy remaining is both stealable sources minus
		/// what was taken; for example 1000 + 200 − 350 = 850, and the result is clamped to 0 when
		/// more has been taken than the sources hold.
		/// </summary>
		private void UpdateResource()
		{
			ownGoldText.text = GetInt(_enemyPlanetPlayer.properties.GetFloat("战斗.金币夺取")).ToString();
			ownElixirText.text = GetInt(_enemyPlanetPlayer.properties.GetFloat("战斗.原质夺取")).ToString();

			enemyGoldText.text = GetInt(_enemyPlanetPlayer.properties.GetFloat("战斗.金币库可夺取") + _enemyPlanetPlayer.properties.GetFloat("战斗.金币矿可夺取") - _enemyPlanetPlayer.properties.GetFloat("战斗.金币夺取")).ToString();
			enemyElixirText.text = GetInt(_enemyPlanetPlayer.properties.GetFloat("战斗.原质库可夺取") + _enemyPlanetPlayer.properties.GetFloat("战斗.原质矿可夺取") - _enemyPlanetPlayer.properties.GetFloat("战斗.原质夺取")).ToString();
		}

		/// <summary>
		/// Floors and then clamps negatives to zero; for example -0.5 floors to -1 and is shown as
		/// 0, and 7.9 becomes 7.
		/// </summary>
		private int GetInt(float f)
		{
			return Mathf.Clamp(Mathf.FloorToInt(f), 0, int.MaxValue);
		}

		/// <summary>
		/// Rebinds every display to the controller's current players and main soldier. It runs on
		/// each "MainSoldierChanged" event, so it must repeat all the wiring done for the previous
		/// soldier.
		/// </summary>
		private void OnOwnPlanetSoldierChange(object sender)
		{
			_ownPlanetPlayer = _battleController.player;
            _enemyPlanetPlayer = _battleController.enemyPlayer;
            _ownPlanetSoldier = _battleController.GetMainSoldier();

            levelText.text = UIUtils.FormatLevel(PlayerManager.mainSoldier.level);

            // A player without a prototype is shown with the localized computer-player label.
            ownPlayerNameText.text = (_ownPlanetPlayer.prototype != null) ? _ownPlanetPlayer.prototype.name : StringProvider.LoadString("ui", "战斗", "@电脑");
            enemyPlayerNameText.text = (_enemyPlanetPlayer.prototype != null) ? _enemyPlanetPlayer.prototype.name : StringProvider.LoadString("ui", "战斗", "@电脑");

            UpdateResource();

            RefProperties pro = _ownPlanetSoldier.properties;
            _hp = pro.GetFloatRef("@@当前生命总值");
            _hpMax = pro.GetFloatRef("@@当前生命上限");
            _mp = pro.GetFloatRef("当前能量");
            _mpMax = pro.GetFloatRef("当前能量上限");
            _sp = pro.GetFloatRef("当前SP(EX)");
            _pean = pro.GetIntegerRef("当前豆豆");

            _hp.ValueChanged += OnHPChange;
            _hpMax.ValueChanged += OnHPChange;
            _mp.ValueChanged += OnMPChange;
            _mpMax.ValueChanged += OnMPChange;
            _pean.ValueChanged += OnPeanChange;
            
            // 状态条
            hpSlider.Change(_hp.value, _hp.value, _hpMax.value);
			mpSlider.Change(_mp.value, _mp.value, _mpMax.value);

			OnPeanChange(null, EventArgs.Empty);

            // Starts a boss search for the new battle state.
            StartCoroutine(GetBoss());
            
            // 技能
            _ownPlanetSoldier.Unregister2("ShapeChanged", OnSoldierShapeChange);
            _ownPlanetSoldier.Register2("ShapeChanged", OnSoldierShapeChange);
            _ownPlanetSoldier.Unregister2("AddBuff", OnSoldierBuffAdd);
            _ownPlanetSoldier.Register2("AddBuff", OnSoldierBuffAdd);
            _ownPlanetSoldier.Unregister2("RemoveBuff", OnSoldierBuffRemove);
            _ownPlanetSoldier.Register2("RemoveBuff", OnSoldierBuffRemove);

            // Hides every pooled buff widget, then replays the soldier's current buffs through
            // OnSoldierBuffAdd so the icons match the new soldier.
            if (_buffs != null)
            {
                for (int i = 0, imax = _buffs.Count; i < imax; i++)
                {
                    _buffs[i].gameObject.SetActive(false);
                }
            }

            _ownPlanetSoldier.ForEachBuff_unsafe( (Buff buff) => {
                OnSoldierBuffAdd(_ownPlanetSoldier, buff);
            });

            // Null arguments are enough here, because the shape handler reads everything it needs
            // from the fields.
            OnSoldierShapeChange(null, null);
        }

        /// <summary>
        /// Fills the skill slots from the spells of the own player's main soldier shapes, binds the
        /// special skill at index 0 to the SP ref, fills the soldier slots from the queue, and
        /// hooks the revive counter. It relies on _sp and _ownPlanetPlayer being set by
        /// OnOwnPlanetSoldierChange.
        /// </summary>
        private void OnSoldierShapeChange(object sender, object arg)
        {
	        for (int i=0,imax=skillItems.Length;i<imax;i++)
	        {
		        BattleUISkillItem skillItem = skillItems[i];
		        skillItem.SetSkill(_ownPlanetPlayer.GetMainSoldier().shapes.GetSpell(i));
	        }

	        Skill specialSkill = _ownPlanetSoldier.GetSpecial(0);
	        if (specialSkill != null)
	        {
				spSkillItem.SetSkill(specialSkill);
				// Removing before adding leaves one SP subscription even after repeated shape
				// changes, and the direct call syncs the item at once.
				_sp.ValueChanged -= spSkillItem.OnSPChange;
				_sp.ValueChanged += spSkillItem.OnSPChange;
				spSkillItem.OnSPChange(_sp, EventArgs.Empty);		        
	        }

	        for (int i=0,imax=soldierItems.Length;i<imax;i++)
	        {
		        BattleUISoldierItem soldierItem = soldierItems[i];
		        soldierItem.SetSoldier(_ownPlanetPlayer.GetQueueSlot(i));
	        }
	        _battleController.reviveCountHandler -= OnSpawn;
	        _battleController.reviveCountHandler += OnSpawn;
	        soldierGo.SetActive(true);
        }

        /// <summary>
        /// Revive-count callback; once the count reaches zero or below, the cure button is hidden.
        /// </summary>
        private void OnSpawn()
        {
	        reviveCountText.text = _battleController.reviveCount.ToString();
	        if (_battleController.reviveCount <= 0)
	        {
		        cureGo.SetActive(false);
	        }
        }

		/// <summary>
		/// Ignores events from other soldiers and non-Buff arguments. A buff already shown by an
		/// active widget is refreshed in place; otherwise the first inactive widget is reused, or a
		/// new one is instantiated under buffParent.
		/// </summary>
		private void OnSoldierBuffAdd(object sender, object arg)
		{
			if (sender != _ownPlanetSoldier)
			{
				return;
			}
			Buff buff = arg as Buff;
			if (buff == null)
			{
				return;
			}

			BattleBuffTemplate targetTemplate = null;
			if (_buffs != null)
			{
				for (int i=0,imax=_buffs.Count;i<imax;i++)
				{
					if (_buffs[i].gameObject.activeSelf && _buffs[i].buff == buff)
					{
						_buffs[i].Refresh();
						return;
					}
				}

				for (int i=0,imax=_buffs.Count;i<imax;i++)
				{
					if (!_buffs[i].gameObject.activeSelf)
					{
						targetTemplate = _buffs[i];
						targetTemplate.gameObject.SetActive(true);
						break;
					}
				}
			}

			if (targetTemplate == null)
			{
				targetTemplate = Instantiate(buffTemplate);
				targetTemplate.transform.SetParent(buffParent, false);
			}
			targetTemplate.SetBuff(buff);
			
			if (_buffs == null)
			{
				_buffs = new List<BattleBuffTemplate>();
			}
			_buffs.Add(targetTemplate);
		}
		
		/// <summary>
		/// Hides the first widget bound to the removed buff, comparing buff instances, and leaves
		/// it in the pool for reuse.
		/// </summary>
		private void OnSoldierBuffRemove(object sender, object arg)
		{
			if (_buffs == null)
			{
				return;
			}
			if (sender != _ownPlanetSoldier)
			{
				return;
			}
			Buff buff = arg as Buff;
			if (buff == null)
			{
				return;
			}

			for (int i = 0, imax = _buffs.Count; i < imax; i++)
			{
				if (_buffs[i].buff == buff)
				{
					_buffs[i].gameObject.SetActive(false);
					return;
				}
			}
		}

		private void ChectAllBuffs()
		{
			_scene.ForEachSoldier_unsafe(ForeachSoldier);
		}

		/// <summary>
		/// Follows each aura id to its aura data and then to its buff data, skipping entries that
		/// fail to load and ids already in _appearBuff.
		/// </summary>
		private void ForeachSoldier(PlanetSoldier soldier)
		{
			if (soldier.data.auras != null && soldier.data.auras.Length > 0)
			{
				for (int j = 0, jmax = soldier.data.auras.Length; j < jmax; j++)
				{
					AuraData auraData = GameData.LoadAuraData(soldier.data.auras[j]);
					if (auraData == null)
					{
						continue;
					}
					BuffData data = GameData.LoadBuffData(auraData.buff);
					if (data == null)
					{
						continue;
					}
					if(_appearBuff.Contains(data.id))
					{
						continue;
					}
					_OnSpecialBuffAdd(data.id);
				}
			}
		}
		/// <summary>
		/// Reacts to aura start events. Only buffs whose show mode has the RelativeBuff or
		/// PredictBuff bit get an icon, and an id is shown once.
		/// </summary>
		private void OnSpecialBuffAdd(object sender, object args)
		{
			if (specialBuffTemplate == null)
			{
				return;
			}
			SoldierAura soldierAura = args as SoldierAura;
			if (soldierAura == null)
			{
				return;
			}

			AuraData auraData = GameData.LoadAuraData(soldierAura.id);
			if (auraData == null)
			{
				return;
			}

			BuffData data = GameData.LoadBuffData(auraData.buff);
			if (data == null)
			{
				return;
			}

			if ((data.showMode & EBuffShowMode.RelativeBuff) == 0 && (data.showMode & EBuffShowMode.PredictBuff) == 0)
			{
				return;
			}
			if(_appearBuff.Contains(data.id))
			{
				return;
			}
            _OnSpecialBuffAdd(data.id);
		}

        /// <summary>
        /// Records the id first, returns if an active icon already has it, then reuses an inactive
        /// icon or instantiates one named with the current pool count as a suffix.
        /// </summary>
        private void _OnSpecialBuffAdd(int id)
        {
	        _appearBuff.Add(id);
			BattleSpecialBuffTemplate targetTemplate = null;
			if (_specialBuffs != null)
			{
				for (int i=0,imax=_specialBuffs.Count;i<imax;i++)
				{
					if (_specialBuffs[i].gameObject.activeSelf && _specialBuffs[i].buffId == id)
					{
						return;
					}
				}

				for (int i=0,imax=_specialBuffs.Count;i<imax;i++)
				{
					if (!_specialBuffs[i].gameObject.activeSelf)
					{
						targetTemplate = _specialBuffs[i];
						targetTemplate.gameObject.SetActive(true);
						break;
					}
				}
			}

			if (targetTemplate == null)
			{
				targetTemplate = Instantiate(specialBuffTemplate);
				targetTemplate.name = "特殊Buff" + (_specialBuffs != null ? _specialBuffs.Count : 0);
				targetTemplate.gameObject.SetActive(true);
				targetTemplate.transform.SetParent(specialBuffParent, false);
			}
			
			targetTemplate.SetBuff(id);
			
			if (_specialBuffs == null)
			{
				_specialBuffs = new List<BattleSpecialBuffTemplate>();
			}
			
			_specialBuffs.Add(targetTemplate);
        }
		
		/// <summary>
		/// Hides the first icon with the aura's buff id under the same show-mode rule; the id stays
		/// in _appearBuff, so later starts of that aura add no icon.
		/// </summary>
		private void OnSpecialBuffRemove(object sender, object args)
		{
			if (_specialBuffs == null)
			{
				return;
			}
			SoldierAura soldierAura = args as SoldierAura;
			if (soldierAura == null)
			{
				return;
			}

			AuraData auraData = GameData.LoadAuraData(soldierAura.id);
			if (auraData == null)
			{
				return;
			}

			BuffData data = GameData.LoadBuffData(auraData.buff);
			if (data == null)
			{
				return;
			}

			if ((data.showMode & EBuffShowMode.RelativeBuff) == 0 && (data.showMode & EBuffShowMode.PredictBuff) == 0)
			{
				return;
			}

			for (int i=0,imax=_specialBuffs.Count;i<imax;i++)
			{
				if (_specialBuffs[i].buffId == data.id)
				{
					_specialBuffs[i].gameObject.SetActive(false);
					break;
				}
			}
		}

		/// <summary>
		/// Remaining time is the total minus the scene time truncated to whole seconds. For example
		/// a total of 180 at now = 125.6 gives 55, shown as "00:55" in white; at 30 or less the
		/// text turns red unless the battle is in harvest. Negative values leave the text
		/// unchanged.
		/// </summary>
		private void OnBattleTick(object sender, object arg)
		{
			Utils.Timer timer = arg as Utils.Timer;
			if (timer == null)
			{
				return;
			}

			if (_battleTotalTime > 0)
			{
				int leftTime = _battleTotalTime - (int)_scene.now;
				if (leftTime < 0)
				{
					return;
				}

				leftTimeText.text = string.Format("{0:D2}:{1:D2}", leftTime / 60, leftTime % 60);
				if (_scene.state != EBattleState.Harvest)
				{
					leftTimeText.color = (leftTime > 30 ? Color.white : leftTimeRedColor);
				}
				// 30, 20 and 10 play the first sound, 3 and 2 the second, and 1 the third.
				if (_timeWarningPoints.IndexOf(leftTime) >= 0)
				{
					// The coroutine is started by name so it can be stopped by name; this closes a
					// pop-up still running before the next one opens.
					StopCoroutine("OpenTimeWarning");
					StartCoroutine("OpenTimeWarning", leftTime);
					if (leftTime == 30 || leftTime == 20 || leftTime == 10)
					{
						GameAudio.Play(timeWarningAudio_1);
					}
					else if (leftTime == 3 || leftTime == 2)
					{
						GameAudio.Play(timeWarningAudio_2);
					}
					else
					{
						GameAudio.Play(timeWarningAudio_3);
					}
				}
			}
		}

		/// <summary>
		/// Shows the warning number with a fresh scale tween for one second, then hides it.
		/// </summary>
		private IEnumerator OpenTimeWarning(int num)
		{
			timeWarningGo.SetActive(true);
			timeWarningTween.ResetToBeginning();
			timeWarningTween.PlayForward();
			timeWarningNum.InstanceNumbers(num,true);
			yield return new WaitForSeconds(1f);

			timeWarningGo.SetActive(false);
		}

		/// <summary>
		/// PVE stops the countdown. Otherwise the new deadline is the current time plus the
		/// harvest-time setting; for example now 170 with a setting of 30 gives 200.
		/// </summary>
		private void IntoHarvest(object sender)
		{
			StorySession storySession = GameStory.GetSession<StorySession>();
			if (storySession != null)
			{
				leftTimeText.text = "N/A";
				_battleTotalTime = 0;
			}
			else
			{
				_battleTotalTime = (int)_scene.now + GameData.GetIntPref("收获时间");
			}
		}

		 /// <summary>
		 /// The special skill needs 100 or more special energy and a soldier that is not silenced.
		 /// A Pass or _NoPrompt result is accepted silently; any other result shows the Casting
		 /// message and plays the negative sound.
		 /// </summary>
		 public void UseSPSkill()
         {
        	if (_ownPlanetSoldier == null)
	        {
		        UnityEngine.Debug.LogError("_ownPlanetSoldier == null");
		        return;
	        }
	        if (_ownPlanetSoldier.special >= 100f)
	        {
		        if (_ownPlanetSoldier.isSilent)
		        {
			        Messages.Show(Strings.GetSkillUseResult(ESkillUseResult.Silent));
			        GameAudio.PlayByName("负面反馈");
			        return;
		        }
		        
		        ESkillUseResult result = _ownPlanetSoldier.UseSpecial();
		        if (result == ESkillUseResult.Pass || result == ESkillUseResult._NoPrompt)
		        {
		        }
		        else
		        {
			        Messages.Show(Strings.GetSkillUseResult(ESkillUseResult.Casting));
			        GameAudio.PlayByName("负面反馈");
		        }

	        }
	        else
	        {
		        Messages.Show(Strings.GetSkillUseResult(ESkillUseResult.NoEnergy));
		        GameAudio.PlayByName("负面反馈");	        	
	        }
        }
		
        //复活
        public void OnCureClick()
        {
	        // Adds half the maximum HP to the current HP; for example 10 with a maximum of 200
	        // becomes 110. Then one revive is used.
	        _ownPlanetSoldier.SetHitPoint_Internal(_hp.value + _hpMax.value / 2);
	        _battleController.reviveCount--;
        }
		
		/// <summary>
		/// In PVE, exit is refused while drops remain. Otherwise the confirmation dialog is set up
		/// now if its asset exists, or later through AssetInstanced once it loads.
		/// </summary>
		public void Close()
		{
			StorySession storySession = GameStory.GetSession<StorySession>();
			if (storySession != null)
			{
				if (_scene.dropCount > 0)
				{
					Messages.Show(StringProvider.LoadString("ui", "战斗", "@pve无法退出战斗"));
					return;
				}
			}
			
			UIProxy uiProxy = UIManager.LoadProxy("二级确认界面");
			if (uiProxy.isInstanced)
			{
				SetTwoConfirmUIInfo(uiProxy, EventArgs.Empty);
			}
			else
			{
				uiProxy.AssetInstanced += SetTwoConfirmUIInfo;
			}
		}
		
		/// <summary>
		/// The dialog title warns when uncollected drops remain, and confirming the dialog calls
		/// Quit.
		/// </summary>
		private void SetTwoConfirmUIInfo(object sender, EventArgs args)
		{
			UIProxy uiProxy = sender as UIProxy;
			if (uiProxy == null)
			{
				return;
			}

			TwoConfirmUI tcUI = uiProxy.gameObject.GetComponentInChildren<TwoConfirmUI>();
			if (tcUI != null)
			{
				if (_scene.dropCount > 0)
				{
					tcUI._title = StringProvider.LoadString("ui", "战斗", "@奖励未捡完也退出");
				}
				else
				{
					tcUI._title = StringProvider.LoadString("ui", "战斗", "@是否退出战斗");
				}
				
				tcUI.ConfirmHandle += Quit;
			}
		}

		/// <summary>
		/// Exit waits while an attack-end message is pending. A running battle is ended and its
		/// messages cleared, a harvest ends as a win, and any other state returns straight to home.
		/// </summary>
		private void Quit(object sender,EventArgs e)
		{
			if (GameConnection.IsPending<MessageAttackEndNoti>())
			{
				Messages.Show("等待英雄出现后才可退出");
				return;
			}
			if (_scene.state == EBattleState.Run)
			{
				_scene.End();
				Messages.Clear();
			}
			else if (_scene.state == EBattleState.Harvest)
			{
				_scene.End(EBattleResult.Win, 0);
			}
			else
			{
				GameStory.StartHome();
			}
		}
	}
}
