/*
 * Settings frame linking toggles and buttons to audio volumes, the string provider's language,
 * Ixnelix account actions and a character reset. Awake sets the audio toggles from the current
 * volumes, and the toggle handlers write the volumes back. The language panel maps the codes cn,
 * en and tcn to positions 0, 1 and 2 of languageList, both when it opens and when a toggle is
 * chosen, so the list order must match. DestoryUI saves the settings before the base teardown.
 */
using System.Collections;
using System.Collections.Generic;
using Ixnelix;
using ME.BuildSystem;
using ME.Entity;
using UnityEngine;
using ME.Localization;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ME.UI {
	public class SettingsUI : Frame {

		public Toggle musicToggle;
		public Toggle soundToggle;
		public Toggle notificationToggle;
		public Image languageImage;
		public Toggle gamecenterToggle;
		public Toggle facebookToggle;

		public GameObject languageGo;
		public TweenScale languageTween;
		public List<Toggle> languageList;

		protected override void Awake()
		{
			base.Awake();
			// Any volume above zero counts as on.
			musicToggle.isOn = GameAudio.bgmVolume > 0;
			soundToggle.isOn = GameAudio.efxVolume > 0;
		}

		/// <summary>
		/// On selects cn, off selects en.
		/// </summary>
		public void ChangeLanguage(Toggle toggle) 
		{
            StringProvider.g.language = (toggle.isOn ? "cn" : "en");
		}

		private static Dictionary<string, int> languageDict;

		public void ResetCharacter()
		{
			// Adds one to the stored reset counter, which starts from 0 when the key is new, then
			// quits the application.
			PlayerPrefs.SetInt("ResetCout", (PlayerPrefs.GetInt("ResetCout") + 1));
			Application.Quit();
		}

		/// <summary>
		/// Expects a UIProxy as sender; it sets the title of the confirm dialog found in its
		/// children and hooks KillMe to that dialog's confirm.
		/// </summary>
		private void SetTwoConfirmUIInfo(System.Object sender, EventArgs args)
		{
			UIProxy proxy = sender as UIProxy;
			if (proxy == null)
			{
				return;
			}

			TwoConfirmUI ui = proxy.gameObject.GetComponentInChildren<TwoConfirmUI>();
			if (ui != null)
			{
				ui._title = "Do you want to restart your character?";
				ui.ConfirmHandle += KillMe;
			}
		}

		private void KillMe(System.Object sender, EventArgs e)
		{
			GameTrace.KillMe();
			DestoryUI();
		}

		public void ToggleMusic() {
			// Music on sets the volume to 0.24 rather than full volume.
			GameAudio.bgmVolume = musicToggle.isOn ? 0.24f : 0.0f;
		}

		public void ToggleSound() {
			// Sound drives both the UI and the effect volume, at 1 or 0.
			GameAudio.uiVolume = GameAudio.efxVolume =  soundToggle.isOn ? 1f : 0.0f;
		}

		public void OnLanguageButton ()
		{
            int index = 0;
            // An unknown language code returns without opening the panel.
            switch (StringProvider.g.language)
            {
                case "cn":
                    index = 0;
                    break;

                case "en":
                    index = 1;
                    break;

                case "tcn":
                    index = 2;
                    break;

                default:
                    return;
            }

			languageGo.SetActive(true);
			languageList[index].isOn = true;
		}

		public void OnCloseLanguageButton ()
		{
			StartCoroutine(_closeLanguage());
		}

		IEnumerator _closeLanguage ()
		{
			// The panel stays up for 0.2 s after the close button is pressed, then hides.
			yield return new WaitForSeconds(0.2f);
			languageGo.SetActive(false);
		}

		public void OnChangeLanguage (Toggle toggle)
		{
			Image image = toggle.gameObject.GetComponent<Image>();
			// Every change restyles that toggle, with the lighter colour and font size 32 when on;
			// only a toggle turning on sets the language.
			image.color = toggle.isOn ? new Color32(242, 238, 222, 255) : new Color32(219, 210, 187, 255);
			toggle.transform.parent.GetComponentInChildren<Text>().fontSize = toggle.isOn ? 32 : 28;
			if (!toggle.isOn)
			{
				return;
			}
			
			int index = languageList.IndexOf(toggle);
			switch (index)
			{
			case 0:
                StringProvider.g.language = "cn";
                break;

			case 1:
                StringProvider.g.language = "en";
				break;
			
			case 2:
                StringProvider.g.language = "tcn";
				break;
			}
		}

		public void ToggleNotification() {
		}

		public void ConnectDevice() {
		}

		public void ConnectGameCenter() {

		}

		public void ConnectFacebook() {
		}

		public void ShowCredits() {

		}

		public void ShowTermOfService() {
		}

		public void ShowPrivacyPolicy() {
		}

		public void HelpAndSupport() {

		}

		public void Logout() {
			// Each account action calls the SDK only when its instance exists.
			if (IxnelixAccount.Instance != null)
            {
                IxnelixAccount.Instance.Logout();
            }
		}

		public void ShowSDKUserCenter() {
			if (IxnelixAccount.Instance != null)
            {
                IxnelixAccount.Instance.ShowUserCenter();
            }
		}

		public void BindAccount() {
			if (IxnelixAccount.Instance != null)
            {
                IxnelixAccount.Instance.BindAccount();
            }
		}

		public override void DestoryUI(){
            PlayerManager.SaveSettings();
			base.DestoryUI();
		}

	}
}
