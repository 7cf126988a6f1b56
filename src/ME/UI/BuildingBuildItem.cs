/*
 * Fills one shop card either as a building, from soldier data, or as a goods offer, and runs a buy
 * click through a chain of checks before raising buyHandle. SetItemInfo picks the branch. The
 * building path prices the card in gold and sets canbuild, cantbuild or max from the player's
 * built count. The goods path takes a gem price from the player's storages or from the configured
 * price. Both paths set moneyEnough, tint the price and register their own buy listener on
 * buyButton, and a buy click while the back face is showing only flips the card to the front.
 */
using ME.BuildSystem;
using ME.Entity;
using ME.Localization;
using ME.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class BuildingBuildItem : MonoBehaviour
    {
        public Text itemname;
        public Image icon;
        public Image background;
        public Text info1;
        public Text info2;
        public Text info1Value;
        public Text info2Value;
        public Image priceType;
        public Text priceValue;
        public Text tip;
        public Text des;       
        public GameObject canBuildGo;
        public GameObject cantBuildGo;
        public Button buyButton;
        public Button infoButton;
        public TweenScale tweenscale;
        public GameObject frontGo;
        public GameObject backGo;
        public Animator anima;

        /// <summary>
        /// Raised with this card as sender once a click passes every check in OnBuyBuilding or
        /// OnBuyGoods; when it is null a click that passes those checks does nothing.
        /// </summary>
        public EventHandler buyHandle;

        /// <summary>
        /// True while the front face is shown; ShowFront and OnClickInfoButton flip it and
        /// SetInfoState reads it.
        /// </summary>
        private bool isFront = true;
        /// <summary>
        /// Set from the price at setup time by SetBuildingInfo or SetGoodsInfo; the buy handlers
        /// read this cached value rather than the current balance.
        /// </summary>
        private bool moneyEnough;

        public SoldierData soldierData { get; set; }
        /// <summary>
        /// Only the building path sets state, and OnBuyBuilding refuses anything but canbuild.
        /// </summary>
        public BuildingState state { get; set; }
        public int nextOpenLevel { get; set; }
        public GoodsData goodsData { get; set; }

        /// <summary>
        /// The id is looked up as soldier data first and then as goods data, and type must match
        /// the table that found it. If neither pair matches, no UI is touched, though soldierData
        /// keeps whatever its lookup returned.
        /// </summary>
        public void SetItemInfo(int id, int type)
        {
            soldierData = GameData.LoadSoldierData(id);
			if (soldierData != null && type == (int)GoodsType.Building) {
				SetBuildingInfo();
				return;
			}

			goodsData = GameData.LoadGoodsData(id);
			if (goodsData != null && type == (int)GoodsType.Goods) {
				SetGoodsInfo();
				return;
			}
        }

		private void SetBuildingInfo()
		{
			itemname.text = Strings.GetSoldierVars(soldierData, 0, "text");
			icon.sprite = AtlasFinder.LoadSprite(soldierData.icon);
			icon.SetNativeSize();
			des.text = Strings.GetSoldierVars(soldierData, 0, "desc");

			// Open data must exist both for the home's current level and for one past its max
			// level; otherwise the card gets no state and only a log line is written.
			OpenData nowOpenData = GameData.LoadOpenData(PlayerManager.mainPlayer.FindSoldierByKind(ESoldierKind.Home).level);
			int maxLevel = PlayerManager.mainPlayer.FindSoldierByKind(ESoldierKind.Home).data.GetMaxLevel();
			OpenData nextOpenData = GameData.LoadOpenData(maxLevel + 1);

			priceType.sprite = UIUtils.GetResourceSprite((int)ResourceType.Gold);
			// The price and build time shown are those of level data 0, paid in gold.
			int upPrice = soldierData.GetLevelData(0).upPrice;
			priceValue.text = upPrice.ToString();
			// The price is compared with the player integer read under this key, once, at setup.
			moneyEnough = upPrice <= PlayerManager.mainPlayer.GetInteger("金币数量");
			buyButton.onClick.AddListener(OnBuyBuilding);

			if (nextOpenData != null && nowOpenData != null)
			{
				int builtCount = PlayerManager.mainPlayer.GetSoldierCountByTypeId(soldierData.id);
				int openCount = 99;
				int maxCount = 99;
				// The max check runs before the open check, and each returns early after dimming
				// the card. For example, with 3 built neither branch fires, so the card stays
				// buildable and info2 shows 3/99.
				if (builtCount == maxCount)
				{
					SetDarkState();
					state = BuildingState.max;
					tip.text = StringProvider.LoadString("ui", "家园.商店", "@已造满");
					return;
				}
				if (builtCount == openCount)
				{
					SetDarkState();
					state = BuildingState.cantbuild;
					// CaluOpenLevel gives the first level from 1 up that has open data, and that
					// level is formatted into the tip.
					nextOpenLevel = CaluOpenLevel(openCount);
					tip.text = string.Format(StringProvider.LoadString("ui", "家园.商店", "@未开放"), nextOpenLevel);
					return;
				}
				SetNormalState();
				state = BuildingState.canbuild;
				info1.text = StringProvider.LoadString("ui", "家园.商店", "@time:");
				info1Value.text = GameTime.TimeToString(soldierData.GetLevelData(0).upTime);
				info2.text = StringProvider.LoadString("ui", "家园.商店", "@built:");
				info2Value.text = string.Format("{0}/{1}", builtCount, openCount);
				// White when affordable, an orange-red when not.
				priceValue.color = moneyEnough ? new Color32(255, 255, 255, 255) : new Color32(236, 65, 19, 255);
			}
			else
			{
				UnityEngine.Debug.Log("开放配置有问题");
			}
		}

		private void SetGoodsInfo(){
			icon.sprite = AtlasFinder.LoadSprite(goodsData.icon);
			icon.SetNativeSize();

			switch (goodsData.goods)
			{
			// 301 and 302 sell a percentage of storage capacity: the levelData amounts of every
			// storage of that kind are summed and scaled by goodsData.count / 100 in integer math.
			// For example, gold storages with levelData gold 1000 and 500 and a count of 10 give
			// 1500 * 10 / 100 = 150 gold, which GameTransaction prices in gems.
			case 301:
				int hasGold = 0;
				var GoldStorages = PlayerManager.mainPlayer.FindSoldiersByKind(ESoldierKind.GoldStorage);
				for (int i = 0, count = GoldStorages.Count; i < count; ++i) {
					hasGold += GoldStorages[i].levelData.gold;
				}
				int gold = hasGold * goodsData.count / 100;

				itemname.text = Strings.GetGoodsVars(goodsData, "text");
				info1.text = StringProvider.LoadString("ui", "@金币") + ":";
				info1Value.text = gold.ToString();
				info2.text = string.Empty;
				info2Value.text = string.Empty;
				priceType.sprite = UIUtils.GetResourceSprite((int)ResourceType.Gem);
				priceValue.text = GameTransaction.GetGemForResource((int)GoodsType.Gold, gold).ToString();
				break;
			case 302:
				int hasElixir = 0;

				var ElixirStorages = PlayerManager.mainPlayer.FindSoldiersByKind(ESoldierKind.ElixirStorage);
				for (int i = 0, count = ElixirStorages.Count; i < count; ++i) {
					hasElixir += ElixirStorages[i].levelData.elixir;
				}

				int elixir = hasElixir * goodsData.count / 100;

				itemname.text = Strings.GetGoodsVars(goodsData, "text"); ;
				info1.text = StringProvider.LoadString("ui", "@源质") + ":";
				info1Value.text = elixir.ToString();
				info2.text = string.Empty;
				info2Value.text = string.Empty;
				priceType.sprite = UIUtils.GetResourceSprite((int)ResourceType.Gem);
				priceValue.text = GameTransaction.GetGemForResource((int)GoodsType.Elixir, elixir).ToString();
				break;

			// 4000 is a shield whose count is divided by 24 and shown in whole days, so 48 shows
			// 2d and 30 shows 1d; its price is goodsData.price as is.
			case 4000:
				itemname.text = Strings.GetGoodsVars(goodsData, "text");
				info1.text = StringProvider.LoadString("ui", "@保护盾") + ":";
				info1Value.text = (goodsData.count / 24) + "d";
				info2.text = string.Empty;
				info2Value.text = string.Empty;
				priceType.sprite = UIUtils.GetResourceSprite((int)ResourceType.Gem);
				priceValue.text = goodsData.price.ToString();
				break;
			}
			des.text = Strings.GetGoodsVars(goodsData, "desc");
			buyButton.onClick.AddListener(OnBuyGoods);

			// The affordability check parses the displayed price back into a number, so priceValue
			// must hold an integer string. Each of the three cases writes one; any other goods id
			// leaves whatever text the card already had.
			moneyEnough = Convert.ToInt32(priceValue.text) <= PlayerManager.mainPlayer.GetInteger("钻石数量");
			priceValue.color = moneyEnough ? new Color32(255, 255, 255, 255) : new Color32(236, 65, 19, 255);
		}

		/// <summary>
		/// Scans levels 1 through the home's max level and returns the first one with open data, or
		/// 0 when none has any.
		/// </summary>
		private int CaluOpenLevel(int level){
			int maxLevel = PlayerManager.mainPlayer.FindSoldierByKind(ESoldierKind.Home).data.GetMaxLevel();
			for(int i = 1; i< maxLevel + 1; i++){
				OpenData data = GameData.LoadOpenData(i);
				if(data != null){
					return i;
				}
			}
			return 0;
		}

        private void SetNormalState()
        {
            canBuildGo.SetActive(true);
            cantBuildGo.SetActive(false);
            icon.color = Color.white;
            background.color = Color.white;
        }

        /// <summary>
        /// Tints icon, background and price icon, and swaps the buildable marker for the blocked
        /// one.
        /// </summary>
        private void SetDarkState()
        {
            canBuildGo.SetActive(false);
            cantBuildGo.SetActive(true);
            icon.color = new Color32(80, 255, 255, 170);
            background.color = new Color32(80, 255, 255, 255);     
            priceType.color = new Color32(80, 255, 255, 255); 
        }

        /// <summary>
        /// Flips the card face: the animator runs only while the front is shown, and the scale
        /// tween plays forward on every flip.
        /// </summary>
        public void OnClickInfoButton()
        {
            isFront = !isFront;
            anima.enabled = isFront;
            tweenscale.PlayForward();
        }

        /// <summary>
        /// Shows frontGo when isFront is true and backGo otherwise; it only reads the flag, so it
        /// has to run after a flip to reflect it.
        /// </summary>
        public void SetInfoState()
        {
            frontGo.SetActive(isFront);
            backGo.SetActive(!isFront);
        }

        /// <summary>
        /// Checks run in this order: flip to the front, buildable state (showing the tip as the
        /// message), gold, the player's upgrade limit, then buyHandle.
        /// </summary>
        private void OnBuyBuilding()
        {
            if (ShowFront()) return;
            if (state != BuildingState.canbuild)
            {
                Messages.Show(tip.text);
                return;
            }
            if (moneyEnough == false)
            {
                Messages.Show(StringProvider.LoadString("ui", "家园.商店", "@金币不足"));
                return;
            }
            if (!PlayerManager.mainPlayer.canUpgradeBuilding)
            {
                Messages.Show(StringProvider.LoadString("ui", "家园.建筑", "@超过升级个数上限"));
                return;
            }
            if (buyHandle != null)
            {
                buyHandle(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Goods have no state, so only the card face and the cached gem check stand before
        /// buyHandle.
        /// </summary>
        private void OnBuyGoods()
        {
            if (ShowFront()) return;
            if (moneyEnough == false)
            {
                Messages.Show("钻石不够啊！！！！");
                return;
            }
            if (buyHandle != null)
            {
                buyHandle(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns true when the card was on its back and has just been flipped to the front,
        /// telling the caller to consume the click.
        /// </summary>
        private bool ShowFront()
        {
            if (isFront != true)
            {
                isFront = !isFront;
                anima.enabled = isFront;
                tweenscale.PlayForward();
                return true;
            }
            return false;
        }
    }
}
