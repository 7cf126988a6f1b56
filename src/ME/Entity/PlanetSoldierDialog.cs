using System.Collections;
using UnityEngine;
using ME.UI;

namespace ME.Entity
{
    /// <summary>
    /// Speech balloon over a soldier. Each SetText shows the balloon again for showTime seconds.
    /// </summary>
    public class PlanetSoldierDialog : UIProxy
    {
        public float showTime = 3f;

        private PlanetSoldier _who;
        private string _text;
        private UnityEngine.UI.Text _label;

        public PlanetSoldier who { get { return _who; } }
        public string text { get { return _text; } }

        public static PlanetSoldierDialog Setup(PlanetSoldier who)
        {
            if (who == null)
            {
                return null;
            }
            var dialog = who.GetComponent<PlanetSoldierDialog>();
            if (dialog == null)
            {
                dialog = who.gameObject.AddComponent<PlanetSoldierDialog>();
                dialog._who = who;
                dialog.enabled = false;
                dialog.LoadFrom<GameObject>(Strings.GetUIPath("dialog"));
            }
            return dialog;
        }

        public void SetText(string text)
        {
            _text = text;
            _ApplyText();
            enabled = true;
            StopCoroutine("_Hide");
            StartCoroutine("_Hide");
        }

        private IEnumerator _Hide()
        {
            yield return new WaitForSeconds(showTime);
            enabled = false;
        }

        private void _ApplyText()
        {
            if (_label != null)
            {
                _label.text = _text;
            }
        }

        protected override void OnAssetInstanced()
        {
            base.OnAssetInstanced();
            if (_instTransform != null)
            {
                _label = _instTransform.GetComponentInChildren<UnityEngine.UI.Text>();
            }
            _ApplyText();
            localPosition = new Vector3(0f, _who != null ? _who.height : 0f, 0f);
            localScale = new Vector3(0.02f, 0.02f, 0.02f);
        }
    }
}
