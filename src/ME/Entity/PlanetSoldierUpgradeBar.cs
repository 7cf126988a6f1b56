/*
 * Shows a countdown bar above a soldier's head while the main player has a cooling upgrade running
 * for that soldier's prototype. Setup attaches one bar per soldier. _Initialize loads the bar
 * prefab, subscribes to the prototype's UpgradeBegin, UpgradeStop and UpgradeEnd events, and
 * places the bar above the head bone. _BeginUpgrade hides the bar and shows it again only when an
 * upgrade is found, starting the countdown through _SetValue. _EndUpgrade hides the bar once no
 * upgrade remains. OnAssetInstanced runs both again, because the bar child can only be found after
 * the prefab is instanced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using ME.Assets;
using ME.UI;
using ME.Utils;
using ME.Localization;
using pelvavio;
using LuaInterface;

namespace ME.Entity
{
    [LuaBind]
	public class PlanetSoldierUpgradeBar : UIProxy
	{
		protected PlanetSoldier _who;
        private float _height;
        private Transform _bar;
        private Text _text;
        private Slider _slider;

        public PlanetSoldier who
        {
            get{
                return _who;
            }
        }

        public float height
        {
            get{
                return _height;
            }
            set{
                if (_height != value)
                {
                    _height = value; 
                    var lp = localPosition;
                    lp.y = _height;
                    localPosition = lp;
                }
            }
        }

        // 注册进某个单位身上，如果有重复直接返回之前的注册信息
        public static PlanetSoldierUpgradeBar Setup(PlanetSoldier who)
        {
            var com = who.GetComponent<PlanetSoldierUpgradeBar>();
            if (com == null){
                com = who.gameObject.AddComponent<PlanetSoldierUpgradeBar>();
                com._Initialize(who);
            }
            return com;
        }

		private void _Initialize(PlanetSoldier who)
		{
			if (_who == null)
			{
				string path = Strings.GetUIPath("升级条");

                _who = who;
                LoadFrom<GameObject>(path, Asset.PriorityValue(false), false);

                if (_who.prototype != null)
                {
                    _who.prototype.Register0("UpgradeBegin", _BeginUpgrade, false);
                    _who.prototype.Register0("UpgradeStop", _EndUpgrade, false);
                    _who.prototype.Register0("UpgradeEnd", _EndUpgrade, false);
                }

                // Runs the begin and end pair once now; OnAssetInstanced repeats it once the
                // prefab instance exists.
                _BeginUpgrade();
                _EndUpgrade();

                _who.actorProxy.AssetInstanced += _OnAssetInstanced;
                // Positions the bar immediately with null arguments, which the handler does not
                // read, and again on each later AssetInstanced event.
                _OnAssetInstanced(null, null);
            }
        }

		private void _OnAssetInstanced(object ob, EventArgs ar)
		{
			var bone = TransformEx.Find(_who.actorProxy.transform, "head_0");
			if (bone != null){
				GameObject container = GameObjectEx.Create();
				container.transform.SetParent(bone);
				container.transform.localPosition = Vector3.zero;
				
				container.transform.SetParent(transform);
				// After the move into this transform, the container's localPosition is the head
				// bone's offset in this space, and 1 is added to that height.
				_height = container.transform.localPosition.y + 1;
				
				GameObject.DestroyImmediate(container);
			}
			localScale = new Vector3(0.02f, 0.02f, 0.02f);
			localPosition = new Vector3(0, _height, 0);
		}

        protected override void OnDestroy()
		{
			base.OnDestroy ();

            // Removes the same delegates that _Initialize registered on the prototype.
            if(_who.prototype != null){
                _who.prototype.Unregister0("UpgradeBegin", _BeginUpgrade);
                _who.prototype.Unregister0("UpgradeStop", _EndUpgrade);
                _who.prototype.Unregister0("UpgradeEnd", _EndUpgrade);
            }
        }

		private void _EndUpgrade()
		{
            var pcu = PlayerManager.mainPlayer.FindCoolingUpgrade(_who.prototype);
            if (pcu == null)
            {
	            if (_bar != null)
			    	_bar.gameObject.SetActive(false);
            }
		}

		private void _BeginUpgrade()
		{
		    // The bar is looked up on every begin because it exists only after the prefab is
		    // instanced.
		    _bar = FindChild("upgradebar_1");
		    if (_bar != null)
		    	_bar.gameObject.SetActive(false);

            var pcu = PlayerManager.mainPlayer.FindCoolingUpgrade(_who.prototype);
            if (pcu != null)
            {
                _SetValue(pcu);
                if (_bar != null)
                    _bar.gameObject.SetActive(true);
            }
		}

        protected override void OnAssetInstanced()
        {
			base.OnAssetInstanced();

            _BeginUpgrade();
            _EndUpgrade();
        }

		private void _SetValue(PlayerSoldierCoolingUpgrade pcu)
		{
			if (_bar == null)
				return;
			
			if (_text == null) 
				_text = _bar.GetComponent<Text>();
			if (_slider == null) 
				_slider = _bar.GetComponent<Slider>();
			
			// Stops any earlier countdown so that only one coroutine writes to the bar.
			StopAllCoroutines();
			StartCoroutine(CaluLeftTime(pcu.remain));
		}
		
		private IEnumerator CaluLeftTime(int lefttime)
		{
			// The total is upTime for the soldier's current level and serves as the slider's
			// denominator.
			int alltime = _who.data.GetLevelData(_who.level).upTime;
			while(true){
				string strtime = GameTime.TimeToString(lefttime);
				
				if (_text != null)
					_text.text = strtime;
				
				// The slider shows the elapsed fraction: with alltime 100 and 40 seconds left it
				// reads 0.6.
				if (_slider != null)
					_slider.value = (float)(alltime - lefttime) / (float)alltime;
				
				// Counts down one per second of scaled time; the loop ends as soon as lefttime
				// reaches 0, so the last value drawn is 1 for a positive start.
				yield return new WaitForSeconds(1f);
				lefttime--;
				if (lefttime <= 0)
					break;
			}
		}
	}
}
