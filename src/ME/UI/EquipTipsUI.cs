/*
 * Fills an equipment tooltip panel from a PlayerEquip and handles its equip, unequip, custom and
 * close buttons. SetEquipInfo is the entry point. It stores the equip and can fly the icon in from
 * a given world position. It then fills the base info, attribute rows, set block and
 * requirement/button block, in that order. Last, it restarts a coroutine that fades the attribute
 * rows in, two at a time, using color tweens built once in Awake. Row arrays are filled from index
 * 0 by counters and the rows past the counter are blanked, so a reused panel shows only the
 * current equip's rows.
 */
using ME.Entity;
using ME.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class EquipTipsUI : Frame
    {
        #region View fields
        public System.Action closeEvent;
        public Transform toTransform;

        public Image iconFrame;
        public Image icon;
        public Text equipname;
        public Text equiptype;
        public Text weapontype;

        /// <summary>
        /// The name and content arrays are indexed together in Awake, SetEquipAttributeInfo and
        /// OpenEffect, so the content array must be at least as long as the name array.
        /// </summary>
        public Text[] inherentattrnameArray;
        public Text[] inherentattrcontentArray;

        /// <summary>
        /// Indexed in step with randomattrnameArray, so it needs at least as many entries as that
        /// array.
        /// </summary>
        public Text[] randomattrnameArray;
        public Image[] randomattrpointArray;

        public Text inlayattrname;

        public Image jobimage;
        public Text jobname;
        public Text needlv;
        public Text sellprice;
        public Image equipbuttonImage;
        public Button equipbutton;
        public Text isequip;

        public GameObject closesetGo;
        public RectTransform opensetGo;
        public UguiTweenPosition opensetTween;
        public GameObject hideGo;
        public Text closesetName;
        public Text opensetName;

        /// <summary>
        /// opensetequipArray needs one entry per non-zero equip id in the suite, up to four. The
        /// attr name and content arrays need at least two entries, because indices 0 and 1 are
        /// always written.
        /// </summary>
        public Text[] opensetequipArray;
        public Text[] opensetattrnameArray;
        public Text[] opensetattrcontentArray;

        public PlaySound playsound;

        //套装携带的装备数量
        int havesetequipcount;
        /// <summary>
        /// 用户自定义按钮回调
        /// </summary>
        public Action<PlayerEquip> customHandler;
        /// <summary>
        /// 装备提示面板关闭回调
        /// </summary>
        public Action<PlayerEquip> closeHandle;

        // 左滑，右滑确认事件
        public Button PreviousEquipmentButton, NextEquipmentButton;


        // 系统宝箱奖励引用面板
        public bool isReward;
        public Text cupRequirement;
        /// <summary>
        /// cupRequire is shown and sellPrice is hidden only on the isReward path of SetEquipInfo.
        /// </summary>
        public GameObject cupRequire, sellPrice;
        #endregion

        #region Valiable
        /// <summary>
        /// 当前显示的装备
        /// </summary>
        public PlayerEquip equip
        {
            get;
            private set;
        }
        /// <summary>
        /// Built in Awake in a fixed order: inherent name/content pairs, then random point/name
        /// pairs, then the inlay row alone at the end. OpenEffect depends on this order, since it
        /// plays entries in pairs and the last one singly.
        /// </summary>
        List<UguiTweenColor> _effects = new List<UguiTweenColor>();

        /// <summary>
        /// World-space start point of the icon move tween. Its z is replaced with toTransform's z,
        /// so only x and y travel.
        /// </summary>
        Vector3 fromPos;//装备图片数据，自动生成动画时的初始位置  
        #endregion
        
        #region MonoBehaviour Event

        /// <summary>
        /// Adds one color tween per row element: two per inherent row, two per random row and one
        /// for the inlay row. For example, 4 inherent rows and 3 random rows give 8 + 6 + 1 = 15
        /// tweens, which is always an odd count.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            for (int i = 0,count=this.inherentattrnameArray.Length; i < count; i++)
            {
                _effects.Add(AddTween(this.inherentattrnameArray[i].gameObject, this.inherentattrnameArray[i].color));
                _effects.Add(AddTween(this.inherentattrcontentArray[i].gameObject, this.inherentattrcontentArray[i].color));
            }
            for (int i = 0, count = this.randomattrnameArray.Length; i < count; i++)
            {
                _effects.Add(AddTween(this.randomattrpointArray[i].gameObject, this.randomattrpointArray[i].color));
                _effects.Add(AddTween(this.randomattrnameArray[i].gameObject, this.randomattrnameArray[i].color));
            }
            _effects.Add(AddTween(this.inlayattrname.gameObject, this.inlayattrname.color));
        }
        #endregion
        /// <summary>
        /// Keeps the element's RGB and fades alpha from 0 to 1 over 0.1 seconds. The tween is left
        /// disabled, and OpenEffect resets and plays it when the panel opens.
        /// </summary>
        UguiTweenColor AddTween(GameObject go, Color color)
        {
            UguiTweenColor tween = go.AddComponent<UguiTweenColor>();
            color.a = 0;
            tween.from = color;
            color.a = 1;
            tween.to = color;
            tween.duration = 0.1f;
            tween.enabled = false;
            return tween;
        }
        /// <summary>
        /// 全部显示区域
        /// </summary>
        /// <param name="equip"></param>
        /// <param name="fromPos"></param>
        public void SetEquipInfo(PlayerEquip equip, Vector3 fromPos)
        {
            this.fromPos = fromPos;
            // Matching z keeps the icon on the target's depth plane while it moves.
            this.fromPos.z = toTransform.position.z;
            SetEquipInfo(equip, true);
        }
        /// <summary>
        /// 部分显示区域
        /// </summary>
        /// <param name="isplayani">是否播放动画</param>
        public void SetEquipInfo(PlayerEquip equip, bool isplayani)
        {
            // The panel is activated first, because Unity will not start the OpenEffect coroutine
            // on an inactive GameObject.
            gameObject.SetActive(true);
            this.equip = equip;

            if (isplayani)
            {
                // When this overload is called directly with true, PlayAniamtion uses whatever
                // fromPos was stored last.
                PlayAniamtion();
            }

            // 系统宝箱奖励引用面板
            // 光背包面板，如果是引用，则隐藏几个按钮
            if (isReward)
            {
                // Reward mode shows the cup requirement and hides the sell price and the
                // equip/previous/next buttons.
                cupRequire.SetActive(true);
                sellPrice.SetActive(false);
                equipbutton.gameObject.SetActive(false);
                PreviousEquipmentButton.gameObject.SetActive(false);
                NextEquipmentButton.gameObject.SetActive(false);
            }

            // Order matters. For a weapon, SetEquipBaseInfo writes inherent row 0, and
            // SetEquipAttributeInfo then starts its counter at 1, so that row is neither
            // overwritten nor blanked.
            SetEquipBaseInfo();

            SetEquipAttributeInfo();

            SetEquipSetInfo();

            SetEquipPlayerInfo();
            // A running fade is stopped before a new one starts, so repeated calls do not run two
            // fades over the same rows. The string form matches the string-started coroutine.
            StopCoroutine("OpenEffect");
            StartCoroutine("OpenEffect");
        }


        /// <summary>
        /// Finds the move and scale tweens on the icon or its ancestors and replays each one from
        /// the start. If either is missing, it is skipped.
        /// </summary>
        void PlayAniamtion()
        {
            TweenPosition tp = icon.GetComponentInParent<TweenPosition>();
            if (tp != null)
            {
                tp.worldSpace = true;
                tp.from = fromPos;
                tp.to = toTransform.position;
                tp.ResetToBeginning();
                tp.PlayForward();
            }

            TweenScale ts = icon.GetComponentInParent<TweenScale>();
            if (ts != null)
            {
                ts.ResetToBeginning();
                ts.PlayForward();
            }
        }

        void SetEquipBaseInfo()
        {
            icon.sprite = AtlasFinder.LoadSprite(equip.data.icon);
            iconFrame.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(equip.data.quality));
            equipname.text = Strings.GetEquipName(equip.data, equip.prefix);
            equipname.color = UIUtils.GetColorByQuality(equip.data.quality);

            // The "not strengthenable" text appears only when canStrong is false; otherwise the
            // field is empty. Reward mode forces the text on in the next lines.
            SetTextFixSizeByContent(equiptype, equip.data.canStrong ? string.Empty : StringProvider.LoadString("ui", "装备Tip", "@不可强化"));
            if (isReward)
            {
                SetTextFixSizeByContent(equiptype, StringProvider.LoadString("ui", "装备Tip", "@不可强化"));
            }
            equiptype.color = new Color32((byte)236, (byte)65, (byte)19, (byte)255);
            equiptype.fontSize = 20;
            if (equip.part == EEquipPart.Hand)
            {
                SetTextFixSizeByContent(weapontype, StringProvider.LoadString("ui", "装备Tip", "Weapon"));
            }
            else
            {
                // Non-weapon parts show the part label read from the equip's "part" variable.
                SetTextFixSizeByContent(weapontype, Strings.GetEquipVars(equip.data, "part"));
            }

            // For a weapon, row 0 of the fixed stats is taken by the damage line. Fixed rules then
            // write from row 1.
            if (equip.part == EEquipPart.Hand)
            {
                // The damage label is looked up by a key built from the damage type name, for
                // example "Fire Damage:" when damageType is Fire.
                SetTextFixSizeByContent(inherentattrnameArray[0], StringProvider.LoadString("ui", "装备Tip", string.Format("{0} Damage:", equip.damageType.ToString())));
                SetTextFixSizeByContent(inherentattrcontentArray[0], Strings.GetEquipVars(equip, "power"));
            }
        }

        /// <summary>
        /// Walks every rule of the equip through ForEachRule. Fixed rules go to the inherent rows,
        /// Random rules go to the marker rows and Rune rules go to the single inlay text. Rows that
        /// were not written are then blanked.
        /// </summary>
        void SetEquipAttributeInfo()
        {
            // A weapon starts at row 1, because row 0 holds the damage line.
            int inherentattrcount = equip.part == EEquipPart.Hand ? 1 : 0;
            int randomattrcount = 0;
            bool haveruneattr = false;

            equip.ForEachRule(rule =>
            {
                switch (rule.mode)
                {
                    case ERuleMode.Fixed:
                        // Fixed rules beyond the available rows are dropped.
                        if (inherentattrcount < inherentattrnameArray.Length)
                        {
                            string str = Strings.Escape(rule, true);
                            string[] tmp = str.Split(':');
                            // Only text with exactly one colon is shown. For example, "Attack:+12"
                            // becomes the name "Attack:" and the content "+12". "A:B:C" is skipped
                            // without using up a row.
                            if (tmp.Length == 2)
                            {
                                SetTextFixSizeByContent(inherentattrnameArray[inherentattrcount], tmp[0] + ":");
                                // Each inherent content Text needs an Outline component, because
                                // it is enabled here.
                                inherentattrcontentArray[inherentattrcount].GetComponent<Outline>().enabled = true;
                                inherentattrcontentArray[inherentattrcount].fontSize = 32;
                                inherentattrcontentArray[inherentattrcount].color = new Color32((byte)255, (byte)201, (byte)51, (byte)255);
                                SetTextFixSizeByContent(inherentattrcontentArray[inherentattrcount], tmp[1]);
                                inherentattrcount++;
                            }
                        }
                        break;
                    case ERuleMode.Random:
                        if (randomattrcount < randomattrnameArray.Length)
                        {
                            string str = Strings.Escape(rule, false);
                            // A leading '#' selects marker sprite _1 and is stripped; any other
                            // text gets marker _2. For example, "#Crit +5%" shows marker _1 with
                            // "Crit +5%".
                            if (!string.IsNullOrEmpty(str) && str[0] == '#')
                            {
                                randomattrpointArray[randomattrcount].sprite = AtlasFinder.LoadSprite("tips属性标识点_1");
                                str = str.Remove(0, 1);
                            }
                            else
                            {
                                randomattrpointArray[randomattrcount].sprite = AtlasFinder.LoadSprite("tips属性标识点_2");
                            }
                            SetTextFixSizeByContent(randomattrnameArray[randomattrcount], str);
                            randomattrpointArray[randomattrcount].enabled = true;
                            randomattrcount++;
                        }
                        break;
                    case ERuleMode.Rune:
                        // There is no row limit here. If several Rune rules exist, each one
                        // overwrites the inlay text and the last one stays.
                        SetTextFixSizeByContent(inlayattrname, Strings.Escape(rule, false));
                        haveruneattr = true;
                        break;
                }
            });

            // Blanks the inherent rows from the first one not written to the end, so a shorter
            // rule list leaves no text from the previous equip.
            for (int i = inherentattrcount, count = inherentattrnameArray.Length; i < count; i++)
            {
                inherentattrnameArray[i].text = string.Empty;
                inherentattrcontentArray[i].text = string.Empty;
            }
            for (int i = randomattrcount, count = randomattrnameArray.Length; i < count; i++)
            {
                randomattrnameArray[i].text = string.Empty;
                randomattrpointArray[i].enabled = false;
            }

            if (!haveruneattr)
                inlayattrname.text = string.Empty;

        }

        /// <summary>
        /// Fills the set block. It lists the suite's pieces, counts how many the main soldier
        /// holds, and colors the two bonus tiers by whether that count reaches each tier's
        /// threshold.
        /// </summary>
        void SetEquipSetInfo()
        {
            hideGo.SetActive(true);
            // Resets the panel to the collapsed y of -250, which SetSuiteState also uses. The
            // closed header shows only when the equip belongs to a suite.
            closesetGo.SetActive(equip.data.suite != 0);
            opensetGo.anchoredPosition3D = new Vector3(0, -250f, 0f);

            SuiteData suitedata = GameData.LoadSuiteData(equip.data.suite);
            // When there is no suite data, the method returns after this reset and the set rows
            // are not refilled.
            if (suitedata == null) return;
            int count = 0;
            havesetequipcount = 0;
            SetTextFixSizeByContent(opensetName, string.Format("{0} {1}", StringProvider.LoadString("ui", "装备Tip", "Set:"), Strings.GetSuiteName(suitedata)));
            // Non-zero equip ids are packed into consecutive rows, so count ends as the number of
            // pieces and havesetequipcount as how many of them are held.
            if (suitedata.equip0 != 0)
            {
                SetEquipSetSlotInfo(count, suitedata.equip0);
                count++;
            }
            if (suitedata.equip1 != 0)
            {
                SetEquipSetSlotInfo(count, suitedata.equip1);
                count++;
            }
            if (suitedata.equip2 != 0)
            {
                SetEquipSetSlotInfo(count, suitedata.equip2);
                count++;
            }
            if (suitedata.equip3 != 0)
            {
                SetEquipSetSlotInfo(count, suitedata.equip3);
                count++;
            }
            // Hides leftover piece rows. Rows that are used are reactivated by
            // SetTextFixSizeByContent.
            for (int i = count,m = opensetequipArray.Length; i < m; i++)
            {
                opensetequipArray[i].gameObject.SetActive(false);
            }

            SetTextFixSizeByContent(opensetattrnameArray[0], string.Format("({0}){1}", suitedata.c0, StringProvider.LoadString("ui", "装备Tip", "Set:")));
            string str0= Strings.Escape(suitedata.type0, suitedata.x0, suitedata.y0);
            if (!string.IsNullOrEmpty(str0) && str0[0] == '#')
            {
                str0 = str0.Remove(0, 1);
            }
            SetTextFixSizeByContent(opensetattrcontentArray[0], str0);
            // A tier turns green when the held count reaches its threshold and grey otherwise. For
            // example, holding 2 of 4 pieces with c0 = 2 and c1 = 4 makes tier 0 green and tier 1
            // grey.
            var tempColor = havesetequipcount >= suitedata.c0 ? new Color32((byte)132, (byte)223, (byte)3, (byte)255) : new Color32((byte)92, (byte)92, (byte)92, (byte)255);
            opensetattrcontentArray[0].color = tempColor;
            opensetattrnameArray[0].color = tempColor;

            SetTextFixSizeByContent(opensetattrnameArray[1], string.Format("({0}){1}", suitedata.c1, StringProvider.LoadString("ui", "装备Tip", "Set:")));
            string str1= Strings.Escape(suitedata.type1, suitedata.x1, suitedata.y1);
            if (!string.IsNullOrEmpty(str1) && str1[0] == '#')
            {
                str1 = str1.Remove(0, 1);
            }
            SetTextFixSizeByContent(opensetattrcontentArray[1], str1);
            tempColor = havesetequipcount >= suitedata.c1 ? new Color32((byte)132, (byte)223, (byte)3, (byte)255) : new Color32((byte)92, (byte)92, (byte)92, (byte)255);
            opensetattrcontentArray[1].color = tempColor;
            opensetattrnameArray[1].color = tempColor;

            // The collapsed header reads the set label, the suite name and the held/total count,
            // for example "(2/4)".
            SetTextFixSizeByContent(closesetName, string.Format("{0} {1}({2}/{3})", StringProvider.LoadString("ui", "装备Tip", "Set:"), Strings.GetSuiteName(suitedata), havesetequipcount, count));
        }

        /// <summary>
        /// Writes the piece name into row index. A piece counts as held when the main soldier's
        /// GetEquipById returns non-null; held pieces are light grey and others are dark grey.
        /// </summary>
        void SetEquipSetSlotInfo(int index, int equipid)
        {
            EquipData tmp = GameData.LoadEquipData(equipid);
            SetTextFixSizeByContent(opensetequipArray[index], Strings.GetEquipName(tmp, 0));
            PlayerEquip playerequip = PlayerManager.mainSoldier.GetEquipById(equipid);
            bool isequip = playerequip != null;
            opensetequipArray[index].color = isequip ? new Color32((byte)202, (byte)202, (byte)202, (byte)255) : new Color32((byte)92, (byte)92, (byte)92, (byte)255);
            if (isequip) havesetequipcount++;

        }

        void SetEquipPlayerInfo()
        {
            // No class requirement hides the job icon and name.
            if (equip.data.reqClass == JobType.None)
            {
                jobimage.gameObject.SetActive(false);
                jobname.gameObject.SetActive(false);
            }
            else
            {
                jobimage.gameObject.SetActive(true);
                jobimage.sprite = AtlasFinder.LoadSprite(GameData.GetStrPref("职业" + (int)equip.data.reqClass));
                jobname.gameObject.SetActive(true);
                needlv.text = Strings.GetEquipVars(equip.data, "part");
                SetTextFixSizeByContent(jobname, StringProvider.LoadString("soldier", "职业", "@职业" + (int)equip.data.reqClass));

                //既要看职业，也要看等级是否满足，改成下面这段
                if (PlayerManager.mainSoldier.clazz == equip.data.reqClass)
                {
                    jobimage.color = Color.white;
                    jobname.color = Color.white;
                }
                else
                {
                    jobimage.color = new Color32((byte)0, (byte)255, (byte)255, (byte)255);
                    jobname.color = new Color32((byte)201, (byte)59, (byte)9, (byte)255);
                }
            }

            needlv.text = UIUtils.FormatLevel(equip.data.reqLevel);
            // The level check uses mainPlayer's level, while the class check above uses
            // mainSoldier.
            bool islevelenough = PlayerManager.mainPlayer.level >= equip.data.reqLevel;
            needlv.color = islevelenough ? new Color32((byte)255, (byte)255, (byte)255, (byte)255) : new Color32((byte)201, (byte)59, (byte)9, (byte)255);

            sellprice.text = equip.data.price_t.ToString();
            isequip.text = StringProvider.LoadString("ui", "装备Tip", equip.used ? "@Unequip" : "@Equip");
            // The label and click sound follow equip.used: the unequip text and sound for an equip
            // that is worn, the equip text and sound otherwise.
            playsound.soundID = equip.used ? GameData.GetSoundID("脱下装备") : GameData.GetSoundID("穿上装备");
            isequip.color = islevelenough ? new Color32((byte)255, (byte)255, (byte)255, (byte)255) : new Color32((byte)213, (byte)213, (byte)213, (byte)255);
            isequip.GetComponent<Outline>().effectColor = islevelenough ? new Color32((byte)220, (byte)129, (byte)005, (byte)255) : new Color32((byte)40, (byte)40, (byte)40, (byte)255);
            // Below the required level, the button cannot be clicked and shows the disabled sprite
            // and greyed text and outline.
            equipbutton.interactable = islevelenough;
            string n =islevelenough? "通用按钮_1_常态": "通用按钮_1_不可用";
            equipbuttonImage.sprite = AtlasFinder.LoadSprite(n);
        }

        /// <summary>
        /// Makes the Text visible, sets the content and resizes the rect to the preferred height. A
        /// Text in Wrap mode keeps its width; any other Text also takes its preferred width, so
        /// unwrapped labels shrink or grow to fit.
        /// </summary>
        void SetTextFixSizeByContent(Text text, string content)
        {
            text.gameObject.SetActive(true);
            text.enabled = true;
            text.text = content;
            text.rectTransform.sizeDelta = new Vector2(text.horizontalOverflow == HorizontalWrapMode.Wrap ? text.rectTransform.sizeDelta.x : text.preferredWidth, text.preferredHeight);
        }

        /// <summary>
        /// Sets every row to alpha 0 first, waits one frame, then plays the Awake tweens two at a
        /// time, 0.1 seconds apart.
        /// </summary>
        IEnumerator OpenEffect()
        {
            int i = 0;
            int icount = this.inherentattrnameArray.Length;
            Color color;
            while (i < icount)
            {
                color = this.inherentattrnameArray[i].color;
                color.a = 0;
                this.inherentattrnameArray[i].color = color;
                color = this.inherentattrcontentArray[i].color;
                color.a = 0;
                this.inherentattrcontentArray[i].color = color;
                ++i;
            }
            int j = 0;
            int jcount = this.randomattrnameArray.Length;
            while (j < jcount)
            {
                color = this.randomattrnameArray[j].color;
                color.a = 0;
                this.randomattrnameArray[j].color = color;
                color = this.randomattrpointArray[j].color;
                color.a = 0;
                this.randomattrpointArray[j].color = color;
               ++j;
            }
            color = this.inlayattrname.color;
            color.a = 0;
            this.inlayattrname.color = color;
            yield return null;
            // k moves forward by 2 each pass (k += 1 and then k++). With 15 tweens, pairs 0–1
            // through 12–13 play, the loop ends at k = 14, and index 14, the inlay row, plays
            // after it. Awake always adds the inlay tween, so the list is never empty.
            for (int k = 0; k < _effects.Count-1; k++)
            {
                _effects[k].ResetToBeginning();
                _effects[k].PlayForward();
                _effects[k + 1].ResetToBeginning();
                _effects[k + 1].PlayForward();
                yield return new WaitForSeconds(0.1f);
                k += 1;
            }
            _effects[_effects.Count - 1].ResetToBeginning();
            _effects[_effects.Count - 1].PlayForward();
        }

        public void SetSuiteState()
        {
            // Toggles between the open y of 6 and the collapsed y of -250. Any y other than
            // exactly 6, including a position partway through a tween, is treated as collapsed and
            // opens.
            opensetTween.from = opensetGo.anchoredPosition3D.y != 6f ? new Vector3(0, -250f, 0f) : new Vector3(0, 6f, 0f);
            opensetTween.to = opensetGo.anchoredPosition3D.y != 6f ? new Vector3(0, 6f, 0f) : new Vector3(0, -250f, 0f);
            opensetTween.ResetToBeginning();
            opensetTween.PlayForward();
        }
        #region 穿卸载装备
        /// <summary>
        /// Unequips when the shown equip is worn and equips it otherwise.
        /// </summary>
        public void EquipClick()
        {
            if (!equip.used)
                OnEquip();
            else
                OnUnEquip();
        }
        void OnEquip()
        {
            if (equip == null) return;
            // Looks for an EquipmentUI under this panel's grandparent. The equip goes into that
            // UI's selected slot part, not into equip.part. Nothing happens when no slot is
            // selected or the slot's part is Count.
            EquipmentUI eslot = transform.parent.parent.GetComponentInChildren<EquipmentUI>();
            if (eslot == null) return;
            if (eslot.currentSlot == null)
            {
                return;
            }
            //根据装备栏位类型穿在对应的装备位上
            if (eslot.currentSlot.equipPartType == EEquipPart.Count)
            {
                return;
            }
            PlayerManager.mainPlayer.ReplaceEquip(eslot.currentSlot.equipPartType, equip);
        }
        void OnUnEquip()
        {
            // A weapon cannot be removed; the player sees a message instead.
            if (equip.part == EEquipPart.Hand)
            {
                Messages.Show(StringProvider.LoadString("ui", "装备Tip", "@武器不能脱"));
                return;
            }
            PlayerSoldier soldier = PlayerManager.mainSoldier;
            // Checks part indices 0 to 10 for the slot that holds this exact equip, and clears
            // only the first match.
            for (int i = 0; i < 11; i++)
            {
                if (soldier.GetEquip((EEquipPart)i) != equip)
                    continue;
                PlayerManager.mainPlayer.ReplaceEquip((EEquipPart)i, null);
                break;
            }
        }
        /// <summary>
        /// Passes the shown equip to customHandler when one is set.
        /// </summary>
        public void OnCustom()
        {
            if (customHandler != null)
            {
                customHandler(equip);
            }
        }
        #endregion
        /// <summary>
        /// Reward panels are only hidden: no callback runs and nothing is destroyed. Other panels
        /// run closeHandle, then base.Close. After that, the nearest UIProxy ancestor's object is
        /// destroyed if one exists; otherwise the panel's own object is.
        /// </summary>
        public override void Close()
        {
            // 奖励提示只隐藏不销毁
            if (isReward)
            {
                gameObject.SetActive(false);
                return;
            }

            // 关闭的回调
            if (closeHandle != null)
            {
                closeHandle(this.equip);
            }
            base.Close();
            UIProxy _UIProxy = gameObject.GetComponentInParent<UIProxy>();
            if (_UIProxy != null)
                DestroyImmediate(_UIProxy.gameObject);
            else
                DestroyImmediate(gameObject);
        }


        /// <summary>
        /// Hides the panel without destroying it. It raises closeEvent but not closeHandle.
        /// </summary>
        public void OnHideClick()
        {
            gameObject.SetActive(false);
            if (closeEvent != null) closeEvent();
        }
    }
}
