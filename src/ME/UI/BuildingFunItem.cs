/*
 * One entry in the menu shown when a building is clicked. It shows a service's icon and text, plus
 * a gem cost for quick finish, and runs the service when pressed. SetBuildingFunItemInfo must run
 * first: it stores the soldier and service that OnClickButton reads, and it starts the item fully
 * transparent. The open and close animations slide the item 200 units vertically while fading it.
 * Services that need their own panel load it through a UIProxy and pass it the same soldier and
 * service once the asset exists.
 */
using System;
using LocalizingTool;
using ME.Entity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityRandom = UnityEngine.Random;

namespace ME.UI
{
	//建筑物点击UI中的具体Item
	public class BuildingFunItem : MonoBehaviour
	{
		public Image icon;
		public Text des;
		public Text money;

		private PlanetSoldier soldier;
		private Service service;

		private RectTransform rectTransform;
		private UguiTweenPosition tweenPosition;
		private UguiTweenAlpha tweenAlpha;
		private CanvasGroup canvasGroup;

		public void SetBuildingFunItemInfo(PlanetSoldier soldier, Service service)
		{
			this.name = service.data.name;
			this.soldier = soldier;
			this.service = service;

			icon.sprite = AtlasFinder.LoadSprite(service.icon);
			des.text = service.text;

			if (service.id == (int)ServiceType.QuickFinish)
			{
				money.gameObject.SetActive(true);
				// The gem price comes from the remaining time of the soldier prototype's cooling
				// upgrade, converted by GameTime.TimeToGem.
				PlayerSoldierCoolingUpgrade info = PlayerManager.mainPlayer.FindCoolingUpgrade(soldier.prototype);
				int time = info.remain;

				money.text = GameTime.TimeToGem(time).ToString();
			}
			else
			{
				money.gameObject.SetActive(false);
			}
			canvasGroup = this.GetComponent<CanvasGroup>();
			canvasGroup.alpha = 0f;
		}

		public void PlayOpenAnimation()
		{
			GetSomeComponent();

			// Starts 200 units below the current anchored position and rises to it; for example,
			// at y=50 it runs from -150 to 50.
			SetTweenPositionInfo(new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y - 200f, 0), new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0));
			SetTweenAlphaInfo(0, 1);
		}

		public void PlayCloseAnimation()
		{
			GetSomeComponent();

			SetTweenPositionInfo(new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0), new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y - 200f, 0));
			SetTweenAlphaInfo(1, 0);
		}

		private void GetSomeComponent()
		{
			rectTransform = this.GetComponent<RectTransform>();
			tweenPosition = this.GetComponent<UguiTweenPosition>();
			tweenAlpha = this.GetComponent<UguiTweenAlpha>();
		}

		private void SetTweenPositionInfo(Vector3 from, Vector3 to)
		{
			tweenPosition.from = from;
			tweenPosition.to = to;
			tweenPosition.ResetToBeginning();
			tweenPosition.PlayForward();
		}

		private void SetTweenAlphaInfo(float from, float to)
		{
			tweenAlpha.from = from;
			tweenAlpha.to = to;
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}

		public void OnClickButton()
		{
			// PutBack runs before any service branch, including the branches that return early.
			GameStory.GetController<HomeController>().PutBack(true);

			//打开建造界面
			if (service.id == (int)ServiceType.Relocate)
			{
				GameStory.StartHomeEditor();
				return;
			}

			//召回英雄
			if (service.id == (int)ServiceType.Job || service.id == (int)ServiceType.GoHome)
			{
				PlanetSoldierBubble bubble = soldier.GetBubble();
				if (bubble != null)
				{
					bubble.DoAction();
				}
				return;
			}

			UIProxy prefab = UIManager.LoadProxy(service.data.uiPath);
			if (prefab == null)
			{
				return;
			}
			// If the proxy's asset is not instantiated yet, the panel setup waits for its
			// AssetInstanced event instead of running now.
			if (prefab.isInstanced)
			{
				SetBuildingUIInfo(prefab, EventArgs.Empty);
			}
			else
			{
				prefab.AssetInstanced += SetBuildingUIInfo;
			}
		}

		private void SetBuildingUIInfo(object sender, EventArgs args)
		{
			UIProxy prefab = sender as UIProxy;
			if (prefab == null)
			{
				return;
			}

			BuildingUI buildingUI = prefab.gameObject.GetComponentInChildren<BuildingUI>();
			if (buildingUI != null)
			{
				buildingUI.SetBuildingInfo(soldier, service);
			}
		}
	}
}
