/*
 * Panel that sends a non-PVP attack request for the character and star ids typed into two text
 * fields and then closes; Close destroys the enclosing UIProxy object when there is one, and
 * otherwise only this object.
 */
using System;
using pelvavio;
using ME;
using ME.Utils;
using UnityEngine;
using UnityEngine.UI;
using pelvavio.battle;
using LocalizingTool;

namespace ME.UI
{
	public class BattleOthersUI : Frame
	{
		public Text charId;
		public Text starId;

		public void OnBattleButton()
		{
			// Only an empty character id stops the request; the star id field is not checked
			// before parsing.
			if (charId.text == string.Empty)
			{
				Debug.Log("玩家Id输入有误");
				return;
			}
			GameConnection.Send(new MessageNonPVPAttackEnemyReq()
			{
				charid = Converter.Parse(charId.text, 0),
				starid = Converter.Parse(starId.text, 0)
			});
			GameConnection.Register<MessageNonPVPAttackEnemyNoti>((object msg) =>
			{
				MessageNonPVPAttackEnemyNoti noti = msg as MessageNonPVPAttackEnemyNoti;
				if (noti != null)
				{

				}
			}, true);

			Close();
		}

		public override void Close()
		{
			base.Close();

			UIProxy proxy = base.gameObject.GetComponentInParent<UIProxy>();
			if (proxy != null)
			{
				GameObject.DestroyImmediate(proxy.gameObject);
			}
			else
			{
				GameObject.DestroyImmediate(this.gameObject);
			}
		}
	}
}
