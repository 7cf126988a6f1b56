/*
 * Drives the pre-battle panel. When enabled it subscribes to scene events, galaxy-switch
 * transitions and the skirmish match event, then fills in whichever session is active: story,
 * skirmish, insane or visit. A scene state of Prepare starts a 30-second countdown coroutine that
 * ends in EndPrepare. EndPrepare either starts the battle locally or, for skirmish and visit
 * sessions, sends an attack request and waits for the server's reply. OnReceiveBattleId is the
 * common end point: it clears _canBattle so later EndPrepare calls do nothing, then plays the exit
 * tweeners.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using pelvavio;
using pelvavio.battle;
using ME.Entity;
using ME.Scene;
using ME.Localization;
using UnityEngine.UI;

namespace ME.UI
{
	public class BattlePrepareUI : MonoBehaviour
	{
		public Text countdownText;
		public UITweener countdownTweener;
		public Text enemyRatingText;
		public GameObject enemyInfoGo;
		public Image enemyProfessionImage;
		public Text enemyLevelText;
		public Text enemyNameText;
		public RectTransform dropEquipmentParent;
		public Text dropEquipmentNameText;
		public RectTransform dropRuneParent;
		public Text dropRuneNameText;

		/// <summary>
		/// The three pvpResource arrays are indexed in parallel. pvpResourceGo and pvpResourceText
		/// must be at least as long as pvpResourceImage, whose length caps how many enemy resources
		/// SetPVPInfo shows.
		/// </summary>
		public GameObject[] pvpResourceGo;
		public Image[] pvpResourceImage;
		public Text[] pvpResourceText;
		public Text winCupText;
		public Text loseCupText;
		public Text nextCostText;
		/// <summary>
		/// SetPVPInfo only ever sets these active; this class never hides them.
		/// </summary>
		public GameObject[] pvpVisibleGos;

		public Text pveGoldText;
		public Text pveElixirText;
		/// <summary>
		/// SetPVEInfo only ever sets these active, and SetVisitInfo does the same for
		/// visitVisibleGos.
		/// </summary>
		public GameObject[] pveVisibleGos;
		public GameObject[] visitVisibleGos;

		public UITweener startButtonTweener;
		public UITweener[] tweeners;
		/// <summary>
		/// Both galaxy-switch handlers share this tweener: it is reversed when leaving for a galaxy
		/// and played forward late in the return to a planet.
		/// </summary>
		public UITweener tweener;
		public BattlePrepareUIBoss bossView;

		private PlanetScene _scene;
		/// <summary>
		/// Seconds left in the countdown, reset to 30 each time _PrepareTimer starts.
		/// </summary>
		private int _prepareLeftTime;
		/// <summary>
		/// Set true in OnEnable and false by OnReceiveBattleId. EndPrepare does nothing while it is
		/// false, so the battle can be launched only once per enable.
		/// </summary>
		private bool _canBattle;

		public Image attackImage;
		public Text progressText;
		public Image progressImage;

		private void Awake()
		{
			// Fetched in Awake because OnEnable and the deferred-loading coroutine both use
			// _scene, and Awake runs before either.
			_scene = GameStory.GetScene();
			StartCoroutine("_DeferredLoading");
		}

		private void OnEnable()
		{
			_scene.RegisterEvt("BossView", OnBossView);
			_scene.RegisterEvt("StateChanged", OnSceneStateChange);
			// Called by hand so that a panel enabled while the scene is already in Prepare or
			// Ready still starts or stops the countdown.
			OnSceneStateChange(null);

			var storySession = GameStory.GetSession<StorySession>();
			if (storySession != null)
			{
				SetPVEInfo(storySession);
			}

			var skirmishSession = GameStory.GetSession<SkirmishSession>();
			if (skirmishSession != null)
			{
				// Re-fills the enemy details whenever a new opponent is matched; OnDisable removes
				// this handler.
				skirmishSession.Matched += _OnSkirmishSessionMatched;
				SetPVPInfo(skirmishSession);
			}

			var instanceSession = GameStory.GetSession<InsaneSession>();
			if (instanceSession != null)
			{
				SetEVPInfo(instanceSession);
			}

			var visitSession = GameStory.GetSession<VisitSession>();
			if (visitSession != null)
			{
				SetVisitInfo(visitSession);
			}

			if (Controller.nebulaeSwitch != null)
			{
				Controller.nebulaeSwitch.StateChangeHandler += OnNebulaeStateChange;
			}

            
			if (Controller.friendGalaxySwitch != null)
			{
				Controller.friendGalaxySwitch.StateChangeHandler += OnFriendGalaxyStateChange;
			}

			OnTempCapsulePut(null);

			// Re-arms EndPrepare after an earlier launch cleared the flag.
			_canBattle = true;
		}

		private void OnDisable()
		{
			// Undoes OnEnable's subscriptions. The scene events are unregistered only if Awake
			// found a scene.
			SkirmishSession session = GameStory.GetSession<SkirmishSession>();
			if (session != null)
			{
				session.Matched -= _OnSkirmishSessionMatched;
			}

			if (_scene != null)
			{
				_scene.UnregisterEvt("BossView", OnBossView);
				_scene.UnregisterEvt("StateChanged", OnSceneStateChange);
			}


			if (Controller.nebulaeSwitch != null)
			{
				Controller.nebulaeSwitch.StateChangeHandler -= OnNebulaeStateChange;
			}

			if (Controller.friendGalaxySwitch != null)
			{
				Controller.friendGalaxySwitch.StateChangeHandler -= OnFriendGalaxyStateChange;
			}
		}
		
		private void OnNebulaeStateChange(SwitchBase.EState state, float progress)
		{
			// ToGalaxy hides the panel at once. ToPlanet shows it only once the switch is at least
			// 70% done, so at progress 0.5 nothing happens and at 0.7 the tween plays. InGalaxy
			// changes nothing.
			switch (state)
			{
				case SwitchBase.EState.ToGalaxy:
					tweener.PlayReverse();
					break;
				case SwitchBase.EState.ToPlanet:
					if (progress >= 0.7f)
					{
                        tweener.PlayForward();
					}
					break;
				case SwitchBase.EState.InGalaxy:
					break;
			}
		}

		private void OnFriendGalaxyStateChange(SwitchBase.EState state, float progress)
		{
			// Handled the same way as OnNebulaeStateChange, but for the friend-galaxy switch.
			switch (state)
			{
				case SwitchBase.EState.ToGalaxy:
					tweener.PlayReverse();
					break;
				case SwitchBase.EState.ToPlanet:
					if (progress >= 0.7f)
					{
						tweener.PlayForward();
					}
					break;
				case SwitchBase.EState.InGalaxy:
					break;
			}
		}

        private void _OnSkirmishSessionMatched(object sender, EventArgs args)
		{
            // sender is cast with as, so a sender that is not a SkirmishSession reaches SetPVPInfo
            // as null and is ignored there.
            SetPVPInfo(sender as SkirmishSession);
		}
        
		private void SetPVEInfo(StorySession storySession)
		{
			if (storySession == null)
				return;
			// The story episode only has to load; the visible objects are turned on only if it
			// does.
			EpisodeData storyData = GameData.LoadStory(storySession.chapter, storySession.episode);
			if (storyData == null)
				return;

			for (int i = 0, imax = pveVisibleGos.Length; i < imax; ++i)
			{
				pveVisibleGos[i].SetActive(true);
			}
		}

		private void SetVisitInfo(VisitSession session)
		{
			if (session == null)
				return;

			for (int i = 0, imax = visitVisibleGos.Length; i < imax; ++i)
			{
				visitVisibleGos[i].SetActive(true);
			}
		}

		private void SetEVPInfo(InsaneSession instanceSession)
		{
			if (instanceSession == null)
				return;
		}


		private void SetPVPInfo(SkirmishSession skirmishSession)
		{
            if (skirmishSession == null)
            {
	            return;
            }

			// If the local player, the enemy or the enemy template is missing, the method stops
			// without touching the UI, and enemyInfoGo keeps its previous state.
			PlanetPlayer own = skirmishSession.GetLocalPlayer();
            if (own == null) 
	            return;
			
			var enemy = skirmishSession.GetEnemyPlayer();
			if (enemy == null || enemy.template == null)
			{
				return;
			}
			enemyInfoGo.SetActive(true);

			// 设置对手信息
			enemyNameText.text = enemy.name;
			enemyLevelText.text = UIUtils.FormatLevel(enemy.template.hero.level);
			enemyProfessionImage.sprite = UIUtils.GetProfessionSprite((Profession)enemy.template.hero.profession);

			var p_res = enemy.template.resources;
			int count = 0;
			// Only the first pvpResourceImage.Length resources are shown, and count stays equal to
			// i while they are. For example, 2 resources with 4 slots fill slots 0 and 1, and the
			// second loop hides slots 2 and 3.
			for (int i = 0, imax = p_res.Count; i < imax; ++i)
			{
				if (i < pvpResourceImage.Length)
				{
					pvpResourceGo[count].SetActive(true);
					pvpResourceImage[count].sprite = UIUtils.GetResourceSprite((int)p_res[i].key);
					pvpResourceText[count].text = p_res[i].value.ToString();
					++count;
				}
			}
			for (int i = count, imax = pvpResourceImage.Length; i < imax; ++i)
			{
				pvpResourceGo[i].SetActive(false);
			}

			// Cups are previewed as if the attacker earned 3 of 3 stars.
			int winCup, loseCup;
			CalculateAttackerCup(own.cups, enemy.cups, 3, 3, out winCup, out loseCup);
			winCupText.text = winCup.ToString();
			loseCupText.text = loseCup.ToString();
			
			for (int i = 0, imax = pvpVisibleGos.Length; i < imax; ++i)
            {
				pvpVisibleGos[i].gameObject.SetActive(true);
            }
		}

		/// <summary>
		/// 计算胜负方获得的杯数
		/// </summary>
		/// <param name="attackerCup">攻击者的杯数</param>
		/// <param name="defenderCup">防御者的杯数</param>
		/// <param name="star">攻击者获得的星数</param>
		/// <param name="maxStar">地图的最大星数</param>
		private void CalculateAttackerCup(int attackerCup, int defenderCup, int star, int maxStar, out int winCup, out int loseCup)
		{
			// Uses an Elo-style expectation with a 400-point scale and 40 base cups. Equal cups
			// give an expectation of 0.5, so winCup = floor(40*0.5*1) = 20 and loseCup =
			// floor(-20) = -20. For an attacker at 1000 against a defender at 1400: 10^(400/400) =
			// 10, the expectation is 1/11 ≈ 0.091, winCup = floor(36.36) = 36 and loseCup =
			// floor(-3.64) = -4.
			int baseCup = 40;
			float expectAttackerResult = 1 / (1 + Mathf.Pow(10, (float)(defenderCup - attackerCup) / 400f));
			// star / maxStar is integer division done before the multiply; with the 3 and 3 passed
			// by SetPVPInfo it is 1.
			winCup = Mathf.FloorToInt((baseCup * (1 - expectAttackerResult)) * (star / maxStar) * 1);
			// loseCup comes out negative, and FloorToInt rounds it away from zero.
			loseCup = Mathf.FloorToInt((float)baseCup * (-expectAttackerResult));
		}

		void OnSceneStateChange(object sender)
		{
			if (_scene == null)
				return;

			// Prepare restarts the countdown from 30, and stopping it first keeps only one timer
			// running. Ready stops the countdown, and other states leave it as it is.
			switch (_scene.state)
			{
				case EBattleState.Prepare:
					StopCoroutine("_PrepareTimer");
					// The string overload is used because StopCoroutine with a name only stops
					// coroutines that were started by that name.
					StartCoroutine("_PrepareTimer");
					break;
				case EBattleState.Ready:
					StopCoroutine("_PrepareTimer");
					break;
			}
		}


		IEnumerator _DeferredLoading()
		{
			// Progress is shown only for deferred scenes with a nonzero total, which also keeps
			// the division below from dividing by zero. Otherwise the method jumps straight to the
			// finished state.
			if (_scene.isDeferred && _scene.deferred_count > 0)
			{
				progressImage.gameObject.SetActive(true);
				attackImage.gameObject.SetActive(false);
				progressText.gameObject.SetActive(true);

				
				progressText.text = string.Empty;
				progressImage.fillAmount = 0;

				// 等待策划看一眼准备面板
				while (_scene.state < EBattleState.Prepare)
				{
					// Waits one frame at a time until the scene reaches Prepare, relying on the
					// EBattleState values being ordered.
					yield return 1;
				}

				while (_scene.isDeferred)
				{
					// For example, deferred_curr 3 of deferred_count 12 gives 0.25, shown as 25%
					// and a quarter-filled bar.
					var prog = (float)_scene.deferred_curr/_scene.deferred_count;
					progressText.text = $"{(int)(prog * 100)}%";
					progressImage.fillAmount = prog;
					yield return 1;
				}
			}
			
			// Reached after loading ends or when nothing was deferred: the bar shows full and the
			// attack image replaces the percent text.
			progressText.gameObject.SetActive(false);
			progressImage.fillAmount = 1;
			attackImage.gameObject.SetActive(true);
		}

		void OnTempCapsulePut(object sender)
		{
			startButtonTweener.PlayForward();
		}

		void OnBossView(object boss)
		{
			PlanetSoldier bossSoldier = boss as PlanetSoldier;
			if (bossSoldier == null)
				return;
			// Payloads that are not soldiers are ignored. The boss view stays up until
			// OnCloseBossViewButton hides it.
			bossView.gameObject.SetActive(true);
			bossView.SetInfo(bossSoldier);
		}

		/// <summary>
		/// 定时器
		/// </summary>
		IEnumerator _PrepareTimer()
		{
			var wfs = new WaitForSeconds(1f);
			_prepareLeftTime = 30;
			while (_prepareLeftTime > 0)
			{
				// While the scene is not playing, the loop waits a frame without decrementing, so
				// paused time does not count down.
				if (!_scene.isPlaying)
				{
					yield return 1;
					continue;
				}

				// Shows minutes and seconds with two digits each: 30 reads 00:30 and 75 would read
				// 01:15.
				countdownText.text = string.Format("{0:D2}:{1:D2}", _prepareLeftTime / 60, _prepareLeftTime % 60);
				// The last five seconds turn red and play the pulse tween. Above five seconds the
				// tween is reset and disabled, so nothing left over from an earlier countdown
				// keeps running.
				if (_prepareLeftTime <= 5)
				{
					countdownText.color = Color.red;
					countdownTweener.PlayForward();
				}
				else
				{
					countdownText.color = Color.white;
					countdownTweener.ResetToBeginning();
					countdownTweener.enabled = false;
                }

				yield return wfs;

				--_prepareLeftTime;
			}

			// Reaching zero launches the battle just as the start button does; EndPrepare returns
			// at once if _canBattle is already cleared.
			EndPrepare();
		}

		public void SearchNext()
		{
			UIManager.LoadProxy("匹配界面");

			var quickmatch = UIManager.Find("战斗界面");
			if (quickmatch != null)
			{
				quickmatch.Close();
			}
		}

		public void EndPrepare()
		{
			// Once OnReceiveBattleId has run, both the timer and the start button end here.
			if (!_canBattle)
			{
				return;
			}

			// Checks run in a fixed order: story, visit and insane sessions, then the dev-button
			// option, and each one ends the method. Only a remaining session reaches the loading
			// and resource checks and then SendAttackMessage.
			var stock = GameStory.GetSession<StorySession>();
			if (stock != null)
			{
				// Story battles start locally, with no request to the server.
				OnReceiveBattleId();
				return;
			}

			var visit = GameStory.GetSession<VisitSession>();
			if (visit != null)
			{
				// Visit battles skip the resource check and go straight to the request.
				SendAttackMessage(null, null);
				return;
			}

			var instSession = GameStory.GetSession<InsaneSession>();
			if (instSession != null)
			{
				OnReceiveBattleId();
				return;
			}

			// 打开DEV_BTN默认开启后端战斗
			if (GameInstance.GetOption(EGameOptions.UseDevButtons))
			{
				OnReceiveBattleId();
				return;
			}

			var mainPlayer = PlayerManager.mainPlayer;
			if (mainPlayer == null)
			{
				return;
			}

			// No attack is sent while the scene is still loading deferred content.
			if (_scene.isDeferred)
			{
				return;
			}

            int skonch = mainPlayer.GetInteger("蛇兰");
			// When the counter read under that key is zero or less, a purchase dialog opens
			// instead. SetRichUIInfo runs now if the dialog's asset already exists, or once it is
			// instanced.
			if (skonch <= 0)
			{
				var frame = UIManager.LoadProxy("秒钻界面");
				if (frame.isInstanced)
				{
					SetRichUIInfo(frame, EventArgs.Empty);
				}
				else
				{
					frame.AssetInstanced += SetRichUIInfo;
				}
				return;
			}

			SendAttackMessage(null, null);
		}

		private void SetRichUIInfo(object ob, EventArgs ar)
		{
			UIProxy frame = ob as UIProxy;
			if (frame == null)
				return;
			RichUI richUI = frame.gameObject.GetComponentInChildren<RichUI>();
			if (richUI != null)
			{
				// Lists a shortfall of value 1 under key 304 and wires the dialog's confirm to
				// SendAttackMessage, so confirming sends the attack.
				richUI.SetLackSourceInfo(new List<ClientKeyValue>() {new ClientKeyValue() { key = 304 ,value = 1 } });

				richUI._content = StringProvider.LoadString("ui", "秒钻界面", "@秒蛇兰");
				richUI.ConfirmHandle += SendAttackMessage;
			}
		}

		private void SendAttackMessage(object ob, EventArgs ar)
		{
			// A pending MessageResponse means a request is already in flight, so repeated presses
			// send nothing more.
			if (GameConnection.IsPending<MessageResponse>())
			{
				return;
			}

			Session session = GameStory.GetSession();
			bool isPVP = session is SkirmishSession;
			bool isEditorBattle = session is EditorBattleSession;
			bool isVisit = session is VisitSession;
			
			// Only skirmish, editor and visit sessions go further; any other session returns here.
			if (!isPVP && !isEditorBattle && !isVisit)
			{
				return;
			}
			else 
			{
				var skirmishSession = session as SkirmishSession;
				var visitSession = session as VisitSession;

				if(skirmishSession != null)
				{
					int sessionIndex = GameConnection.Send(new MessageAttackEnemyReq
					{
						charid = skirmishSession.GetEnemyCharId()
					});
				
					// The notice carries the battle id, which is stored on the session. The exit
					// tweens wait for the response handler below.
					GameConnection.RegisterWithSessionID<MessageAttackEnemyNoti>(sessionIndex, 
						(msg) => {
							var notice = msg as MessageAttackEnemyNoti;
							if(notice != null)
							{
								skirmishSession.SetupBattleId(notice.battleid);
							}
						},
						true
					);

					GameConnection.RegisterWithSessionID<MessageResponse>(sessionIndex, 
						(msg)=>{
							var proto = msg as MessageResponse;
							// An OK response launches the battle. Two error codes, compared as
							// hex-parsed constants, get their own messages, and any other error
							// shows the generic one.
							if (proto.error_code == (uint)ErrorCode.OK)
							{
								OnReceiveBattleId();
							}
							else if ((long)proto.error_code == System.Convert.ToInt64("80071016", 16))
							{
								Messages.Show(StringProvider.LoadString("ui", "战斗准备", "@玩家在线"));
							}
							else if((long)proto.error_code == System.Convert.ToInt64("80071006", 16))
							{
								Messages.Show(StringProvider.LoadString("ui", "战斗准备", "@玩家被攻击"));
							}
							else
							{
								Messages.Show((StringProvider.LoadString("ui", "战斗准备", "@玩家不可攻击")));
							}
						},
						true
							
					);
				}
				else if(visitSession != null)
				{
					// Visit attacks target the friend being visited and the current star. Here the
					// notice both stores the battle id and launches the battle, and no response
					// handler is registered.
					int sessionIndex = GameConnection.Send(new MessageNonPVPAttackEnemyReq
					{
						charid = PlayerManager.nowVisitingFriendID,
                        starid = visitSession.StarID,
					});
				
					GameConnection.RegisterWithSessionID<MessageNonPVPAttackEnemyNoti>(sessionIndex, 
						(msg) => {
							var notice = msg as MessageNonPVPAttackEnemyNoti;
							visitSession.SetupBattleId(notice.battleid);
							OnReceiveBattleId();
						},
						true
					);
				}
				else
				{
					// Editor battles launch without a server round trip.
					OnReceiveBattleId();
				}
			}

		}


		private void SetTwoConfirmUIInfo(object sender, EventArgs args)
		{
			UIProxy frame = sender as UIProxy;
			if (frame == null)
				return;
			// Sets the confirm dialog's title and routes its confirm to GotoBattle, which launches
			// the battle directly.
			TwoConfirmUI ui = frame.gameObject.GetComponentInChildren<TwoConfirmUI>();
			if (ui != null)
			{
				ui._title = StringProvider.LoadString("ui", "PVE", "@保护盾减少提示");
				ui.ConfirmHandle += GotoBattle;
			}
		}
		private void GotoBattle(object ob, EventArgs ar)
		{
			OnReceiveBattleId();
		}

		private void OnReceiveBattleId()
		{
			// The flag is cleared first so EndPrepare ignores further calls, then every exit tween
			// plays.
			_canBattle = false;
			for (int i = 0, imax = tweeners.Length; i < imax; ++i)
			{
				tweeners[i].PlayForward();
			}
		}

		public void Ready()
		{
			_scene.Ready();
		}

		public void OnCloseBossViewButton()
		{
			bossView.gameObject.SetActive(false);
		}

		public void Close()
		{
			// Visit sessions return to the friend galaxy and all others to the nebulae, and then
			// the scene is unloaded.
			var visit = GameStory.GetSession<VisitSession>();
			if (visit != null)
			{
				GameStory.GetController().GotoFriendGalaxy();
			}
			else
			{
				GameStory.GetController().GotoNebulae();
			}
			// As the settlement does: the scene left behind no longer blocks the next start.
			_scene.Unload();
		}
	}
}
