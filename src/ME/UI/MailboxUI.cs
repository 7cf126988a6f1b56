/*
 * Mailbox window with defense, attack and friend battle-report tabs plus a mail tab. A toggle
 * change sets curTab and calls redraw, which shows the report root or the mail root and fades out
 * the hidden list's pooled items. Report rows come from one pool of ReportItem clones, shared by
 * all tabs and sorted newest first. Mail rows are filled only when PlayerManager raises
 * getMailEvent, which is subscribed in Start and removed in DestoryUI. Clicking a report's info
 * button moves one shared player-information panel under that row.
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
	public class MailboxUI : Frame
	{
		enum UITab
		{
			Mail,
			Attack,
			Defense,
			Friend
		}

		public MailItem mailItem;
		public ReportItem reportItem;

		public GameObject reportParent;
		public GameObject mailsParent;
		public GameObject reportRoot;
		public GameObject mailsRoot;
		public GameObject mailRedPoint;

		private List<GameObject> cachedReportObjs = new List<GameObject>();
		private List<GameObject> cachedMailObjs = new List<GameObject>();
		private List<MailItem> mailList = new List<MailItem>();
		private List<ReportItem> attackreportList = new List<ReportItem>();
		private List<ReportItem> defensereportList = new List<ReportItem>();
		private UITab curTab = UITab.Defense;
		public List<Toggle> toggles;


		public PlayerInformationTemplate playerTemplate;
		private PlayerInformationTemplate _playerTemplate;
		private ReportItem lastSelect;
		private bool isopen;
		public Text labelNoItem;

		protected override void Start()
		{
			base.Start();
			PlayerManager.getMailEvent += HandleOnGetMailEvent;
			mailRedPoint.gameObject.SetActive(PlayerManager.newMailCount > 0);

			// Draws the first toggle's tab (Defense) on start; OnToggleValueChange returns early
			// if that toggle is off.
			OnToggleValueChange(toggles[0]);
		}

		public override void DestoryUI()
		{
			base.DestoryUI();
			PlayerManager.getMailEvent -= HandleOnGetMailEvent;
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			curTab = UITab.Defense;
			redraw();
			// Saves the newest defense report's start time under the KnownReport key. The sort
			// puts larger start_time values first, so index 0 is the latest. With no defense
			// reports, the stored stamp is left unchanged.
			List<SkirmishReport> reportLst = getFilterReports(false);
			if (reportLst.Count > 0)
			{
				reportLst.Sort((s1, s2) =>
				{
					long result = s1.GetDigest().start_time - s2.GetDigest().start_time;
					if (result > 0)
					{
						return -1;
					}
					else if (result == 0)
					{
						return 0;
					}
					else { return 1; }
				});
				RedPointUtils.SetSaveTimeStamp("KnownReport", reportLst[0].GetDigest().start_time);
			}
		}

		private GameObject getCachedObj(int index)
		{
			// The pool grows by one clone per call past its end, so callers must ask for indices
			// in order 0, 1, 2 and so on. Each new clone is hidden, parented under reportParent
			// and wired to this window's handlers.
			if (index >= this.cachedReportObjs.Count)
			{
				ReportItem addreportItem = UnityEngine.Object.Instantiate<ReportItem>(this.reportItem);
				addreportItem.gameObject.SetActive(false);
				addreportItem.transform.SetParent(this.reportParent.transform);
				addreportItem.sceneChange += OnSceneChange;
				addreportItem.clickInfomation += OnClickInfomation;
				this.cachedReportObjs.Add(addreportItem.gameObject);
			}
			return this.cachedReportObjs[index];
		}

		private void InstancePlayerTemplate()
		{
			// Created on the first info click; lastSelect is cleared so the next click opens the
			// panel.
			_playerTemplate = GameObject.Instantiate(this.playerTemplate);
			_playerTemplate.gameObject.SetActive(false);
			_playerTemplate.transform.SetParent(this.transform);
			_playerTemplate.transform.localScale = Vector3.one;
			lastSelect = null;
		}

		private void redraw()
		{

			bool isMail = false;
			bool unmail = false;

			switch (curTab)
			{
				case UITab.Mail:
					reportRoot.gameObject.SetActive(false);
					mailsRoot.gameObject.SetActive(true);
					SetMailItemActive(true);
					isMail = true;
					break;
				case UITab.Attack:
					reportRoot.gameObject.SetActive(true);
					mailsRoot.gameObject.SetActive(false);
					showReports(getFilterReports(true));
					SetMailItemActive(false);
					unmail = true;
					break;
				case UITab.Defense:
					reportRoot.gameObject.SetActive(true);
					mailsRoot.gameObject.SetActive(false);
					showReports(getFilterReports(false));
					SetMailItemActive(false);
					unmail = true;
					break;
				case UITab.Friend:
					reportRoot.gameObject.SetActive(true);
					mailsRoot.gameObject.SetActive(false);
					showReports(GetFriendReports());
					SetMailItemActive(false);
					unmail = true;
					break;
			}

			// Pooled mail items are hidden by setting their CanvasGroup alpha to zero, not by
			// deactivating them.
			if (unmail)
			{
				for (int index = 0, max = cachedMailObjs.Count; index < max; ++index)
				{
					var canvaGroup = cachedMailObjs[index].GetComponent<CanvasGroup>();
					if (canvaGroup != null)
						canvaGroup.alpha = 0f;
				}
			}
			if (isMail)
			{
				for (int index = 0, max = cachedReportObjs.Count; index < max; ++index)
				{
					var canvaGroup = cachedReportObjs[index].GetComponent<CanvasGroup>();
					if (canvaGroup != null)
						canvaGroup.alpha = 0f;
				}
			}
		}

		private List<SkirmishReport> getFilterReports(bool isAttacker)
		{
			List<SkirmishReport> filterReports = new List<SkirmishReport>();

			// Both categories pass 0 as the second argument here, while GetFriendReports passes 1.
			if (isAttacker)
			{
				filterReports = PlayerManager.GetReports(ESkirmishCat.Attack, 0);
			}
			else
			{
				filterReports = PlayerManager.GetReports(ESkirmishCat.Defense, 0);
			}

			return filterReports;
		}

		private List<SkirmishReport> GetFriendReports()
		{
			List<SkirmishReport> filterReports = new List<SkirmishReport>();

			List<SkirmishReport> attackList = PlayerManager.GetReports(ESkirmishCat.Attack, 1);
			List<SkirmishReport> defenseList = PlayerManager.GetReports(ESkirmishCat.Defense, 1);
			filterReports.AddRange(attackList);
			filterReports.AddRange(defenseList);

			return filterReports;
		}

		private void showReports(List<SkirmishReport> filterReports)
		{
			// Sorts in place with the newest start_time first; for example, times 100, 300, 200
			// become 300, 200, 100.
			filterReports.Sort((a, b) =>
			{
				if (a.GetDigest().start_time > b.GetDigest().start_time)
				{
					return -1;
				}
				else if (a.GetDigest().start_time < b.GetDigest().start_time)
				{
					return 1;
				}
				return 0;
			});

			int i = 0;
			for (int max = filterReports.Count; i < max; i++)
			{
				GameObject obj = getCachedObj(i);
				obj.GetComponent<ReportItem>().SetReportInfo(filterReports[i], i);
				obj.SetActive(true);
			}

			// Pool entries beyond the report count are kept but deactivated; with zero reports
			// every pooled row is hidden and the empty label shows.
			for (int j = i, max = cachedReportObjs.Count; j < max; j++)
			{
				cachedReportObjs[j].SetActive(false);
			}

			bool noItem = filterReports.Count == 0;
			if (noItem)
			{
				this.labelNoItem.text = StringProvider.LoadString("ui", "邮箱", "@暂无战报");
			}

			this.labelNoItem.gameObject.SetActive(noItem);

			UIPlayTween tween = reportParent.GetComponent<UIPlayTween>();

			if (tween != null)
			{
				tween.Play(true);
			}
		}

		public void OnToggleValueChange(Toggle toggle)
		{
			if (!toggle.isOn)
			{
				return;
			}
			// Toggle order maps to tabs: 0 Defense, 1 Attack, 2 Friend, 3 Mail. An index outside
			// 0–3 keeps the current curTab but still redraws.
			var toggleIndex = toggles.IndexOf(toggle);
			switch (toggleIndex)
			{
				case 0:
					curTab = UITab.Defense;
					break;
				case 1:
					curTab = UITab.Attack;
					break;
				case 2:
					curTab = UITab.Friend;
					break;
				case 3:
					curTab = UITab.Mail;
					break;
			}

			this.redraw();
		}

		/// <summary>
		/// Only the true case does anything: it asks PlayerManager for mails, and their arrival is
		/// handled by HandleOnGetMailEvent.
		/// </summary>
		private void SetMailItemActive(bool active)
		{
			if (active)
			{
				PlayerManager.SC_GetMails();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		private void OnSceneChange(object ob, EventArgs ar)
		{
			// Raised by a report row after it starts a replay; the rows in these two lists are
			// unhooked, then the whole window is destroyed.
			for (int i = 0, max = attackreportList.Count; i < max; i++)
			{
				attackreportList[i].sceneChange -= OnSceneChange;
			}
			for (int i = 0, max = defensereportList.Count; i < max; i++)
			{
				defensereportList[i].sceneChange -= OnSceneChange;
			}
			DestoryUI();
		}


		private void OnClickInfomation(object ob, EventArgs ar)
		{
			if (_playerTemplate == null)
			{
				InstancePlayerTemplate();
			}

			ReportItem item = ob as ReportItem;
			// Clicking the same row again toggles the panel open or closed, and a different row
			// always opens it; for example, clicks on A, A, B give open, closed, open.
			if (item == lastSelect)
			{
				isopen = !isopen;
			}
			else
			{
				isopen = true;
			}

			_playerTemplate.gameObject.SetActive(true);
			// The one panel instance is reparented under the clicked row's infoParent and reset to
			// that parent's origin.
			_playerTemplate.transform.SetParent(item.infoParent);
			_playerTemplate.transform.localPosition = Vector3.zero;
			_playerTemplate.transform.localScale = Vector3.one;
			_playerTemplate.SetPlayerInfo(item.charId, 0, isopen);

			lastSelect = item;
		}

		void HandleOnGetMailEvent()
		{
			List<Mail> mailLst = PlayerManager.GetAllMail();

			// The empty label is shared with the report tabs, so its text is set to the no-mail
			// string here.
			var noItem = mailLst.Count == 0;
			if (noItem)
			{
				this.labelNoItem.text = StringProvider.LoadString("ui", "邮箱", "@暂无邮件");
			}

			this.labelNoItem.gameObject.SetActive(noItem);
			mailRedPoint.gameObject.SetActive(PlayerManager.newMailCount > 0);
			Action<GameObject, Mail> onInitDelegate = (GameObject obj, Mail mail) =>
			{
				MailItem mailitem = obj.GetComponent<MailItem>();
				mailitem.SetMailInfo(mail);
			};

			// ShowGrid gets the mail pool and the mailItem prefab, and onInitDelegate fills each
			// row from its Mail.
			UIUtils.ShowGrid<Mail>(mailLst, mailsParent.transform, cachedMailObjs, this.mailItem.gameObject,
				null,
			   onInitDelegate
			   );

			UIPlayTween tween = mailsParent.GetComponent<UIPlayTween>();
			if (tween != null)
			{
				tween.Play(true);
			}
		}
	}
}
