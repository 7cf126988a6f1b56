/*
 * Shows a building's info panel: a slowly spinning 3D model of the building drawn in the UI layer,
 * the building's name with its level, and up to three stat rows whose fill and numbers animate up
 * from zero. Init builds the model first, then caches the current, next and maximum level data
 * that every stat row reads, so that data must be set before any SetBarsInfo call. For each row,
 * SetBarsInfo(Slider[], bool) picks the stats for the building kind. The string overload turns
 * each stat into a fill ratio and numbers, and SetBarInfo starts a coroutine that animates them.
 * With isNextLevel true, the rows also count up the gain to the next level in green.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using ME.Entity;
using ME.Localization;
using ME.Media.Actor;
using ME.Media.Fx;

namespace ME.UI
{
    public class BuildingInfoUI : BuildingUI
    {
        public Text buildingName;
        public Transform actorParent;
        /// <summary>
        /// barGos, barSliders, barNames, barValues and barIcons are parallel arrays indexed by row
        /// 0 to 2. SetBarsInfo sets the state of all three barGos rows for every kind, so these
        /// arrays need at least three entries.
        /// </summary>
        public GameObject[] barGos;
        public Slider[] barSliders;
        public Text[] barNames;
        public Text[] barValues;
        public Image[] barIcons;
        public Text desText;
        public GameObject towerInfoGo;
        /// <summary>
        /// towerInfos gets four texts only in a defense tower's next-level view: the skill's range,
        /// its damageType and select.routine strings, and its total time.
        /// </summary>
        public Text[] towerInfos;

        /// <summary>
        /// SetBuildingBaseInfo builds this model and destroys any earlier one before each build, so
        /// only one model stays under actorParent.
        /// </summary>
        public ActorProxy _actorProxy { get; set; }

        /// <summary>
        /// nowLevelData, nextLevelData and maxLevelData are set together in SetlevelDataInfo. A
        /// row's fill is one level's value over maxLevelData's value, and its text shows the now
        /// value and, in previews, the next value.
        /// </summary>
        public SoldierLevelData nowLevelData { get; set; }

        public SoldierLevelData nextLevelData { get; set; }

        public SoldierLevelData maxLevelData { get; set; }

        /// <summary>
        /// The order matters: the model is built first, then the level data is cached and the bars
        /// start. A subclass that reads nextLevelData must call this first.
        /// </summary>
        public override void Init()
        {
            SetBuildingBaseInfo();
            SetlevelDataInfo();
        }

        /// <summary>
        /// Spins the model around its vertical axis at 10 degrees per second on top of the fixed
        /// -24 degree tilt. realtimeSinceStartup keeps it turning even when Time.timeScale is 0.
        /// </summary>
        void Update()
        {
            if (_actorProxy != null)
            {
                _actorProxy.localRotation = Quaternion.Euler(new Vector3(-24, 0, 0)) * Quaternion.Euler(0, Time.realtimeSinceStartup * 10, 0);
                Vector3 scale = _actorProxy.transform.localScale;
                // Each frame the z scale is held at the 0.5 depth set in SetBuildingBaseInfo.
                scale.z = 0.5f;
                _actorProxy.transform.localScale = scale;
            }
        }

        /** 设置建筑基本信息 **/
        void SetBuildingBaseInfo()
        {
            // A level of 0 is shown as 1, so a new building reads as level 1 in the brackets after
            // its name.
            buildingName.text = string.Format("{0} ({1}{2})", Strings.GetSoldierVars(soldier.data.id, "text"), StringProvider.LoadString("ui", "@level"), soldier.level > 0 ? soldier.level : 1);
            // The earlier model is destroyed at once, so repeated Init calls never leave two
            // models under actorParent.
            if (_actorProxy != null)
            {
                GameObject.DestroyImmediate(_actorProxy.gameObject);
            }
            var data = soldier.data.GetActorData(soldier.level);
            _actorProxy = ActorProxyUtils.Create(data);
            ActorHelper.ReplaceShaders(_actorProxy);
            _actorProxy.AddFilter(new ParticleSystemFilter(50));
            _actorProxy.localPosition = data.positionOffset;
            _actorProxy.localRotation = Quaternion.Euler(new Vector3(-24, 0, 0));
            _actorProxy.layerName = "UI";
            // A scale2d of 0 is treated as unset and falls back to 1.
            _actorProxy.scale = data.scale2d != 0 ? data.scale2d : 1f;
            Transform _actorTransform = _actorProxy.transform;
            _actorTransform.parent = actorParent;
            // The model is enlarged 50 times in x and y, flattened to 0.5 in z, and placed 56
            // units below actorParent's origin at z -3.
            _actorTransform.localScale = new Vector3(50, 50, 0.5f);
            _actorTransform.localPosition = new Vector3(0, -56, -3);
            _actorProxy.enabled = true;
        }

        void SetlevelDataInfo()
        {
            nowLevelData = soldier.levelData;
            // nextLevelData is looked up for level + 1 even for the current view. The string
            // SetBarsInfo overload reads it only when isNextLevel is true.
            nextLevelData = soldier.data.GetLevelData(soldier.level + 1);
            maxLevelData = soldier.data.GetMaxLevelData();
            // The tower details start hidden; only the defense tower's next-level branch shows
            // them again.
            if (towerInfoGo != null) towerInfoGo.SetActive(false);
            // Fills the current-level sliders without any next-level gain.
            SetBarsInfo(barSliders, false);
        }

        /** 设置等级属性信息 **/
        public void SetBarsInfo(Slider[] chooseSliders, bool isNextLevel)
        {
            // The current view shows the building's description. The next-level view leaves it as
            // it is, except for a defense tower, which hides it.
            if (!isNextLevel && desText != null)
            {
                desText.text = Strings.GetSoldierVars(soldier.data.id, "desc");
                desText.gameObject.SetActive(true);
            }
            // Every case sets the active state of all three rows, so a panel reused for another
            // kind keeps no stale rows. chooseSliders needs as many entries as the rows the kind
            // uses.
            switch (soldier.kind)
            {
                case ESoldierKind.DefenseTower:
                    barGos[0].SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_攻击力");
                    barIcons[0].SetNativeSize();
                    // Defense towers show damage in row 0 and hit points in row 1. The damage key
                    // chooses between physical and magic values.
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "damage");
                    barGos[1].SetActive(true);
                    barIcons[1].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[1].SetNativeSize();
                    SetBarsInfo(chooseSliders[1], barNames[1], barValues[1], isNextLevel, "hitpoint");
                    barGos[2].SetActive(false);
                    // In the next-level view, a defense tower swaps the description for details
                    // taken from its skill's level 0 data.
                    if (isNextLevel)
                    {
                        if (desText != null) desText.gameObject.SetActive(false);
                        towerInfoGo.SetActive(true);
                        // If attacks has entries, its first entry is used. Spells are used only
                        // when attacks is null or empty.
                        SkillData skill = GameData.LoadSkillData(soldier.data.attacks != null && soldier.data.attacks.Any() ? soldier.data.attacks[0] : soldier.data.spells[0]);
                        // If the skill or its level data is missing, the method returns with
                        // towerInfos left unchanged. Rows 0 and 1 are already set by then.
                        if (skill == null) return;
                        SkillLevelData skillData = skill.GetLevelData(0);
                        if (skillData == null) return;
                        // A minRange of 0 shows only the maximum; otherwise a span is shown. For
                        // example, minRange 2 and maxRange 7 give "2-7" followed by the unit
                        // string.
                        if (skillData.minRange == 0)
                        {
                            towerInfos[0].text = skillData.maxRange.ToString() + StringProvider.LoadString("ui", "家园.建筑", "@码");
                        }
                        else
                        {
                            towerInfos[0].text = skillData.minRange.ToString() + "-" + skillData.maxRange.ToString() + StringProvider.LoadString("ui", "家园.建筑", "@码");
                        }
                        towerInfos[1].text = Strings.GetSkillVars(skill, skillData, "damageType");
                        towerInfos[2].text = Strings.GetSkillVars(skill, skillData, "select.routine");
                        // The attack time is the skill's totalTime with an "s" suffix.
                        towerInfos[3].text = skill.totalTime.ToString() + "s";
                    }
                    break;
                case ESoldierKind.Camp:
                    barGos[0].SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[0].SetNativeSize();
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "hitpoint");
                    barGos[1].SetActive(false);
                    barGos[2].SetActive(false);
                    break;
                case ESoldierKind.Capsule:
                    barGos[0].SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[0].SetNativeSize();
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "hitpoint");
                    barGos[1].SetActive(true);
                    barIcons[1].sprite = AtlasFinder.LoadSprite("信息_怪物人口");
                    barIcons[1].SetNativeSize();
                    // The people row reads foodCap from the level data.
                    SetBarsInfo(chooseSliders[1], barNames[1], barValues[1], isNextLevel, "people");
                    barGos[2].SetActive(false);
                    break;
                case ESoldierKind.GoldStorage:
                    barGos[0].SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[0].SetNativeSize();
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "hitpoint");
                    barGos[1].SetActive(true);
                    barIcons[1].sprite = AtlasFinder.LoadSprite("资源_金币仓库");
                    barIcons[1].SetNativeSize();
                    SetBarsInfo(chooseSliders[1], barNames[1], barValues[1], isNextLevel, "gold");
                    barGos[2].SetActive(false);
                    break;
                case ESoldierKind.ElixirStorage:
                    barGos[0].SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[0].SetNativeSize();
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "hitpoint");
                    barGos[1].SetActive(true);
                    barIcons[1].sprite = AtlasFinder.LoadSprite("资源_源质仓库");
                    barIcons[1].SetNativeSize();
                    SetBarsInfo(chooseSliders[1], barNames[1], barValues[1], isNextLevel, "elixir");
                    barGos[2].SetActive(false);
                    break;
                case ESoldierKind.GoldCollector:
                    barGos[0].SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[0].SetNativeSize();
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "hitpoint");
                    barGos[1].SetActive(true);
                    barIcons[1].sprite = AtlasFinder.LoadSprite("资源_金币");
                    barIcons[1].SetNativeSize();
                    // Collectors use all three rows: hit points, production speed (shown with a
                    // "/h" suffix) and storage.
                    SetBarsInfo(chooseSliders[1], barNames[1], barValues[1], isNextLevel, "goldspeed");
                    barGos[2].SetActive(true);
                    barIcons[2].sprite = AtlasFinder.LoadSprite("资源_金币仓库");
                    barIcons[2].SetNativeSize();
                    SetBarsInfo(chooseSliders[2], barNames[2], barValues[2], isNextLevel, "gold");
                    break;
                case ESoldierKind.ElixirCollector:
                    barGos[0].SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[0].SetNativeSize();
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "hitpoint");
                    barGos[1].gameObject.SetActive(true);
                    barIcons[1].sprite = AtlasFinder.LoadSprite("资源_源质");
                    barIcons[1].SetNativeSize();
                    SetBarsInfo(chooseSliders[1], barNames[1], barValues[1], isNextLevel, "elixirspeed");
                    barGos[2].SetActive(true);
                    barIcons[2].sprite = AtlasFinder.LoadSprite("资源_源质仓库");
                    barIcons[2].SetNativeSize();
                    SetBarsInfo(chooseSliders[2], barNames[2], barValues[2], isNextLevel, "elixir");
                    break;
                case ESoldierKind.Home:
                    barGos[0].gameObject.SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[0].SetNativeSize();
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "hitpoint");
                    barGos[1].SetActive(true);
                    barIcons[1].sprite = AtlasFinder.LoadSprite("信息_基地范围");
                    barIcons[1].SetNativeSize();
                    SetBarsInfo(chooseSliders[1], barNames[1], barValues[1], isNextLevel, "range");
                    barGos[2].SetActive(true);
                    // Row 2 of the base shows the main soldier's portrait sized to 33 by 40 rather
                    // than its native size, next to the maxlv stat.
                    barIcons[2].sprite = AtlasFinder.LoadSprite(PlayerManager.mainSoldier.GetPortraitIcon());
                    barIcons[2].GetComponent<RectTransform>().sizeDelta = new Vector2(33, 40);
                    SetBarsInfo(chooseSliders[2], barNames[2], barValues[2], isNextLevel, "maxlv");
                    break;
                case ESoldierKind.Furnace:
                    barGos[0].SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[0].SetNativeSize();
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "hitpoint");
                    barGos[1].SetActive(true);
                    barIcons[1].sprite = AtlasFinder.LoadSprite("信息_时间缩短");
                    barIcons[1].SetNativeSize();
                    // The decompose row reads furnaceCD and gets a "%" suffix in BarValueChange.
                    SetBarsInfo(chooseSliders[1], barNames[1], barValues[1], isNextLevel, "decompose");
                    barGos[2].SetActive(false);
                    break;
                case ESoldierKind.MoonWell:
                    barGos[0].SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[0].SetNativeSize();
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "hitpoint");
                    barGos[1].SetActive(true);
                    barIcons[1].sprite = AtlasFinder.LoadSprite("信息_治疗量");
                    barIcons[1].SetNativeSize();
                    // The cure row reads the level data's magic value.
                    SetBarsInfo(chooseSliders[1], barNames[1], barValues[1], isNextLevel, "cure");
                    barGos[2].SetActive(false);
                    break;
                // Any other kind shows only hit points.
                default:
                    barGos[0].SetActive(true);
                    barIcons[0].sprite = AtlasFinder.LoadSprite("信息_生命值");
                    barIcons[0].SetNativeSize();
                    SetBarsInfo(chooseSliders[0], barNames[0], barValues[0], isNextLevel, "hitpoint");
                    barGos[1].SetActive(false);
                    barGos[2].SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Turns a stat key into a bar fill, a label and two numbers. The fill is the shown level's
        /// value (next when isNextLevel, else now) over the max level's value, or 0 when the max is
        /// 0. The numbers are the current value and the next value, with the next value 0 when not
        /// previewing. An unknown key does nothing, so the row keeps its earlier text.
        /// </summary>
        void SetBarsInfo(Slider chooseSlider, Text chooseName, Text chooseValue, bool isNextLevel,  string type)
        {
            switch (type)
            {
                case "hitpoint":
                    var hitpointValue = maxLevelData.hitPoint != 0 ? (isNextLevel ? nextLevelData.hitPoint : nowLevelData.hitPoint) / maxLevelData.hitPoint : 0;
                    var hitpointName = StringProvider.LoadString("ui", "家园.建筑", "@hitpoint:");
                    SetBarInfo(chooseSlider, hitpointValue, chooseName, chooseValue, hitpointName, nowLevelData.hitPoint, isNextLevel ? nextLevelData.hitPoint : 0);
                    break;
                case "damage":
                    // Damage comes from physical when the current level has any, otherwise from
                    // magic; this applies to the fill and the numbers alike.
                    if (nowLevelData.physical != 0)
                    {
                        var damageValue = maxLevelData.physical != 0 ? (isNextLevel ? nextLevelData.physical : nowLevelData.physical) / maxLevelData.physical : 0;
                        var damageName = StringProvider.LoadString("ui", "家园.建筑", "@damage:");
                        SetBarInfo(chooseSlider, damageValue, chooseName, chooseValue, damageName, nowLevelData.physical, isNextLevel ? nextLevelData.physical : 0);
                    }
                    else
                    {
                        var damageValue = maxLevelData.magic != 0 ? (isNextLevel ? nextLevelData.magic : nowLevelData.magic) / maxLevelData.magic : 0;
                        var damageName = StringProvider.LoadString("ui", "家园.建筑", "@damage:");
                        SetBarInfo(chooseSlider, damageValue, chooseName, chooseValue, damageName, nowLevelData.magic, isNextLevel ? nextLevelData.magic : 0);
                    }
                    break;
                case "people":
                    // The float cast makes the division fractional: a next foodCap of 30 against a
                    // max of 60 gives a fill of 0.5.
                    var peopleValue = maxLevelData.foodCap != 0 ? (isNextLevel ? (float)nextLevelData.foodCap : nowLevelData.foodCap) / maxLevelData.foodCap : 0;
                    var peopleName = StringProvider.LoadString("ui", "家园.建筑", "@people:");
                    SetBarInfo(chooseSlider, peopleValue, chooseName, chooseValue, peopleName, nowLevelData.foodCap, isNextLevel ? nextLevelData.foodCap : 0);
                    break;
                case "gold":
                    // For example, 1500 gold now against a max of 6000 gives a fill of 0.25 in the
                    // current view.
                    var goldValue = maxLevelData.gold != 0 ? (isNextLevel ? (float)nextLevelData.gold : nowLevelData.gold) / maxLevelData.gold : 0;
                    // Gold and elixir share the storage label, so their rows differ only by icon
                    // and values.
                    var goldName = StringProvider.LoadString("ui", "家园.建筑", "@storage:");
                    SetBarInfo(chooseSlider, goldValue, chooseName, chooseValue, goldName, nowLevelData.gold, isNextLevel ? nextLevelData.gold : 0);
                    break;
                case "elixir":
                    var elixirValue = maxLevelData.elixir != 0 ? (isNextLevel ? (float)nextLevelData.elixir : nowLevelData.elixir) / maxLevelData.elixir : 0;
                    var elixirName = StringProvider.LoadString("ui", "家园.建筑", "@storage:");
                    SetBarInfo(chooseSlider, elixirValue, chooseName, chooseValue, elixirName, nowLevelData.elixir, isNextLevel ? nextLevelData.elixir : 0);
                    break;
                case "goldspeed":
                    var goldspeedValue = maxLevelData.goldSpeed != 0 ? (isNextLevel ? (float)nextLevelData.goldSpeed : nowLevelData.goldSpeed) / maxLevelData.goldSpeed : 0;
                    // Both speed rows pass the @speed: label, and BarValueChange matches that
                    // label to add the "/h" suffix.
                    var goldspeedName = StringProvider.LoadString("ui", "家园.建筑", "@speed:");
                    SetBarInfo(chooseSlider, goldspeedValue, chooseName, chooseValue, goldspeedName, nowLevelData.goldSpeed, isNextLevel ? nextLevelData.goldSpeed : 0);
                    break;
                case "elixirspeed":
                    var elixirspeedValue = maxLevelData.elixirSpeed != 0 ? (isNextLevel ? (float)nextLevelData.elixirSpeed : nowLevelData.elixirSpeed) / maxLevelData.elixirSpeed : 0;
                    var elixirspeedName = StringProvider.LoadString("ui", "家园.建筑", "@speed:");
                    SetBarInfo(chooseSlider, elixirspeedValue, chooseName, chooseValue, elixirspeedName, nowLevelData.elixirSpeed, isNextLevel ? nextLevelData.elixirSpeed : 0);
                    break;
                case "range":
                    var rangeValue = maxLevelData.range != 0 ? (isNextLevel ? (float)nextLevelData.range : nowLevelData.range) / maxLevelData.range : 0;
                    var rangeName = StringProvider.LoadString("ui", "家园.建筑", "@range:");
                    SetBarInfo(chooseSlider, rangeValue, chooseName, chooseValue, rangeName, nowLevelData.range, isNextLevel ? nextLevelData.range : 0);
                    break;
                case "maxlv":
                    var maxlvValue = maxLevelData.maxlv != 0 ? (isNextLevel ? (float)nextLevelData.maxlv : nowLevelData.maxlv) / maxLevelData.maxlv : 0;
                    var maxlvName = StringProvider.LoadString("ui", "家园.建筑", "@maxlv:");
                    SetBarInfo(chooseSlider, maxlvValue, chooseName, chooseValue, maxlvName, nowLevelData.maxlv, isNextLevel ? nextLevelData.maxlv : 0);
                    break;
                case "decompose":
                    var decomposeValue = maxLevelData.furnaceCD != 0 ? (isNextLevel ? (float)nextLevelData.furnaceCD : nowLevelData.furnaceCD) / maxLevelData.furnaceCD : 0;
                    // BarValueChange matches the @furnaceCD: label to add the "%" suffix, so
                    // changing this key changes the suffix.
                    var decomposeName = StringProvider.LoadString("ui", "家园.建筑", "@furnaceCD:");
                    SetBarInfo(chooseSlider, decomposeValue, chooseName, chooseValue, decomposeName, nowLevelData.furnaceCD, isNextLevel ? nextLevelData.furnaceCD : 0);
                    break;
                case "cure":
                    var cureValue = maxLevelData.magic != 0 ? (isNextLevel ? nextLevelData.magic : nowLevelData.magic) / maxLevelData.magic : 0;
                    var cureName = StringProvider.LoadString("ui", "家园.建筑", "@cure:");
                    SetBarInfo(chooseSlider, cureValue, chooseName, chooseValue, cureName, nowLevelData.magic, isNextLevel ? nextLevelData.magic : 0);
                    break;
            }
        }

        /// <summary>
        /// The label is set at once. The fill and number text animate in a coroutine on this
        /// component, which Unity stops if the panel's GameObject is disabled or destroyed.
        /// </summary>
        void SetBarInfo(Slider chooseSlider, float barValue, Text chooseName, Text chooseValue, string barName, float textNowValue, float textNextValue)
        {
            chooseName.text = barName;
            StartCoroutine(BarValueChange(chooseSlider, barValue, chooseValue, barName, textNowValue, textNextValue));
        }

        /// <summary>
        /// Animates one row over about half a second. The number counts up from 0 to textNowValue
        /// and the slider from 0 to barValue; when textNextValue is not 0, a green gain counts up
        /// as well.
        /// </summary>
        IEnumerator BarValueChange(Slider chooseSlider, float barValue, Text chooseText, string barName, float textNowValue, float textNextValue)
        {
            yield return null;
            string _time = string.Empty;    
            // The suffix is picked by comparing the label with the localized strings, so it
            // depends on SetBarsInfo passing those same strings: @speed: gives "/h" and
            // @furnaceCD: gives "%".
            if(barName == StringProvider.LoadString("ui", "家园.建筑", "@speed:"))_time = "/h";
            if (barName == StringProvider.LoadString("ui", "家园.建筑", "@furnaceCD:")) _time = "%";
            float nowtime = 0;
            // Preview rows wait an extra 0.5 s before counting. A next value of exactly 0 is
            // treated as no preview.
            if (textNextValue != 0)
            {
                yield return new WaitForSeconds(0.5f);
            }
            while (true)
            {
                // Each step waits about one frame and adds that frame's deltaTime to nowtime.
                yield return new WaitForSeconds(Time.deltaTime);
                nowtime += Time.deltaTime;
                // Lerp's t is nowtime * 2, which Mathf.Lerp clamps to 1 from 0.5 s on. With
                // textNowValue 1500, a nowtime of 0.25 shows 750; the value is cut to an int.
                string _value = ((int)Mathf.Lerp(0, textNowValue, nowtime * 2)).ToString() + _time;
                if (textNextValue != 0)
                    _value += "<color=#8cff14>+" + ((int)Mathf.Lerp(0, textNextValue - textNowValue, nowtime * 2)).ToString() + _time + "</color>";
                chooseText.text = string.Format("{0}", _value);
                chooseSlider.value = Mathf.Lerp(0, barValue, nowtime * 2);
                // The loop ends on the first step past 0.5 s, when t is clamped to 1, so the last
                // text and fill are the full values.
                if (nowtime > 0.5f) break;
            }
        }
    }
}
