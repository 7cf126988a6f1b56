using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ME.Localization;
using pelvavio.account;

namespace ME.UI {
	public class TutorialSettingUI : Frame {
		public Color ActiveFontColor;

		public Color DisactiveFontColor;

		public ToggleGroup toggleGroup;

		private MessageCreateChar _msgCreateChar;

		private List<Toggle> toggles;

		private Toggle previousActiveToggle;

		public const int Index_NeedGuide = 0;                       // 引导模式
		public const int Index_SimpleGuide = 1;                      // 简易模式

		protected override void Awake() {
			base.Awake();
			//get all toggles
			toggles = new List<Toggle>(gameObject.GetComponentsInChildren<Toggle>(true));
			previousActiveToggle = toggles[Index_NeedGuide];      // 默认选定引导
			for (int i = 0 ; i < toggles.Count ; ++i) {
				toggles[i].isOn = toggles[i] == previousActiveToggle;
			}
		}

		protected override void OnEnable() {
			base.OnEnable();
			redraw();
		}

		#region Public Interface
		/// <summary>
		/// 初始化当前界面
		/// </summary>
		/// <param name="_msg"></param>
		public void Init(pelvavio.account.MessageCreateChar _msg) {
			_msgCreateChar = _msg;
		}

		/// <summary>
		/// 难度等级toggle变化
		/// </summary>
		/// <param name="flag"></param>
		public void OnValueChanged(bool flag) {
			List<Toggle> activeToggles = new List<Toggle>(toggleGroup.ActiveToggles());
			Toggle currentActiveToggle = activeToggles[0];
			//查看是否为有新激活toggle，是才做修改
			if (currentActiveToggle != previousActiveToggle) {
				previousActiveToggle = currentActiveToggle;
				redraw();
			}
		}

		/// <summary>
		/// 确认设置
		/// </summary>
		public void ConfirmSetting() {
#if !UINTEST
			#region 根据当前激活的toggle设置引导模式
			List<Toggle> activeToggles = new List<Toggle>(toggleGroup.ActiveToggles());
			Toggle currentActiveToggle = activeToggles[0];

			if (currentActiveToggle == toggles[Index_SimpleGuide]) GameGuide.GuideSetting = 2;      // 简易模式
			else GameGuide.GuideSetting = 1;        // 引导模式
			#endregion

			#region 新建人物
			//发送消息创建人物
			int sessionId = GameConnection.Send(_msgCreateChar);
			//等待服务端返回
			GameConnection.RegisterWithSessionID<MessageCreateCharNoti>(sessionId, (msg) => {
				var noti = msg as MessageCreateCharNoti;
				//向本地写入信息
				GameGuide.SaveSetting();
				//关闭自身
				Close();
				//查看外框
				var proxy = gameObject.GetComponentInParent<UIProxy>();
				if (proxy != null) {
					GameObject.DestroyImmediate(proxy.gameObject);
				} else {
					GameObject.DestroyImmediate(this.gameObject);
				}
				//选择人物进入游戏
				GameConnection.Select(noti.charid, true);
			}, true);
			#endregion
#endif
		}
		#endregion

		#region Private Members
		private void redraw() {
			for (int i = 0 ; i < toggles.Count ; ++i) {
				Text label = toggles[i].GetComponentsInChildren<Text>(true)[0];
				if (toggles[i] == previousActiveToggle) {
					label.color = ActiveFontColor;
				} else {
					label.color = DisactiveFontColor;
				}
			}
		}
		#endregion
	}
}
