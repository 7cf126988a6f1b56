/*
 * Renders one row of a ranking list whose cells are reused. ScrollCellIndex takes a zero-based row
 * index and reads that row from PlayerManager. It shows a dedicated top-rank object or a lazily
 * created BeautifulNumber, an alternating background, the player's name, level and cups, and a
 * rank-change arrow with a capped count. It also marks the main player's own row. When the last
 * held row is drawn it asks the ranking screen to PushNewRankItem. Each item redraws its index
 * whenever PlayerManager.addRankingEvent fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;
using pelvavio;
using ME.Data;
using ME.Utils;


namespace ME.UI
{
    public class RankingItem : MonoBehaviour
    {
        public System.Action ShowEndEvent;

        public EventHandler clickPlayer;     //点击查看玩家信息回调
        public int curItemID { get; private set; }             //当前玩家的ID

        public BeautifulNumber beautifulNumber;
        public Transform rankParent;

        public CupsItem cupsItem;
        public Transform cupsParent;

        public Transform playerTemplateParent;

        public Image bg;
        public Text playername;
        public Text playerlevel;
        public Text playercups;
        public Text playerguild;

        public GameObject meGo;

        public List<GameObject> TopRankGos;

        public Image cupBg;

        //排名变化
        public GameObject equalObj;
        public GameObject changeObj;
        public Image changeImage;
        public Text changeRankText;
        /// <summary>
        /// bn is created the first time this cell shows a rank beyond the top-rank objects, and is
        /// reused after that.
        /// </summary>
        BeautifulNumber bn;
        CupsItem ci;
        /// <summary>
        /// Remembered so that RefreshItem can redraw the same row.
        /// </summary>
        private int curIndex;

        RankingUI _attachedUI = null;
        RankingUI attachedUI
        {
            get
            {
                // The screen is looked up by name and cached. While the lookup returns null, it is
                // repeated on every access.
                if (this._attachedUI == null)
                {
                    RankingUI ui = UIManager.Find("排行界面") as RankingUI;
                    this._attachedUI = ui;
                }
                return this._attachedUI;
            }
        }

        //滑动cell时调用
        void ScrollCellIndex(int index)
        {
            curIndex = index;
            pelvavio.BattleRankSingle rk = PlayerManager.GetRankingByIndex(index);

            // A row past the rows held shows nothing: a recycled cell would keep its last player.
            gameObject.SetActive(rk != null);
            if (rk == null)
            {
                return;
            }

            curItemID = rk.charid;

            int rankNum = index + 1;

            // Ranks covered by TopRankGos use their own objects. For example, with 3 entries,
            // index 1 gives rank 2 and shows only TopRankGos[1], while index 5 gives rank 6 and
            // shows bn with 6.
            if (TopRankGos.Count >= rankNum)
            {
                if (bn != null)
                {
                    bn.gameObject.SetActive(false);
                }

                for (int i = 0, size = TopRankGos.Count; i < size; i++)
                {
                    bool isShow = (i + 1 == rankNum);
                    TopRankGos[i].SetActive(isShow);
                }
            }
            else
            {
                if (bn == null)
                {
                    bn = Instantiate(beautifulNumber);
                    bn.transform.SetParent(rankParent);
                    bn.transform.localPosition = Vector3.zero;
                    bn.transform.localScale = Vector3.one;
                }
                bn.gameObject.SetActive(true);

                bn.InstanceRankNumbers(rankNum, true);
                for (int i = 0, size = TopRankGos.Count; i < size; i++)
                {
                    TopRankGos[i].SetActive(false);
                }
            }

            {
                // index % 2 + 1 alternates between 1 and 2, picking the background sprite suffix
                // and the cup colour. Even indices get 1.
                bg.sprite = AtlasFinder.LoadSprite("排行榜底板_" + ((index % 2 + 1).ToString()));
                cupBg.color = ((index % 2 + 1) == 1) ? new Color(248 / 255F, 242 / 255F, 225 / 255F) : new Color(239 / 255F, 226 / 255F, 195 / 255F);

                //设置信息
                playername.text = rk.name;
                playerlevel.text = UIUtils.FormatLevel(rk.level);
                playercups.text = rk.cup.ToString();
            }

            // Zero shows equalObj. Positive and negative values show changeObj with different
            // arrow sprites.
            int curRankInt = rk.changerank;
            var isEqual = curRankInt == 0;
            equalObj.SetActive(isEqual);
            changeObj.SetActive(!isEqual);
            if (!isEqual)
            {
                string spriteName = curRankInt > 0 ? "装备合成提升箭头" : "排行榜_下降箭头";
                changeImage.overrideSprite = AtlasFinder.LoadSprite(spriteName);
                int rankAbsInt = Math.Abs(curRankInt);
                string rankText = string.Empty;
                // Changes at or above the cap show the cap followed by "+". For example, with a
                // cap of 99 a change of -150 shows "99+".
                if (rankAbsInt >= GameData.GetIntPref("排名变化上限"))
                {
                    rankText = GameData.GetIntPref("排名变化上限")+"+";
                }
                else
                {
                    rankText = rankAbsInt.ToString();
                }
                changeRankText.text = rankText;
            }

            meGo.SetActive(rk.charid == PlayerManager.mainPlayer.guid);

            // Reaching the row counted as last by RnakingCount asks the ranking screen for more
            // rows.
            if (index + 1 == PlayerManager.RnakingCount)
            {
                attachedUI.PushNewRankItem();
            }
        }

        //点击查看玩家信息
        public void OnClickPlayer()
        {
            if (null != clickPlayer)
            {
                clickPlayer(this, EventArgs.Empty);
            }
        }

        void Awake()
        {
            // Subscribed in Awake and removed in OnDestroy, so new ranking data redraws only live
            // cells.
            PlayerManager.addRankingEvent += RefreshItem;
        }

        void RefreshItem()
        {
            // After rows are added, the same index is drawn again, so a cell that was last now
            // shows its row without the last-row request.
            ScrollCellIndex(curIndex);
        }

        void OnDestroy()
        {
            // Clearing the callback drops references to listeners when the cell is destroyed.
            this.clickPlayer = null;
            PlayerManager.addRankingEvent -= RefreshItem;
        }
    }
}
