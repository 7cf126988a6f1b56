/*
 * Drives one planet in the nebula view, choosing its model, label and click action from the prefix
 * of its name: pve, pvp, limit, reward or evp. SetPlanetInfo, which OnEnable repeats with the
 * stored name, routes through CheckPlanet to one Check*Planet method that reads game and player
 * data and, when that data is found, calls CreatPlanet. CreatPlanet loads the model, gives it
 * tweens through AddComponent and names its collider after the planet. OnClickPlanet acts on the
 * same prefix, reading the _chapter, _stage and _enemy values stored by the Check methods.
 * Coroutines toggle the effect copies made in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ME.Entity
{
    public class NebulaeSwitchPlanet : MonoBehaviour
    {
        /// <summary>
        /// Holds the prefix-coded name that selects the planet type, and it is reused as the
        /// GameObject and collider name. It is set only through SetPlanetInfo.
        /// </summary>
        public string _name { get; private set; }
        /// <summary>
        /// When true, Awake creates no effect copies and OnEnable only sets the home label, so the
        /// effect fields stay null.
        /// </summary>
        public bool isMain = false;
        public SpriteRenderer typeSprite;
        public TextMesh nameTextMesh;
        public GameObject openEffect;
        public GameObject closeEffect;
        public GameObject rewardEffect;
        public GameObject evpAttackEffect;
        public Material copyedMaterial;
        /// <summary>
        /// Holds the current model. Each CreatPlanet call destroys the previous one before loading
        /// a replacement.
        /// </summary>
        ME.Assets.Proxy.GameObjectProxy _planet;
        /// <summary>
        /// Created at most once, by the first limit or evp setup. Later rebuilds reuse it and keep
        /// the counter type set the first time.
        /// </summary>
        NebulaePlanetLimitTime _limitTimeCounter;
        /// <summary>
        /// Holds the random model scale picked in AddComponent. It is also the base of the click
        /// pulse tween.
        /// </summary>
        float _size;

        TweenRotation _tweenRotation;
        TweenScale _tweenScale;

        GameObject _openEffect, _closeEffect, _rewardEffect, _evpAttackEffect;
        Color _starColor;
        
        /// <summary>
        /// Holds the story position picked by CheckPVEPlanet (the first unpassed stage) or
        /// CheckLimitedPlanet (the limited mission's episode). OnClickPlanet and
        /// GetPvePlanetOpenLevel read it. It keeps its previous value, or 0, when no stage is
        /// found.
        /// </summary>
        int _chapter, _stage;
        PlayerSkirmish _skirmish;
        /// <summary>
        /// Holds the skirmish enemy for pvp planets. It is null until a pvp name resolves to an
        /// enemy.
        /// </summary>
        pelvavio.battle.ClientEnemyBrief _enemy;

        ME.Scene.ENebulaePlanetType _type;

        void Awake()
        {
            // This white tint is what RefreshPlanetColor applies until SetPlanetColor supplies
            // another.
            _starColor = new Color(1f, 1f, 1f);
            if (!isMain)
            {
                // The effect prefabs are copied as hidden children, so the coroutines toggle
                // instances local to this planet.
                _skirmish = PlayerManager.mainPlayer.skirmish;
                _openEffect = InstanceGameObject(openEffect);
                _closeEffect = InstanceGameObject(closeEffect);
                _rewardEffect = InstanceGameObject(rewardEffect);
                _evpAttackEffect = InstanceGameObject(evpAttackEffect);
            }
        }

        void OnEnable()
        {
            if (isMain)
            {
                nameTextMesh.text = ME.Localization.StringProvider.LoadString("ui", "@回家");
            }
            else
            {
                StopCoroutine(_tweensacle());
                // Rebuilds the planet from the stored name on every enable. When the name is still
                // unset, CheckPlanet matches no prefix and builds nothing.
                SetPlanetInfo(_name);
                CheckPass();
                // It is fine to hide these after CheckPass, because _playCloseEffect first hides
                // the model and waits a second before it touches any effect.
                _openEffect.SetActive(false);
                _closeEffect.SetActive(false);
                _rewardEffect.SetActive(false);
            }
        }

        public void SetPlanetInfo(string name)
        {
            _name = name;
            this.gameObject.name = _name;
            // The GameObject is renamed before the rebuild, so it carries the same name as _name.
            CheckPlanet();
        }

        public void SetPlanetColor(Color color)
        {
            // The colour is stored even while the planet is inactive. CreateLimitTimePlanet
            // applies it on the next rebuild.
            _starColor = color;
            if (this.gameObject.activeInHierarchy)
            {
                RefreshPlanetColor();
            }
        }

        void RefreshPlanetColor()
        {
            // Includes inactive children. Reading .material gives each matched renderer its own
            // material instance before the tint is set.
            MeshRenderer[] meshRenderers = this.gameObject.GetComponentsInChildren<MeshRenderer>(true);
            string name = string.Empty;
            for (int i = 0, count = meshRenderers.Length; i < count; i++)
            {
                name = meshRenderers[i].name;
                // Only renderers named exactly limit, or whose names start with evp, take the
                // tint.
                if (name == "limit" || name.StartsWith("evp"))
                    meshRenderers[i].material.SetColor(ME.Utils.ShaderEx.TintColorID, _starColor);
            }
        }

        void CheckPlanet()
        {
            // The five prefixes cannot overlap, so at most one branch runs. A name matching none
            // leaves _type and the current model unchanged.
            if (!string.IsNullOrEmpty(_name) && _name.StartsWith("pve"))
            {
                _type = ME.Scene.ENebulaePlanetType.PVE;
                CheckPVEPlanet();
            }
            if (!string.IsNullOrEmpty(_name) && _name.StartsWith("pvp"))
            {
                _type = ME.Scene.ENebulaePlanetType.PVP;
                CheckPVPPlanet();
            }

            if (!string.IsNullOrEmpty(_name) && _name.StartsWith("limit"))
            {
                _type = ME.Scene.ENebulaePlanetType.Limit;
                CheckLimitedPlanet();
            }

            if (!string.IsNullOrEmpty(_name) && _name.StartsWith("reward"))
            {
                _type = ME.Scene.ENebulaePlanetType.Reward;
                CheckRewardPlanet();
            }

            if (!string.IsNullOrEmpty(_name) && _name.StartsWith("evp"))
            {
                _type = ME.Scene.ENebulaePlanetType.EVP;
                CheckEVPPlanet();
            }
        }

        /// <summary>
        /// A bare pve name picks the first unpassed stage across all chapters. Example: if chapter
        /// 0 stages 0–2 are passed and stage 3 is not, the result is _chapter 0 and _stage 3. A
        /// numbered pve name such as pve4 instead shows episode 4 of chapter 0.
        /// </summary>
        void CheckPVEPlanet()
        {
            typeSprite.gameObject.SetActive(false);
            nameTextMesh.anchor = TextAnchor.MiddleCenter;
            string str = _name.Substring("pve".Length);
            ME.Scene.StoryData _data = GameData.LoadStoryData();
            if (_data == null)
                return;
            if (string.IsNullOrEmpty(str))
            {
                bool bFound = false;
                // Scans chapters and then stages in order. bFound breaks both loops at the first
                // unpassed stage, and if every stage is passed no model is created.
                for (int i = 0; i < _data.size; i++)
                {
                    ME.Scene.ChapterData chapter = _data.GetValue(i);
                    if (chapter == null)
                        continue;

                    for (int j = 0; j < chapter.size; j++)
                    {
                        if (!PlayerManager.mainStory.IsPassed(i, j))
                        {
                            _chapter = i;
                            _stage = j;
                            this.nameTextMesh.text = "             " + Strings.StoryName(i, j);
                            // This model is used when the episode or its scene gives no icon.
                            string planetName = "pvexingqiu5";
                            ME.Scene.EpisodeData episode = chapter.GetValue(j);
                            bool islock = false;
                            if (episode != null)
                            {
                                // The level label replaces the story name, and islock makes
                                // CreatPlanet load the star7 model instead of the scene icon.
                                if (PlayerManager.mainPlayer.level < episode.needLevel)
                                {
                                    this.nameTextMesh.text = "             " + string.Format(ME.Localization.StringProvider.LoadString("ui", "@需要英雄多少级"), episode.needLevel);
                                    islock = true;
                                }
                                ME.Scene.SceneData _sceneData = GameData.LoadSceneData(episode.planet);
                                if (_sceneData != null && !string.IsNullOrEmpty(_sceneData.icon))
                                {
                                    planetName = _sceneData.icon;
                                }
                            }
                            CreatPlanet(planetName, islock);
                            bFound = true;
                            break;
                        }
                    }
                    if (bFound)
                        break;
                }
            }

            // For a bare pve name str is empty. This branch runs only when parsing yields an id
            // other than -1.
            int id = ME.Utils.Converter.Parse(str, -1);
            if (id != -1)
            {
                // A numbered pve name always indexes chapter 0. Its model falls back to star1
                // rather than pvexingqiu5.
                ME.Scene.ChapterData chapter = _data.GetValue(0);
                ME.Scene.EpisodeData episode = chapter.GetValue(id);
                if (episode == null)
                    return;

                ME.Scene.SceneData _sceneData = GameData.LoadSceneData(episode.planet);
                string planetName = "star1";
                if (_sceneData != null && !string.IsNullOrEmpty(_sceneData.icon))
                {
                    planetName = _sceneData.icon;
                }
                this.nameTextMesh.text = "             " + Strings.StoryName(0, id);
                CreatPlanet(planetName);
            }
        }

        void CheckPVPPlanet()
        {
            typeSprite.gameObject.SetActive(true);
            // The name is anchored left so it sits beside the resource type sprite shown for pvp
            // planets.
            nameTextMesh.anchor = TextAnchor.MiddleLeft;
            string str = _name.Substring("pvp".Length);
            int id = ME.Utils.Converter.Parse(str, -1);

            // When no enemy matches the suffix id, the method returns before loading a model, and
            // the click handler then skips pvp actions because _enemy is null.
            _enemy = _skirmish.GetEnemyById(id);
            if (_enemy == null)
                return;

            ME.Scene.StarData star = GameData.LoadStarData(_enemy.starid);
            if (star != null)
            {
                typeSprite.sprite = ME.UI.UIUtils.GetResourceSprite(star.attrType);
            }

            ME.Scene.SceneData _sceneData = GameData.LoadSceneData(_enemy.starscenetype);
            string planetName = "star1";
            if (_sceneData != null && !string.IsNullOrEmpty(_sceneData.icon))
            {
                planetName = _sceneData.icon;
            }

            // Produces a label such as "Lv 12 " followed by the enemy name.
            this.nameTextMesh.text = string.Format("Lv {0} {1}", _enemy.level, _enemy.name);
            CreatPlanet(planetName);
        }

        void CheckRewardPlanet()
        {
            typeSprite.gameObject.SetActive(false);
            nameTextMesh.anchor = TextAnchor.MiddleCenter;
            // The story data is only checked to exist. The reward ids themselves are parsed from
            // the name at click time.
            ME.Scene.StoryData _data = GameData.LoadStoryData();
            if (_data == null)
                return;

            nameTextMesh.text = string.Empty;
            string planetName = "xingshibaoxiang";
            CreatPlanet(planetName);
        }

        void CheckEVPPlanet()
        {
            typeSprite.gameObject.SetActive(false);
            nameTextMesh.anchor = TextAnchor.MiddleCenter;
            ME.Scene.StoryData _data = GameData.LoadStoryData();
            if (_data == null)
                return;

            string str = _name.Substring("evp".Length);
            // int.Parse throws on a non-numeric suffix, so evp names must end in digits, for
            // example evp2.
            int id = int.Parse(str);
            nameTextMesh.text = ME.Localization.StringProvider.LoadString("ui", "大星云界面", id.ToString());
            string planetName = "pvexingqiu5";
            EVPMissionData evpMission = GameData.LoadEVPMissionData(id);
            if (evpMission != null)
                planetName = evpMission.icon;

            CreateLimitTimePlanet(planetName);
            // The counter is built once, and the id passed here is the first evp id seen.
            if (_limitTimeCounter == null)
            {
                ME.Assets.Proxy.GameObjectProxy goProxy = ME.Assets.Proxy.GameObjectProxy.CreateGameObject(ME.Utils.GameObjectEx.Create("evpLimitTimeCounter", this.transform), "terrain/star/LimitTimeCounter", ME.Assets.Asset.PriorityValue(true));
                _limitTimeCounter = goProxy.GetComponentInChildren<NebulaePlanetLimitTime>(true);
                RectTransform trans = _limitTimeCounter.GetComponent<RectTransform>();
                _limitTimeCounter.SetTimeCounterType(NebulaePlanetLimitTime.TimeCounterType.EVP, id);
                // Scales the counter's UI down to 0.003, places it 0.25 below the planet and turns
                // it 180 degrees about Y.
                trans.localScale = new Vector3(0.003f, 0.003f, 0.003f);
                trans.localPosition = new Vector3(0, -0.25f, 0);
                trans.localEulerAngles = new Vector3(0f, 180f, 0f);
            }

            var state = PlayerManager.GetEVPState(id);
            // The attack effect plays for every EVP state except Disable and InProgress.
            if (state != PlayerManager.EVPState.Disable && state != PlayerManager.EVPState.InProgress)
            {
                StopCoroutine(_playEVPAttackEffect());
                StartCoroutine(_playEVPAttackEffect());
            }
        }

        /// <summary>
        /// Waits one second, then switches the effect off and on so its components get OnEnable
        /// again even if it was already visible.
        /// </summary>
        IEnumerator _playEVPAttackEffect()
        {
            yield return new WaitForSeconds(1);
            _evpAttackEffect.SetActive(false);
            _evpAttackEffect.SetActive(true);
        }

        void CheckLimitedPlanet()
        {
            typeSprite.gameObject.SetActive(false);
            nameTextMesh.anchor = TextAnchor.MiddleCenter;
            ME.Scene.StoryData _data = GameData.LoadStoryData();
            if (_data == null)
                return;

            bool bFound = false;
            // Each story episode is compared against this id. The first match fixes _chapter and
            // _stage and sets the label, and with no match the label keeps its previous text.
            int Id = PlayerManager.GetLimitedMissionID();

            for (int i = 0; i < _data.size; i++)
            {
                ME.Scene.ChapterData chapter = _data.GetValue(i);
                if (chapter == null)
                    continue;

                for (int j = 0; j < chapter.size; j++)
                {
                    ME.Scene.EpisodeData episode = chapter.GetValue(j);
                    if (episode.id == Id)
                    {
                        _chapter = i;
                        _stage = j;
                        bFound = true;
                        nameTextMesh.text = Strings.StoryName(i, j);
                        break;
                    }
                }
                if (bFound)
                    break;
            }

            // The model comes from the episode loaded directly by id. It falls back to pvexingqiu5
            // when the episode or its scene icon is missing.
            var episode1 = GameData.LoadStory(Id);
            string planetName = "pvexingqiu5";
            if (episode1 != null)
            {
                ME.Scene.SceneData _sceneData = GameData.LoadSceneData(episode1.planet);
                if (_sceneData != null && !string.IsNullOrEmpty(_sceneData.icon))
                {
                    planetName = _sceneData.icon;
                }
            }
            CreateLimitTimePlanet(planetName);
            if (_limitTimeCounter == null)
            {
                ME.Assets.Proxy.GameObjectProxy goProxy = ME.Assets.Proxy.GameObjectProxy.CreateGameObject(ME.Utils.GameObjectEx.Create("limitTimeCounter", this.transform), "terrain/star/LimitTimeCounter", ME.Assets.Asset.PriorityValue(true));
                _limitTimeCounter = goProxy.GetComponentInChildren<NebulaePlanetLimitTime>(true);
                RectTransform trans = _limitTimeCounter.GetComponent<RectTransform>();
                // The counter is built once with type LimitTimeMission and id 0, using the same
                // scale, offset and rotation as the evp counter.
                _limitTimeCounter.SetTimeCounterType(NebulaePlanetLimitTime.TimeCounterType.LimitTimeMission, 0);
                trans.localScale = new Vector3(0.003f, 0.003f, 0.003f);
                trans.localPosition = new Vector3(0, -0.25f, 0);
                trans.localEulerAngles = new Vector3(0f, 180f, 0f);
            }
        }

        void CreatPlanet(string name)
        {
            CreatPlanet(name, false);
        }
        /// <summary>
        /// Loads a model under a new child named star plus the type, or loads star7 when locked.
        /// AddComponent checks for null itself, so it is safe to call before the null check here.
        /// </summary>
        void CreatPlanet(string name, bool islock)
        {
            if (_planet != null)
            {
                DestroyImmediate(_planet);
            }
            if (islock)
            {
                _planet = ME.Assets.Proxy.GameObjectProxy.CreateGameObject(ME.Utils.GameObjectEx.Create("star", this.transform), "terrain/star/star7", ME.Assets.Asset.PriorityValue(true));
            }
            else
            {
                _planet = ME.Assets.Proxy.GameObjectProxy.CreateGameObject(ME.Utils.GameObjectEx.Create("star" + _type.ToString(), this.transform), "terrain/star/" + name, ME.Assets.Asset.PriorityValue(true));
            }
            AddComponent();
            if (_planet == null)
                return;
            // Ensures that a MeshCollider exists, adding one to the first mesh renderer when the
            // model has none. The collider is then named after the planet.
            MeshCollider collider = _planet.GetComponentInChildren<MeshCollider>(true);
            if (collider == null)
            {
                MeshRenderer meshRenderer = _planet.GetComponentInChildren<MeshRenderer>(true);
                if (meshRenderer != null)
                {
                    collider = meshRenderer.gameObject.AddComponent<MeshCollider>();
                }
            }
            if (collider != null)
            {
                collider.name = _name;
            }
        }

        /// <summary>
        /// Builds the model, then sets a fixed label colour and moves the label 0.16 below the
        /// centre, overriding the placement from AddComponent. Finally it reapplies the stored
        /// tint.
        /// </summary>
        void CreateLimitTimePlanet(string name)
        {
            CreatPlanet(name);
            nameTextMesh.color = new Color32(253, 201, 51, 255);
            nameTextMesh.transform.localPosition = new Vector3(0f, -0.16f, 0f);
            RefreshPlanetColor();
        }

        void AddComponent()
        {
            if (_planet == null)
                return;

            // Only the exact names pve and limit keep size 1. Any other planet gets a random size,
            // and its label and sprite are moved below it. Example: _size 1.1 gives px 0.22, so
            // the label goes to (0.08, -0.22).
            if (_name != "pve" && _name != "limit")
            {
                _size = Random.Range(0.8f, 1.2f);
                var px = 0.2f * _size;
                nameTextMesh.transform.localPosition = new Vector3(0.08f, -px, 0);
                typeSprite.transform.localPosition = new Vector3(0.125f, -px, 0);
                _planet.transform.localScale = Vector3.one * _size;
            }
            else
            {
                _size = 1f;
            }

            _tweenRotation = _planet.gameObject.AddComponent<TweenRotation>();
            // Picks the spin direction with roughly even odds. One loop covers a full turn from
            // -180 to 180 degrees and takes 10 to 20 seconds.
            int isNegtive = Random.Range(0f, 1f) > 0.5f ? 1 : -1;
            _tweenRotation.from = new Vector3(0, 0, -180 * isNegtive);
            _tweenRotation.to = new Vector3(0, 0, 180 * isNegtive);
            _tweenRotation.style = TweenRotation.Style.Loop;
            _tweenRotation.duration = Random.Range(10f, 20f);
            _tweenRotation.enabled = true;

            _tweenScale = _planet.gameObject.AddComponent<TweenScale>();
            // The click pulse grows the model from _size to 1.2 times _size, ping-ponging every
            // 0.3 seconds. It stays disabled until _tweensacle enables it.
            _tweenScale.from = Vector3.one * _size;
            _tweenScale.to = Vector3.one * _size * 1.2f;
            _tweenScale.style = TweenScale.Style.PingPong;
            _tweenScale.duration = 0.3f;
            _tweenScale.enabled = false;
        }

        void CheckPass()
        {
            // Only the bare pve planet reacts. It consumes one pending PassPve message and plays
            // the close-and-reopen effect, and Discard keeps a later enable from replaying it.
            if (_name == "pve")
            {
                ME.Messages.PassPve msg = GameMessages.Get<ME.Messages.PassPve>();
                if (msg != null)
                {
                    StartCoroutine(_playCloseEffect());
                    msg.Discard();
                }
            }
        }

        public void OnClickPlanet()
        {
            // Every click pulses the model for one second before the prefix-specific action.
            StopCoroutine(_tweensacle());
            StartCoroutine(_tweensacle());
            if (_name.StartsWith("pve"))
            {
                string str = _name.Substring("pve".Length);
                if (string.IsNullOrEmpty(str))
                {
                    ME.Scene.StoryData data = GameData.LoadStoryData();
                    ME.Scene.EpisodeData _episodeData = data.GetData(_chapter, _stage);

                    // Uses the stage stored by CheckPVEPlanet. A level below the episode's
                    // needLevel shows a message instead of starting the battle.
                    if (PlayerManager.mainPlayer.level < _episodeData.needLevel)
                    {
                        ME.UI.Messages.Show(string.Format(ME.Localization.StringProvider.LoadString("ui", "@需要英雄多少级"), _episodeData.needLevel));
                        return;
                    }
                    else
                    {
                        GameStory.StartStoryBattle(_chapter, _stage);
                    }
                }

                // After the bare pve branch, str is empty, so this runs only for numbered names,
                // which start chapter 0 at that index.
                int id = ME.Utils.Converter.Parse(str, -1);
                if (id != -1)
                {
                    GameStory.StartStoryBattle(0, id);
                }
            }

            else if (_name.StartsWith("limit"))
            {
                // A limited planet starts its stored stage only once the limited tick state is
                // EndTick.
                if (PlayerManager.curLimitedTickState.tickState == PlayerManager.TickState.EndTick)
                {
                    GameStory.StartStoryBattle(_chapter, _stage);
                }
            }

            else if (_name.StartsWith("reward"))
            {
                string str = _name.Substring("reward".Length);
                // The suffix holds two ids separated by underscores. For example, reward3_7 sends
                // 3 and 7, and the response callback plays the reward effect.
                string[] infos = str.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries);
                int sessionID = PlayerManager.SendGetRewardRequest(int.Parse(infos[0]), int.Parse(infos[1]));
                GameConnection.RegisterWithSessionID<pelvavio.MessageResponse>(sessionID, msg =>
                {
                    OnRewardSend();
                }, true);
            }

            else if (_name.StartsWith("evp"))
            {
                string str = _name.Substring("evp".Length);
                // The evp suffix is passed to StartEVP as a difficulty value and must be numeric.
                int diff = int.Parse(str);
                PlayerManager.StartEVP(diff);
            }

            else if (_name.StartsWith("pvp"))
            {
                string str = _name.Substring("pvp".Length);
                int id = ME.Utils.Converter.Parse(str, -1);
                if (id != -1 && _enemy != null)
                {
                    ME.Scene.StarData star = GameData.LoadStarData(_enemy.starid);
                    // When the player owns no star of the enemy's attribute type, a confirmation
                    // screen opens and the detail request is skipped.
                    PlayerStar myStar = PlayerManager.mainPlayer.GetStarByType(star.attrType);
                    if (myStar == null)
                    {
                        ME.UI.UIProxy pUIProxy = ME.UI.UIManager.LoadProxy("二级确认界面");
                        // If the screen is not instantiated yet, filling its title waits for the
                        // proxy's AssetInstanced event.
                        if (pUIProxy.isInstanced == true)
                        {
                            SetTwoConfirmUIInfo(pUIProxy, System.EventArgs.Empty);
                        }
                        else
                        {
                            pUIProxy.AssetInstanced += SetTwoConfirmUIInfo;
                        }
                        return;
                    }

                    _skirmish.SC_GetEnemyDetail(_enemy.charid);
                }
            }
        }

        void SetTwoConfirmUIInfo(object sender, System.EventArgs args)
        {
            // The sender must be the UIProxy. The title is filled from the star of the current
            // _enemy.
            var pUIProxy = sender as ME.UI.UIProxy;
            if (pUIProxy == null)
                return;

            var pUI = pUIProxy.gameObject.GetComponentInChildren<ME.UI.TwoConfirmUI>();
            if (pUI != null)
            {
                ME.Scene.StarData star = GameData.LoadStarData(_enemy.starid);
                pUI._title = string.Format(ME.Localization.StringProvider.LoadString("ui", "大星空界面", "@去开领地"), Strings.GetStarVars(star, "text"));
            }
        }

        /// <summary>
        /// Returns needLevel for the stored _chapter and _stage, so it depends on a PVE or limited
        /// setup having chosen them.
        /// </summary>
        public int GetPvePlanetOpenLevel()
        {
            ME.Scene.StoryData data = GameData.LoadStoryData();
            ME.Scene.EpisodeData _episodeData = data.GetData(_chapter, _stage);
            return _episodeData.needLevel;
        }

        /// <summary>
        /// Turns on the ping-pong scale for one second and then turns it off.
        /// </summary>
        IEnumerator _tweensacle()
        {
            _tweenScale.enabled = true;
            yield return new WaitForSeconds(1f);
            _tweenScale.enabled = false;
        }

        GameObject InstanceGameObject(GameObject go)
        {
            // The copy becomes a hidden child at the planet's origin with unit scale.
            GameObject ins = GameObject.Instantiate(go);
            ins.transform.SetParent(this.transform);
            ins.transform.localPosition = Vector3.zero;
            ins.transform.localScale = Vector3.one;
            ins.gameObject.SetActive(false);
            return ins;
        }

        /// <summary>
        /// Waits one second, shows the open effect for two seconds and then hides it.
        /// </summary>
        IEnumerator _playOpenEffect()
        {
            yield return new WaitForSeconds(1f);
            _openEffect.SetActive(false);
            _openEffect.SetActive(true);
            yield return new WaitForSeconds(2f);
            _openEffect.SetActive(false);
        }

        /// <summary>
        /// A three-second sequence. The model hides, and after one second the close effect and
        /// explosion sound start. After another second the model returns with the open effect, and
        /// both effects clear a second later.
        /// </summary>
        IEnumerator _playCloseEffect()
        {
            _planet.gameObject.SetActive(false);
            yield return new WaitForSeconds(1f);
            _closeEffect.SetActive(false);
            _closeEffect.SetActive(true);
            GameAudio.PlayByName("星球爆炸");
            yield return new WaitForSeconds(1f);
            _planet.gameObject.SetActive(true);
            _openEffect.SetActive(false);
            _openEffect.SetActive(true);
            yield return new WaitForSeconds(1f);
            _closeEffect.SetActive(false);
            _openEffect.SetActive(false);
        }

        public void OnShowSelf()
        {
            if (this.gameObject.activeInHierarchy)
            {
                // Started by method name while the planet is active. An inactive planet gets no
                // animation.
                StartCoroutine("_ShowSelf");
            }
            else
            {
            }
        }

        IEnumerator _ShowSelf()
        {
            // The model stays hidden for one second while the open effect plays. The effect
            // remains for one more second after the model reappears.
            _planet.gameObject.SetActive(false);
            _openEffect.SetActive(false);
            _openEffect.SetActive(true);
            yield return new WaitForSeconds(1f);
            _planet.gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            _openEffect.SetActive(false);
        }

        public void OnDestroySelf()
        {
            // An active planet plays the one-second close effect before it is destroyed. An
            // inactive one is destroyed at once.
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine("_DestroySelf");
            }
            else
            {
                DestroyImmediate(this.gameObject);
            }
        }

        IEnumerator _DestroySelf()
        {
            _planet.gameObject.SetActive(false);
            _closeEffect.SetActive(false);
            _closeEffect.SetActive(true);
            yield return new WaitForSeconds(1f);
            _closeEffect.SetActive(false);
            DestroyImmediate(this.gameObject);
        }

        void OnRewardSend()
        {
            // Runs from the reward response callback. An inactive planet plays nothing.
            if (this.gameObject.activeInHierarchy)
            {
                StartCoroutine(_GetReward());
            }
            else
            {
            }
        }

        IEnumerator _GetReward()
        {
            // Plays the explosion sound and the reward effect for 1.2 seconds, then hides the
            // planet.
            GameAudio.PlayByName("星球爆炸");
            _rewardEffect.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            this.gameObject.SetActive(false);
            _rewardEffect.SetActive(false);
            yield return new WaitForSeconds(1f);
            DestroyImmediate(this.gameObject);
        }

        /// <summary>
        /// After delayTime, creates a reward text under targetPlanet, scales it to 0.003, puts it
        /// 0.01 in front and turns it -180 degrees about Y. Init receives a point 0.15 above that
        /// spot.
        /// </summary>
        IEnumerator ShowReward(int rewardKey, int rewardAmount, Transform targetPlanet, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            ME.Assets.Proxy.GameObjectProxy goProxy = ME.Assets.Proxy.GameObjectProxy.CreateGameObject(ME.Utils.GameObjectEx.Create("rewardText", targetPlanet), "terrain/star/RewardText", ME.Assets.Asset.PriorityValue(true));
            NebulaeRewardText rewardText = goProxy.GetComponentInChildren<NebulaeRewardText>(true);
            RectTransform trans = rewardText.GetComponent<RectTransform>();
            trans.localScale = new Vector3(0.003f, 0.003f, 0.003f);
            trans.localPosition = new Vector3(0, 0, 0.01f);
            trans.localEulerAngles = new Vector3(0f, -180f, 0f);
            rewardText.Init(rewardKey, rewardAmount, trans.localPosition + new Vector3(0, 0.15f, 0));
        }
    }
}
