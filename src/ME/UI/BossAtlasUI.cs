/*
 * Builds a boss atlas screen where bosses from a list are placed onto thrones and the links
 * between their spells are shown. BossAtlasUI clones one BossAtlasItem per atlas entry in Awake.
 * DoRef then precomputes which bosses and spells point at each other through their predict and
 * relative lists. Start subscribes to every throne and spell slot and selects the first throne.
 * Clicking a throne selects it; clicking an item then moves that boss onto the selected throne,
 * whose BossAtlasThrone lays out up to four BossAtlasSpell slots on an arc. Links on earlier
 * thrones come from the pre-type tables and links on later thrones from the rel-type tables, and
 * matches are highlighted with tweens, effects and sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ME.Entity;
using System.Collections;
using System.Collections.Generic;
using ME.Localization;
using ME.Utils;

namespace ME.UI
{
    /// <summary>
    /// List entry for one boss. It keeps the atlas data and the soldier data loaded from its id,
    /// and reports clicks and boss changes through its two handlers with null event args.
    /// </summary>
    public class BossAtlasItem : MonoBehaviour
    {
        public EventHandler clickHandler;
        public EventHandler bossChangeHandler;

        /// <summary>
        /// BossAtlasUI reads _atlas_data and _soldier_data directly to match items against throne
        /// data and reference lists. NonSerialized keeps Unity from saving or showing these public
        /// fields.
        /// </summary>
        [NonSerialized]
        public BossAtlasData _atlas_data;

        [NonSerialized]
        public SoldierData _soldier_data;

        public Image icon;
        public GameObject root;
        public GameObject selection;
        /// <summary>
        /// BossAtlasUI.CheckBossRef plays this tween forward to mark a linked boss, and
        /// InitItemState plays it in reverse.
        /// </summary>
        public UguiTweenPosition tween;

        /// <summary>
        /// Activates the clone and clears its selection mark before filling in the boss. Null data
        /// leaves the item active with its icon hidden.
        /// </summary>
        public void Init(BossAtlasData data)
        {
            this.gameObject.SetActive(true);
            selection.SetActive(false);
            SetInfo(data);
        }

        public void OnClicked()
        {
            if (clickHandler != null)
                clickHandler(this, null);
        }

        /// <summary>
        /// Reloads info only when a different data object is passed, compared by reference. It
        /// always clears the selection and raises bossChangeHandler, so passing the same data still
        /// notifies listeners.
        /// </summary>
        public void ChangeBoss(BossAtlasData atlas_data)
        {
            selection.SetActive(false);

            if (_atlas_data != atlas_data)
            {
                SetInfo(atlas_data);
            }

            if (bossChangeHandler != null)
                bossChangeHandler(this, null);
        }

        /// <summary>
        /// Stores data first, so a null call also clears the stored reference while _soldier_data
        /// keeps its previous value. For non-null data, the soldier record is looked up by the
        /// atlas id and supplies the icon name.
        /// </summary>
        void SetInfo(BossAtlasData data)
        {
            this._atlas_data = data;
            if (data == null)
            {
                icon.gameObject.SetActive(false);
                return;
            }

            this._soldier_data = GameData.LoadSoldierData(_atlas_data.id);

            icon.gameObject.SetActive(true);
            icon.sprite = AtlasFinder.LoadSpriteEx(_soldier_data.icon);
        }
    }

    /// <summary>
    /// One spell slot around a throne. It flies to a position given by the throne, shows one of
    /// three frame variants chosen by the skill's show mode, can replay a link effect, and can
    /// pulse through a scale tween.
    /// </summary>
    public class BossAtlasSpell : MonoBehaviour
    {
        public EventHandler clickHandler;

        public BossSpellData bossSpellData { get; set; }

        public SkillData skillData { get; set; }

        public SoldierData soldierData { get; set; }

        public GameObject legacyGo;

        public GameObject legacyHeadGo;

        public GameObject preGo;

        public GameObject preHeadGo;

        public GameObject normalGo;

        public GameObject selection;

        public ME.Media.Helper.Scale tweenScale;

        public GameObject refEffectGo;

        public Image icon;

        UguiTweenPosition tween;

        /// <summary>
        /// Caches the position tween from the same object; Init uses it on every non-null spell, so
        /// the component must be present.
        /// </summary>
        void Awake()
        {
            tween = GetComponent<UguiTweenPosition>();
        }

        /// <summary>
        /// A null spell hides the slot and returns before the tween or skill lookup, so empty slots
        /// never touch GameData. Otherwise the tween restarts toward pos on every call and the
        /// skill is loaded by the spell id. The soldier data is kept for the description text that
        /// BossAtlasUI builds.
        /// </summary>
        public void Init(BossSpellData spell_data, SoldierData soldierdata, Vector3 pos)
        {
            this.bossSpellData = spell_data;
            refEffectGo.SetActive(false);

            if (spell_data == null)
            {
                this.gameObject.SetActive(false);
                return;
            }

            this.gameObject.SetActive(true);
            tween.ResetToBeginning();
            tween.to = pos;
            tween.PlayForward();
            skillData = GameData.LoadSkillData(spell_data.id);
            soldierData = soldierdata;

            icon.sprite = AtlasFinder.LoadSpriteEx(skillData.icon);

            // PredictSpell is tested first, so a skill with both the PredictSpell and
            // RelativeSpell bits shows only the predict frame. A skill with neither bit shows the
            // normal frame.
            if ((skillData.showMode & ESkillShowMode.PredictSpell) != 0)
            {
                legacyGo.SetActive(false);
                legacyHeadGo.SetActive(false);
                normalGo.SetActive(false);
                preGo.SetActive(true);
                preHeadGo.SetActive(true);
            }
            else if ((skillData.showMode & ESkillShowMode.RelativeSpell) != 0)
            {
                legacyGo.SetActive(true);
                legacyHeadGo.SetActive(true);
                normalGo.SetActive(false);
                preGo.SetActive(false);
                preHeadGo.SetActive(false);
            }
            else
            {
                legacyGo.SetActive(false);
                legacyHeadGo.SetActive(false);
                normalGo.SetActive(true);
                preGo.SetActive(false);
                preHeadGo.SetActive(false);
            }
        }

        /// <summary>
        /// BossAtlasUI calls this for both spells of each matching pair. The coroutine runs on this
        /// component, so the slot has to be active, which every slot holding a spell is.
        /// </summary>
        public void OpenRefEffect()
        {
            StartCoroutine(_OpenRefEffect());
        }

        /// <summary>
        /// Resets the scale to one before toggling the scale tween, so turning it off never leaves
        /// the slot stuck mid-pulse.
        /// </summary>
        public void SetTweenState(bool state)
        {
            transform.localScale = Vector3.one;
            tweenScale.enabled = state;
        }

        /// <summary>
        /// Waits 0.2 seconds, then turns the effect object off and on again. An effect already
        /// showing therefore starts over instead of staying where it was.
        /// </summary>
        IEnumerator _OpenRefEffect()
        {
            yield return new WaitForSeconds(0.2f);
            refEffectGo.SetActive(false);
            refEffectGo.SetActive(true);
        }

        public void OnClicked()
        {
            if (clickHandler != null)
                clickHandler(this, null);
        }
    }

    /// <summary>
    /// One throne that holds at most one boss. BossAtlasUI.CheckBossRef compares index with array
    /// positions, and data stays null while the throne is empty.
    /// </summary>
    public class BossAtlasThrone : MonoBehaviour
    {
        public EventHandler clickHandler;

        public int index;

        public GameObject bossGo;

        public Image bossIcon;

        TweenPosition _tween;

        Vector3 _iconLocalPosition;

        public BossAtlasSpell spell_source;

        public BossAtlasData data { get; private set; }

        /// <summary>
        /// offset is the starting angle in degrees, full_degree is the arc the spells share, and
        /// distance is the radius of their positions; see SetBossInfo.
        /// </summary>
        public float offset = 0.0f;

        public Transform selectTransform;

        public float full_degree = 90.0f;

        public float distance = 240.0f;

        /// <summary>
        /// After Awake this array always has exactly four slots, and the last one is spell_source
        /// itself.
        /// </summary>
        public BossAtlasSpell[] _spells;

        /// <summary>
        /// Records the icon's laid-out local position before any tween moves it; SetBossInfo uses
        /// it as the flight target. Three slots are clones of spell_source and the fourth is
        /// spell_source itself, hidden until a spell is assigned. BossAtlasUI.Start subscribes to
        /// these slots, which works because Awake runs before Start.
        /// </summary>
        void Awake()
        {
            _tween = bossIcon.GetComponent<TweenPosition>();
            _tween.worldSpace = true;
            _iconLocalPosition = bossIcon.transform.localPosition;
            _spells = new BossAtlasSpell[4];
            _spells[0] = _NewSpell();
            _spells[1] = _NewSpell();
            _spells[2] = _NewSpell();
            _spells[3] = spell_source;
            spell_source.gameObject.SetActive(false);
        }

        /// <summary>
        /// A null boss clears all four slots and hides the boss objects. Otherwise the icon flies
        /// from the world position from back to its layout spot, and each spell gets a point on an
        /// arc.
        /// </summary>
        public void SetBossInfo(BossAtlasData _atlas_data, SoldierData _soldier_data, Vector3 from)
        {
            this.data = _atlas_data;
            if (_atlas_data == null)
            {
                for (int i = 0; i < 4; ++i)
                {
                    _SetSpell(i, null, null, Vector3.zero);
                }
                
                this.bossGo.gameObject.SetActive(false);
                this.bossIcon.gameObject.SetActive(false);
            }
            else
            {
                this.bossGo.gameObject.SetActive(true);
                this.bossIcon.gameObject.SetActive(true);
                bossIcon.sprite = AtlasFinder.LoadSprite(_soldier_data.icon);
                _tween.from = from;
                // The tween target is the icon's laid-out position, kept from Awake, so the icon
                // flies back to where it was laid out.
                _tween.to = bossIcon.transform.parent.TransformPoint(_iconLocalPosition);
                _tween.ResetToBeginning();
                _tween.PlayForward();
                int count = _atlas_data.spells != null ? _atlas_data.spells.Length : 0;
                // SIN is the angle step in degrees. It splits full_degree into count + 1 gaps, so
                // no spell sits on either end of the arc. With full_degree 90 and three spells the
                // step is 22.5, giving angles offset-22.5, offset-45 and offset-67.5.
                float SIN = full_degree / (count + 1);
                // set up spells.
                int i = 0;
                for (; i < count; ++i)
                {
                    // Rotates Vector3.left around z by the angle and scales it by distance. With
                    // offset 0, angle -45 and distance 240, left turns to about (-0.71, 0.71, 0),
                    // so the spell target is about (-170, 170, 0).
                    Vector3 rotation = Quaternion.Euler(0f, 0f, offset - SIN * (i + 1)) * Vector3.left * distance;
                    _SetSpell(i, _atlas_data.spells[i], _soldier_data, rotation);
                }
                
                // Slots past the boss's spell count are cleared so spells from a previous boss do
                // not stay visible. For a boss with more than four spells, _SetSpell logs and
                // skips every index from 4 up.
                for (; i < 4; ++i)
                {
                    _SetSpell(i, null, null, Vector3.zero);
                }
            }
        }

        /// <summary>
        /// Clones spell_source, places the clone with the Normalize extension against
        /// spell_source's parent, and starts it hidden.
        /// </summary>
        BossAtlasSpell _NewSpell()
        {
            GameObject inst = GameObject.Instantiate(spell_source.gameObject);       // instance
            inst.Normalize(spell_source.transform.parent);
            inst.SetActive(false);
            return inst.GetComponent<BossAtlasSpell>();
        }

        void _SetSpell(int index, BossSpellData spell_data, SoldierData soldierdata, Vector3 pos)
        {
            if (index < 0 || index >= _spells.Length)
            {
                Debug.LogErrorFormat("?? {0}", index);
                return;
            }

            BossAtlasSpell spell = _spells[index];
            spell.Init(spell_data, soldierdata, pos);
        }

        /// <summary>
        /// The click handler runs first, while data still names the current boss, so BossAtlasUI
        /// can find and reshow that boss's list item. Only then is the throne emptied. Clicking an
        /// occupied throne therefore sends its boss back to the list and leaves the throne
        /// selected.
        /// </summary>
        public void OnThroneClick()
        {
            if (clickHandler != null)
                clickHandler(this, EventArgs.Empty);
            if (data != null)
            {
                SetBossInfo(null, null, Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Frame that owns the list items and thrones. _lastThrone is the selected throne that boss
    /// clicks fill, and it is set in Start before any click can arrive.
    /// </summary>
    public class BossAtlasUI : Frame
    {
        public BossAtlasItem boss_template;

        public BossAtlasThrone[] _thrones;

        public GameObject selectThroneGo;

        public GameObject selectSpellGo;

        public GameObject spellDesGo;

        public Image spellImage;

        public Text spellName;

        public Text spellDes;

        public AudioClip spellFit;

        /// <summary>
        /// One clone per atlas entry, in ForEachBossAtlas order. Items stay in this list even while
        /// hidden because their boss sits on a throne.
        /// </summary>
        List<BossAtlasItem> _items = new List<BossAtlasItem>();
        BossAtlasThrone _lastThrone;

        List<BossAtlasData> _bossAtlasDataList;

        /// <summary>
        /// Boss tables are keyed by atlas id and list atlas ids. _bossRef is the union, _bossPreRef
        /// holds the pre-type links and _bossRelRef the rel-type links.
        /// </summary>
        Dictionary<int, List<int>> _bossRef;
        Dictionary<int, List<int>> _bossPreRef;
        Dictionary<int, List<int>> _bossRelRef;

        /// <summary>
        /// Spell tables are keyed by spell id. _spellPreRef and _spellRelRef hold the spell's own
        /// predict and relative ids. _spellReledRef holds other spells that predict it,
        /// _spellPreedRef holds other spells that list it as relative, and _spellRef is the union.
        /// </summary>
        Dictionary<int, List<int>> _spellRef;
        Dictionary<int, List<int>> _spellRelRef;
        Dictionary<int, List<int>> _spellPreRef;
        Dictionary<int, List<int>> _spellReledRef;
        Dictionary<int, List<int>> _spellPreedRef;

        /// <summary>
        /// Items are cloned before DoRef runs. Both walk GameData.ForEachBossAtlas, so every listed
        /// atlas gets an item and table entries.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            GameData.ForEachBossAtlas(_InstanceAtlas);
            DoRef();
        }

        /// <summary>
        /// Subscribing happens here rather than in Awake because each throne builds its _spells
        /// array in its own Awake. Selecting the first throne at the end sets _lastThrone, which
        /// OnBossClick needs, so _thrones must have at least one entry.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            for (int i = 0, icount = _thrones.Length; i < icount; ++i)
            {
                _thrones[i].clickHandler += OnThroneClick;
                for (int j = 0, jcount = _thrones[i]._spells.Length; j < jcount; ++j)
                {
                    _thrones[i]._spells[j].clickHandler += OnSpellClick;
                }
            }
            OnThroneClick(_thrones[0], null);
        }

        //calc boss ref.
        void DoRef()
        {
            // Dictionary.Add throws on a repeated key. Boss ids and spell ids must therefore each
            // be unique across the whole atlas, including a spell appearing under two bosses.
            _bossAtlasDataList = new List<BossAtlasData>();
            _bossRef = new Dictionary<int, List<int>>();

            _bossPreRef = new Dictionary<int, List<int>>();
            _bossRelRef = new Dictionary<int, List<int>>();

            _spellRef = new Dictionary<int, List<int>>();
            _spellRelRef = new Dictionary<int, List<int>>();
            _spellPreRef = new Dictionary<int, List<int>>();

            _spellPreedRef = new Dictionary<int, List<int>>();
            _spellReledRef = new Dictionary<int, List<int>>();

            GameData.ForEachBossAtlas((BossAtlasData data) => { _bossAtlasDataList.Add(data); });
            for (int i = 0, icount = _bossAtlasDataList.Count; i < icount; ++i)
            {
                BossAtlasData atlasChange = _bossAtlasDataList[i];
                _bossRef.Add(atlasChange.id, new List<int>());
                _bossPreRef.Add(atlasChange.id, new List<int>());
                _bossRelRef.Add(atlasChange.id, new List<int>());
                if (atlasChange.spells == null) continue;
                for (int j = 0, jcount = atlasChange.spells.Length; j < jcount; ++j)
                {
                    var spell = atlasChange.spells[j];
                    _spellRef.Add(spell.id, new List<int>());
                    _spellRelRef.Add(spell.id, new List<int>());
                    _spellPreRef.Add(spell.id, new List<int>());
                    _spellPreedRef.Add(spell.id, new List<int>());
                    _spellReledRef.Add(spell.id, new List<int>());


                    // predict
                    if (spell.predict != null)
                    {
                        // Forward links: each predicted spell id goes into the spell tables, and
                        // the boss that owns it, if one is found, goes into the pre-type boss
                        // table. These adds do not check for duplicates.
                        for (int k = 0, kcount = spell.predict.Length; k < kcount; ++k)
                        {
                            _spellRef[spell.id].Add(spell.predict[k]);
                            _spellPreRef[spell.id].Add(spell.predict[k]);
                            BossAtlasData tmpData = GameData.LoadBossAtlasDataBySpell(spell.predict[k]);
                            if (tmpData != null)
                            {
                                _bossRef[atlasChange.id].Add(tmpData.id);
                                _bossPreRef[atlasChange.id].Add(tmpData.id);
                            }
                        }
                    }
                    //relative
                    if (spell.relative != null)
                    {
                        // Relative ids follow the same pattern into the rel-type tables.
                        for (int k = 0, kcount = spell.relative.Length; k < kcount; ++k)
                        {
                            _spellRef[spell.id].Add(spell.relative[k]);
                            _spellRelRef[spell.id].Add(spell.relative[k]);
                            BossAtlasData tmpData = GameData.LoadBossAtlasDataBySpell(spell.relative[k]);
                            if (tmpData != null)
                            {
                                _bossRef[atlasChange.id].Add(tmpData.id);
                                _bossRelRef[atlasChange.id].Add(tmpData.id);
                            }
                        }
                    }

                    // Reverse pass: every other boss's spell that names this spell is recorded
                    // with the direction flipped. A spell that predicts this one lands in the
                    // rel-type lists, and a spell that lists it as relative lands in the pre-type
                    // lists. For example, if spell 5 of boss A predicts spell 9 of boss B, A gets
                    // B in _bossPreRef and B gets A in _bossRelRef and 5 in _spellReledRef[9].
                    for (int ic = 0, icount1 = _bossAtlasDataList.Count; ic < icount1; ++ic)
                    {
                        BossAtlasData _atlasChange = _bossAtlasDataList[ic];
                        if (_atlasChange == atlasChange) continue;
                        if (_atlasChange.spells == null) continue;
                        for (int j1 = 0, jcount1 = _atlasChange.spells.Length; j1 < jcount1; ++j1)
                        {
                            var _spell = _atlasChange.spells[j1];
                            if (_spell.predict != null)
                            {
                                for (int k1 = 0, kcount1 = _spell.predict.Length; k1 < kcount1; ++k1)
                                {
                                    if (_spell.predict[k1] == spell.id)
                                    {
                                        // The union list guards the split lists. A boss or spell
                                        // already added by the forward pass is therefore not added
                                        // to the split list here.
                                        if (!_bossRef[atlasChange.id].Contains(_atlasChange.id))
                                        {
                                            _bossRef[atlasChange.id].Add(_atlasChange.id);
                                            _bossRelRef[atlasChange.id].Add(_atlasChange.id);
                                        }
                                        if (!_spellRef[spell.id].Contains(_spell.id))
                                        {
                                            _spellRef[spell.id].Add(_spell.id);
                                            _spellReledRef[spell.id].Add(_spell.id);
                                        }
                                    }
                                }
                            }
                            if (_spell.relative != null)
                            {
                                for (int k1 = 0, kcount1 = _spell.relative.Length; k1 < kcount1; ++k1)
                                {
                                    if (_spell.relative[k1] == spell.id)
                                    {
                                        if (!_bossRef[atlasChange.id].Contains(_atlasChange.id))
                                        {
                                            _bossRef[atlasChange.id].Add(_atlasChange.id);
                                            _bossPreRef[atlasChange.id].Add(_atlasChange.id);
                                        }
                                        if (!_spellRef[spell.id].Contains(_spell.id))
                                        {
                                            _spellRef[spell.id].Add(_spell.id);
                                            _spellPreedRef[spell.id].Add(_spell.id);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called once per atlas entry from Awake. The clone joins the template's parent and is
        /// initialised and subscribed only if it carries a BossAtlasItem.
        /// </summary>
        void _InstanceAtlas(BossAtlasData data)
        {
            GameObject inst = GameObject.Instantiate(boss_template.gameObject);       // instance
            var item = inst.GetComponent<BossAtlasItem>(); 
            if (item != null)
            {
                inst.Normalize(boss_template.transform.parent);
                item.Init(data);
                item.clickHandler += OnBossClick;
                _items.Add(item);
            }
        }

        /// <summary>
        /// Order matters here. The throne's own click first empties it and, through OnThroneClick,
        /// reshows the boss it held. Then the new boss flies in from the item's world position, and
        /// the item is hidden because it now sits on the throne. Item marks are reversed, and each
        /// placed spell is checked against linked spells on other thrones, with effects and sound.
        /// Finally the spell description is closed.
        /// </summary>
        void OnBossClick(object ob, EventArgs ar)
        {
            BossAtlasItem item = ob as BossAtlasItem;

            if (item == null)
                return;

            _lastThrone.OnThroneClick();
            _lastThrone.SetBossInfo(item._atlas_data, item._soldier_data, item.transform.position);
            item.gameObject.SetActive(false);
            InitItemState();
            for (int i = 0, icount = _lastThrone._spells.Length; i < icount; ++i)
            {
                CheckSpellRef1(_lastThrone._spells[i], OpenSpellEffect);
            }
            SetSpellVisiable();
        }

        /// <summary>
        /// Parents the selection marker to the clicked spell and fills the description, using level
        /// 1 for the description text. All pulses are stopped first, so only the pairs found by
        /// CheckSpellRef2 pulse afterwards.
        /// </summary>
        void OnSpellClick(object ob, EventArgs ar)
        {
            BossAtlasSpell spell = ob as BossAtlasSpell;

            if (spell == null)
                return;

            selectSpellGo.SetActive(true);
            selectSpellGo.transform.SetParent(spell.transform);
            selectSpellGo.transform.localPosition = Vector3.zero;
            selectSpellGo.transform.localScale = Vector3.one;
            spellDesGo.SetActive(true);
            spellImage.sprite = AtlasFinder.LoadSprite(spell.skillData.icon);
            spellName.text = Strings.GetSkillVars(spell.skillData.id, "text");
            spellDes.text = Strings.GetSkillVars(null, spell.soldierData, 1, spell.skillData, 0, "desc");
            InitSpellState();
            CheckSpellRef2(spell, OpenSpellTween);
        }

        /// <summary>
        /// Runs on every throne click, before the throne clears itself. If the throne holds a boss,
        /// the list item with the same data object is shown again. Then linked bosses are marked in
        /// the list and any open spell description is closed.
        /// </summary>
        void OnThroneClick(object ob, EventArgs ar)
        {
            BossAtlasThrone throne = ob as BossAtlasThrone;

            if (throne == null)
                return;

            _lastThrone = throne;
            selectThroneGo.SetActive(true);
            selectThroneGo.transform.SetParent(throne.selectTransform);
            selectThroneGo.transform.localPosition = Vector3.zero;
            selectThroneGo.transform.localScale = Vector3.one;

            if(_lastThrone.data != null) {
                for(int i = 0, icount = _items.Count; i < icount; ++i) {
                    if (_items[i]._atlas_data == _lastThrone.data)
                    {
                        _items[i].gameObject.SetActive( true );
                        break;
                    }
                }
            }

            CheckBossRef();
            SetSpellVisiable();
        }

        /// <summary>
        /// Resets all item tweens, then, for each other occupied throne, marks the list items its
        /// boss is linked to. A throne at a higher array position than the selected throne's index
        /// uses its pre-type list; any other throne uses its rel-type list. The marked bosses are
        /// therefore those that would link with it from the selected seat. Items are matched by
        /// soldier data id against the ids in the list.
        /// </summary>
        void CheckBossRef()
        {
            InitItemState();
            int currentIndex = _lastThrone.index;
            for (int i = 0, icount = _thrones.Length; i < icount; ++i)
            {
                if (_thrones[i] == _lastThrone) continue;
                if (_thrones[i].data == null) continue;
                List<int> refList = new List<int>();
                if (i > currentIndex)
                {
                    // TryGetValue replaces the initial list; DoRef gave every atlas id an entry.
                    _bossPreRef.TryGetValue(_thrones[i].data.id, out refList);
                }
                else
                {
                    _bossRelRef.TryGetValue(_thrones[i].data.id, out refList);
                }
                for (int j = 0, jcount = refList.Count; j < jcount; ++j)
                {
                    for (int k = 0, kcount = _items.Count; k < kcount; ++k)
                    {
                        if (_items[k]._soldier_data == null) continue;
                        if (_items[k]._soldier_data.id == refList[j])
                        {
                            _items[k].tween.PlayForward();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the throne whose data is the same object as the spell's owning atlas entry, and
        /// returns if no throne holds it. Spells on earlier thrones are matched against both
        /// pre-type lists, and spells on later thrones against both rel-type lists; the throne
        /// holding the spell is skipped. Each match calls action on the pair and plays the fit
        /// sound, so a spell found in both lists on one side triggers twice.
        /// </summary>
        void CheckSpellRef1(BossAtlasSpell spell, System.Action<BossAtlasSpell, BossAtlasSpell> action)
        {
            if (spell.bossSpellData == null) return;
            int iref = -1;
            BossAtlasData tmpData = GameData.LoadBossAtlasDataBySpell(spell.bossSpellData.id);
            for (int i = 0, icount = _thrones.Length; i < icount; ++i)
            {
                if (_thrones[i].data == tmpData)
                {
                    iref = i;
                    break;
                }
            }
            if (iref == -1) return;
            List<int> refList = new List<int>();
            List<int> refList1 = new List<int>();
            _spellPreRef.TryGetValue(spell.bossSpellData.id, out refList);
            _spellPreedRef.TryGetValue(spell.bossSpellData.id, out refList1);
            for (int i = 0, icount = iref; i < icount; ++i)
            {
                if (_thrones[i].data == null) continue;
                for (int j = 0, jcount = _thrones[i]._spells.Length; j < jcount; ++j)
                {
                    if (_thrones[i]._spells[j].bossSpellData == null) continue;
                    int ix = refList.IndexOf(_thrones[i]._spells[j].bossSpellData.id);
                    if (ix >= 0)
                    {
                        action(_thrones[i]._spells[j], spell);
                        PlaySpellFitAudio();
                    }
                    ix = refList1.IndexOf(_thrones[i]._spells[j].bossSpellData.id);
                    if (ix >= 0)
                    {
                        action(_thrones[i]._spells[j], spell);
                        PlaySpellFitAudio();
                    }
                }
            }

            _spellRelRef.TryGetValue(spell.bossSpellData.id, out refList);
            _spellReledRef.TryGetValue(spell.bossSpellData.id, out refList1);
            for (int i = iref + 1, icount = _thrones.Length; i < icount; ++i)
            {
                if (_thrones[i].data == null) continue;
                for (int j = 0, jcount = _thrones[i]._spells.Length; j < jcount; ++j)
                {
                    if (_thrones[i]._spells[j].bossSpellData == null) continue;
                    int ix = refList.IndexOf(_thrones[i]._spells[j].bossSpellData.id);
                    if (ix >= 0)
                    {
                        action(_thrones[i]._spells[j], spell);
                        PlaySpellFitAudio();
                    }
                    ix = refList1.IndexOf(_thrones[i]._spells[j].bossSpellData.id);
                    if (ix >= 0)
                    {
                        action(_thrones[i]._spells[j], spell);
                        PlaySpellFitAudio();
                    }
                }
            }
        }

        /// <summary>
        /// Same search as CheckSpellRef1, but only over the spell's own predict and relative lists,
        /// not the reverse ones, and without sound.
        /// </summary>
        void CheckSpellRef2(BossAtlasSpell spell, System.Action<BossAtlasSpell, BossAtlasSpell> action)
        {
            if (spell.bossSpellData == null) return;
            int iref = -1;
            BossAtlasData tmpData = GameData.LoadBossAtlasDataBySpell(spell.bossSpellData.id);
            for (int i = 0, icount = _thrones.Length; i < icount; ++i)
            {
                if (_thrones[i].data == tmpData)
                {
                    iref = i;
                    break;
                }
            }
            if (iref == -1) return;
            List<int> refList = new List<int>();

            _spellPreRef.TryGetValue(spell.bossSpellData.id, out refList);
            for (int i = 0, icount = iref; i < icount; ++i)
            {
                if (_thrones[i].data == null) continue;
                for (int j = 0, jcount = _thrones[i]._spells.Length; j < jcount; ++j)
                {
                    if (_thrones[i]._spells[j].bossSpellData == null) continue;
                    int ix = refList.IndexOf(_thrones[i]._spells[j].bossSpellData.id);
                    if (ix >= 0)
                    {
                        action(_thrones[i]._spells[j], spell);
                    }
                }
            }

            _spellRelRef.TryGetValue(spell.bossSpellData.id, out refList);
            for (int i = iref + 1, icount = _thrones.Length; i < icount; ++i)
            {
                if (_thrones[i].data == null) continue;
                for (int j = 0, jcount = _thrones[i]._spells.Length; j < jcount; ++j)
                {
                    if (_thrones[i]._spells[j].bossSpellData == null) continue;
                    int ix = refList.IndexOf(_thrones[i]._spells[j].bossSpellData.id);
                    if (ix >= 0)
                    {
                        action(_thrones[i]._spells[j], spell);
                    }
                }
            }
        }

        /// <summary>
        /// Plays the link effect on both spells of a matched pair; a spell matched several times
        /// restarts its effect each time.
        /// </summary>
        void OpenSpellEffect(BossAtlasSpell spell1, BossAtlasSpell spell2)
        {
            spell1.OpenRefEffect();
            spell2.OpenRefEffect();
        }

        /// <summary>
        /// Starts the scale pulse on both spells; InitSpellState and SetSpellVisiable stop it.
        /// </summary>
        void OpenSpellTween(BossAtlasSpell spell1, BossAtlasSpell spell2)
        {
            spell1.SetTweenState(true);
            spell2.SetTweenState(true);
        }

        void PlaySpellFitAudio()
        {
            GameAudio.Play(spellFit);
        }

        /// <summary>
        /// Plays every item tween backwards, undoing the marks set by CheckBossRef.
        /// </summary>
        void InitItemState()
        {
            for (int i = 0, icount = _items.Count; i < icount; ++i)
            {
                _items[i].tween.PlayReverse();
            }
        }

        void InitSpellState()
        {
            for (int i = 0, icount = _thrones.Length; i < icount; ++i)
            {
                for (int j = 0, jcount = _thrones[i]._spells.Length; j < jcount; ++j)
                {
                    _thrones[i]._spells[j].SetTweenState(false);
                }
            }
        }

        /// <summary>
        /// Removes the handlers added in _InstanceAtlas and Start, so the items, thrones and spells
        /// no longer call into this frame.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            for (int i = 0, icount = _items.Count; i < icount; ++i)
            {
                _items[i].clickHandler -= OnBossClick;
            }
            for (int i = 0, icount = _thrones.Length; i < icount; ++i)
            {
                _thrones[i].clickHandler -= OnThroneClick;
                for (int j = 0, jcount = _thrones[i]._spells.Length; j < jcount; ++j)
                {
                    _thrones[i]._spells[j].clickHandler -= OnSpellClick;
                }
            }
        }

        /// <summary>
        /// Hides the description and marker and stops every pulse, setting the scale back to one
        /// the same way SetTweenState(false) does.
        /// </summary>
        public void SetSpellVisiable()
        {
            spellDesGo.SetActive(false);
            selectSpellGo.SetActive(false);
            for (int i = 0, icount = _thrones.Length; i < icount; ++i)
            {
                for (int j = 0, jcount = _thrones[i]._spells.Length; j < jcount; ++j)
                {
                    _thrones[i]._spells[j].tweenScale.enabled = false;
                    _thrones[i]._spells[j].transform.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// Destroys the enclosing UIProxy object if one exists, which takes this frame with it;
        /// otherwise it destroys this object. DestroyImmediate removes it at once rather than at
        /// the end of the frame.
        /// </summary>
        public override void Close()
        {
            base.Close();
            var proxy = gameObject.GetComponentInParent<UIProxy>();
            if (proxy != null)
            {
                GameObject.DestroyImmediate(proxy.gameObject);
            }
            else
            {
                GameObject.DestroyImmediate(gameObject);
            }
        }

        /// <summary>
        /// throneIndex is one-based, and anything out of range falls back to the first throne. With
        /// four thrones, 3 selects slot 2, while 0 or 9 select slot 0. The throne click selects and
        /// empties that throne, and the item click then places the boss there. bossId must belong
        /// to an item, since OnClicked is called on whatever getBossAtlas returns.
        /// </summary>
        public void SetBossIntoThrone(int bossId,int throneIndex)
        {
            throneIndex--;
            if (throneIndex < 0 || throneIndex >= _thrones.Length)
            {
                throneIndex = 0;
            }
            _thrones[throneIndex].OnThroneClick();

            BossAtlasItem item = getBossAtlas(bossId);

            item.OnClicked();
        }

        /// <summary>
        /// Same one-based mapping as SetBossIntoThrone, without placing a boss.
        /// </summary>
        public void SelectThrone(int throneIndex){
            throneIndex--;
            if (throneIndex < 0 || throneIndex >= _thrones.Length)
            {
                throneIndex = 0;
            }
            _thrones[throneIndex].OnThroneClick();
        }

        /// <summary>
        /// Places the boss into the currently selected throne, the one OnThroneClick last stored.
        /// </summary>
        public void SelectBoss(int bossId){
            BossAtlasItem item = getBossAtlas(bossId);
            
            item.OnClicked();
        }
        
        /// <summary>
        /// Linear search by atlas id that returns the first match, hidden items included, or null.
        /// </summary>
        BossAtlasItem getBossAtlas(int id)
        {
            for (int i = 0, icount = _items.Count; i < icount; ++i)
            {
                if (_items[i]._atlas_data.id == id)
                {
                    return _items[i];
                }
            }
            return null;
        }
    }
}
