/*
 * Drives the battle HUD while a skirmish report plays back. Start reads the scene, session and
 * controller from GameStory and fills the portrait and skills from the report digest. It binds the
 * HP bar only when the main soldier changes. OnEnable and OnDisable add and remove the per-tick
 * countdown. The speed and pause controls set GameTime's scale to powers of two, and closing opens
 * a confirmation whose confirm freezes time and loads the result screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using ME.Entity;
using ME.Scene;
using ME.Utils;
using ME.Localization;

namespace ME.UI
{
	public class SkirmishPlayUI : Frame
	{
		[SerializeField] public Image  portraitImage;
		[SerializeField] public Text   levelText;
		[SerializeField] public Slider hpSlider;
		[SerializeField] public Slider mpSlider;
		[SerializeField] public Text   leftTimeText;
		[SerializeField] public BattleUISkillItem[]  skillItems;
		[SerializeField] public BattleUISPSkillItem  spSkillItem;
		[SerializeField] public UITweener[]   tweeners;
		[SerializeField] public Text           speedText;
		
		private PlanetScene         _scene;
		private SkirmishPlaySession _skirmishPlaySession;
		private SkirmishPlayController       _skirmishPlayController;
		private PlanetPlayer        _ownPlanetPlayer;
		private PlanetPlayer        _enemyPlanetPlayer;
		private PlanetSoldier       _ownPlanetSoldier;
		private RefProperties.FloatRef _hp;
		private RefProperties.FloatRef _hpMax;
		private int      _battleTotalTime;
		private int      _timeScale;
		private bool     _pause;

		protected override void Start()
		{
			base.Start ();
			_scene = GameStory.GetScene () as PlanetScene;
			_skirmishPlaySession = GameStory.GetSession<SkirmishPlaySession> ();
			_skirmishPlayController = GameStory.GetController<SkirmishPlayController> ();
			if (_skirmishPlaySession != null) {
				SetSkirmishPlayInfo (_skirmishPlaySession);
			}
			if (_scene != null) {
				_scene.RegisterEvt ("MainSoldierChanged", OnOwnPlanetSoldierChange);
			}
			if (tweeners.Length > 0) {
				for (int i = 0; i < tweeners.Length; i++) {
					tweeners [i].PlayForward ();
				}
			}
			_pause = false;
		}
		
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			if (_scene != null) {
				_scene.UnregisterEvt ("MainSoldierChanged", OnOwnPlanetSoldierChange);
			}
		}
		
		protected override void OnEnable ()
		{
			base.OnEnable ();
			_scene = GameStory.GetScene () as PlanetScene;
			if (_scene != null) {
				_scene.RegisterEvt ("Tick", OnBattleTick);
			}
			_battleTotalTime = GameData.GetIntPref ("PVP时间");
		}
		
		protected override void OnDisable ()
		{
			base.OnDisable ();
			if (_scene != null) {
				_scene.UnregisterEvt ("Tick", OnBattleTick);
			}
		}

		private void SetSkirmishPlayInfo (SkirmishPlaySession session)
		{
			// Returns early when the report has no digest. Gender 2 picks one portrait sprite and
			// any other value picks the other. Skill items past the number of skills in the report
			// keep what they had.
			pelvavio.battle.ClientBattleDigest digest = session.report.GetDigest ();
			if (digest == null) {
				return;
			}
			pelvavio.battle.ClientBattlePlayer player = digest.self;
			if (player.hero.gender == 2) {
				portraitImage.sprite = AtlasFinder.LoadSprite ("女主角");
			} else {
				portraitImage.sprite = AtlasFinder.LoadSprite ("男主角");
			}

			for (int i = 0; i < skillItems.Length; i++) {
				if (player.skills.Count > i) {
					skillItems [i].SetSkill (GameData.LoadSkillData (player.skills [i]));
				}
			}
			spSkillItem.SetSkill (GameData.LoadSkillData (player.exskill));
		}

		private IEnumerator SpeedUpSkirmishPlay ()
		{
			// Runs at ten times speed until the session's nextTime is within 10 of the digest's
			// total time, for example 170 for a total of 180, then returns to normal speed.
			pelvavio.battle.ClientBattleDigest digest = _skirmishPlaySession.report.GetDigest ();
			if (digest == null) {
				yield break;
			}
			GameTime.SetTimeScale (10f);
			while (true) {
				int totalTime = digest.time;
				if (_skirmishPlaySession.nextTime >= totalTime - 10) {
					break;
				} else {
					yield return 1;
				}
			}
			GameTime.SetTimeScale (1f);
		}


		private void OnOwnPlanetSoldierChange (object sender)
		{
			// Handlers are added to the new soldier's HP refs, and the direct call below syncs the
			// slider at once instead of waiting for the next change.
			_ownPlanetPlayer = _skirmishPlayController.player;
			_enemyPlanetPlayer = _skirmishPlayController.enemyPlayer;
			_ownPlanetSoldier = _skirmishPlayController.GetMainSoldier ();
			RefProperties refProperties = _ownPlanetSoldier.properties;
			_hp = refProperties.GetFloatRef ("@@当前生命总值");
			_hpMax = refProperties.GetFloatRef ("@@当前生命上限");
			_hp.ValueChanged += OnHPChange;
			_hpMax.ValueChanged += OnHPChange;
			OnHPChange (null, EventArgs.Empty);
			levelText.text = UIUtils.FormatLevel (_ownPlanetSoldier.level);
		}

		private void OnHPChange (object ob, EventArgs ar)
		{
			if (_ownPlanetSoldier) {
				hpSlider.value = _ownPlanetSoldier.hitPointRel;
			}
		}
		
		public void PauseOrContinueGame (Toggle toggle)
		{
			// The toggle's state picks the scale: on resumes at 2 to the power _timeScale, off
			// sets 0. _pause flips on every call, and SpeedUpGame does nothing while it is true.
			_pause = !_pause;
			if (toggle.isOn) {
				GameTime.SetTimeScale (Mathf.Pow (2, _timeScale));
			} else {
				GameTime.SetTimeScale (0);
			}
		}
		
		public void SpeedUpGame ()
		{
			if (_pause) {
				return;
			}
			// _timeScale cycles through 0, 1 and 2, so the speed goes x1, x2, x4 and back to x1.
			_timeScale = (_timeScale + 1) % 3;
			speedText.text = "x" + Mathf.Pow (2, _timeScale);
			GameTime.SetTimeScale (Mathf.Pow (2, _timeScale));
		}
		
		public override void Close ()
		{
			base.Close ();
			UIProxy proxy = UIManager.LoadProxy ("二级确认界面");
			// The confirmation proxy may still be loading; in that case the setup runs from
			// AssetInstanced once the proxy exists.
			if (proxy.isInstanced) {
				SetTwoConfirmUIInfo (proxy, EventArgs.Empty);
			} else {
				proxy.AssetInstanced += SetTwoConfirmUIInfo;
			}
		}
		
		private void SetTwoConfirmUIInfo (object sender, EventArgs args)
		{
			UIProxy proxy = sender as UIProxy;
			if (proxy == null) {
				return;
			}
			TwoConfirmUI confirmUI = proxy.gameObject.GetComponentInChildren<TwoConfirmUI> (); 
			if (confirmUI != null) {
				confirmUI._title = StringProvider.LoadString ("ui", "战斗", "@是否退出战斗");
				confirmUI.ConfirmHandle += Quit;
			}
		}
		
		private void OnBattleTick (object sender, object arg)
		{
			Timer timer = arg as Timer;
			if (timer == null) {
				return;
			}
			// Counts down from the PVP time pref: with 180 and a scene time of 65.4, the truncated
			// 65 leaves 115, shown as 01:55. Nothing updates when the pref is 0 or below, or once
			// the time has run out.
			if (_battleTotalTime > 0) {
				int leftTime = _battleTotalTime - (int)_scene.now;
				if (leftTime < 0) {
					return;
				}
				leftTimeText.text = string.Format ("{0:D2}:{1:D2}", leftTime / 60, leftTime % 60);
			}
		}
		
		private void Quit (object sender, EventArgs e)
		{
			// Time is frozen before the result screen loads, so the battle stays still behind it.
			GameTime.SetTimeScale (0);
			UIManager.LoadProxy ("战报结果界面");
		}
	}
}
