/*
 * Attaches a UI bubble to a SwitchPlanet and keeps it enabled only while its state allows. Setup
 * adds at most one bubble component per planet and sets it up once: it loads the bubble prefab,
 * lets the subclass register events and names, and applies the sprites. When the prefab instance
 * arrives, it is placed above the planet, its Image and Text children are collected, and the
 * sprite names take effect. The bubble is enabled only while it is available and no boss is
 * assigned. SwitchPlanetBubbleSpeed takes availability from the player star's status, and its
 * action resets that status.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using ME.UI;
using pelvavio.game;
using ME.Assets;
using ME.Localization;

namespace ME.Entity
{
    [LuaInterface.LuaBind]
    public abstract class SwitchPlanetBubble : UIProxy
    {
        protected SwitchPlanet _who;
        public SwitchPlanet who
        {
            get { return _who; }
        }

        private string _spriteName;
        public string spriteName
        {
            get { return _spriteName; }
            set { _spriteName = value; }
        }

        private string _bubbleName;
        public string bubbleName
        {
            get { return _bubbleName; }
            set { _bubbleName = value; }
        }

        private string _bubbleText;
        public string bubbleText
        {
            get { return _bubbleText; }
            set { _bubbleText = value; }
        }

        private float _height;
        public float height
        {
            // Only a changed height moves the bubble, and only the y of its local position is
            // written.
            set { if (_height != value) { _height = value; var lp = localPosition; lp.y = _height; localPosition = lp; } }
            get { return _height; }
        }

        private bool _available;
        public bool available
        {
            get { return _available; }
            set
            {
                // The enabled state is recomputed only on a real change.
                if (_available != value)
                {
                    _available = value;
                    _StateChanged();
                }
            }
        }

        private bool _assignBoss;
        public bool assignBoss
        {
            get { return _assignBoss; }
            set
            {
                if (_assignBoss != value)
                {
                    _assignBoss = value;
                    _StateChanged();
                }
            }
        }
      

        public static SwitchPlanetBubble Setup(SwitchPlanet who)
        {
            if (who != null)
            {
                // The speed bubble is the only kind created here.
                return Setup<SwitchPlanetBubbleSpeed>(who);
            }
            return null;
        }

        private static T Setup<T>(SwitchPlanet who) where T : SwitchPlanetBubble
        {
            T pb = who.GetComponent<T>();
            // An existing bubble on the planet is returned as it is, so _Initialize runs once per
            // planet object.
            if (pb == null)
            {
                pb = who.gameObject.AddComponent<T>();
                pb._Initialize(who);
            }
            return pb;
        }

        private void _Initialize(SwitchPlanet who)
        {
            string uiPath = Strings.GetUIPath("副星气泡");
            _who = who;
            this.LoadFrom<GameObject>(uiPath, Asset.PriorityValue(false), false);
          
            // RegisterEvents runs after _who is set, because subclasses reach the planet through
            // it, and before _ReplaceSprite, so the names it sets are used.
            RegisterEvents();
            _ReplaceSprite();
            _StateChanged();

        }

        protected abstract void RegisterEvents();

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }


        private void _StateChanged()
        {
            if (_who != null)
            {
                // Nothing changes before _Initialize has bound the planet.
                this.enabled = _available && !_assignBoss;
            }
        }

        protected override void OnAssetInstanced()
        {
            base.OnAssetInstanced();
            if (_instTransform != null)
            {
                // The instance is placed under the planet's parent first, so the 0.3 offset is
                // measured in that parent's space. SetParent keeps the world position by default,
                // so moving it under the planet leaves it where it is.
                _instTransform.SetParent(_who.transform.parent);
                _instTransform.localPosition = new Vector3(0, 0.3f, 0);
                _instTransform.SetParent(who.transform);
            
                sprite = _instTransform.GetComponentsInChildren<Image>();
                text = _instTransform.GetComponentsInChildren<Text>();
            }
            _ReplaceSprite();
        }

        private Image[] sprite;
        private Text[] text;
        
        private void _ReplaceSprite()
        {
            // Before the prefab is instanced the arrays are null and this does nothing; the call
            // from OnAssetInstanced applies the names later. Image 0 is the background, image 1
            // the optional icon, and the text goes to the second Text.
            if (sprite != null&&sprite.Length>=2&&text!=null&&text.Length>=2)
            {
                sprite[0].overrideSprite = AtlasFinder.LoadSprite(_bubbleName);
                sprite[0].SetNativeSize();
                if (!string.IsNullOrEmpty(_spriteName))
                {
                    sprite[1].overrideSprite = AtlasFinder.LoadSprite(_spriteName);
                    sprite[1].SetNativeSize();
                    sprite[1].gameObject.SetActive(true);
                }
                else
                {
                    sprite[1].gameObject.SetActive(false);
                }             
                text[1].text = _bubbleText;
            }
        }

        public abstract Boolean DoAction();
    }

    public class SwitchPlanetBubbleSpeed : SwitchPlanetBubble
    {
        private GalaxySwitch galaxySwitch;
        protected override void RegisterEvents()
        {
            // Starts available with the build hint icon, then follows star status and boss
            // assignment; the direct call at the end syncs availability with the current status.
            available = true;
            spriteName = "建筑建造提示";
            _who._playerStar.statusChangeHandler += OnStatusChangeHandler;
            galaxySwitch = Controller.galaxySwitch;
            if (galaxySwitch != null)
            {
                galaxySwitch.AssignBossHandler +=  OnAssignBossHandler;
            }
            OnStatusChangeHandler(null, null);
        }

        public override Boolean DoAction()
        {
            // Resets the star's status and always reports success.
            _who._playerStar.SC_ResetStatus();
            return true;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribes from the same sources hooked in RegisterEvents, so a destroyed bubble
            // receives no more events.
            _who._playerStar.statusChangeHandler -= OnStatusChangeHandler;
            if (galaxySwitch != null)
            {
                galaxySwitch.AssignBossHandler -= OnAssignBossHandler;
            }
        }

        private void OnAssignBossHandler(object ob, EventArgs ar)
        {
            if (galaxySwitch != null)
            {
                assignBoss = galaxySwitch.isAssignBoss;
            }
         
        }

        void OnStatusChangeHandler(object ob, EventArgs ar)
        {
            // Available only while the star's produce status is Normal.
            available = _who._playerStar.status == pelvavio.game.ClientProduceStatus.enmClientProduceStatus_Normal;
        }
    }
}
