/*
 * Animates a resource counter. After ResourceChange, Update counts numberText from one value to
 * another over a short duration while pulsing the text and image scale. It then writes the final
 * value, restores both scales and passes the target to changeEndEvent. The parameterless overload
 * runs only the pulse and leaves the text unchanged. Timing uses real time since startup, so the
 * time scale does not affect it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI {
  public class ResourceChanger : MonoBehaviour {

    public Text numberText;
    public Image resourceImage;

    public float textScaleCoefficient = 1.4f;
    public float imageScaleCoefficient = 1.4f;

    public Action<int> changeEndEvent;

    float _duration = 0.5f;

    bool _isChanging;
    public bool isChanging{
      get{return _isChanging;}
    }

    Vector3 _originalTextScale;
    Vector3 _originalImageScale;

    float _startTime;
    bool _changeNumber;
    int _from;
    int _to;
    bool _sign;

    #region MonoBehaviour
    /// <summary>
    /// Parses whatever the text currently shows and returns 0 when it does not parse as an integer.
    /// </summary>
    public int DisplayValue{
      get {
        int displayvalue = 0;
        int.TryParse (numberText.text, out displayvalue); 
        return displayvalue;
      }
    }
    void Awake() {
      if (numberText != null) {
        _originalTextScale = numberText.transform.localScale;
      }
      if (resourceImage != null) {
        _originalImageScale = resourceImage.transform.localScale;
      }

    }
    // Update is called once per frame
    void Update() {
      if (!_isChanging) {
        return;
      }
      float dt = Time.realtimeSinceStartup - _startTime;
      if (_sign && _changeNumber) {
        // When the number changes, the text is rebuilt every frame: the optional "+" first, then the number is appended.
        numberText.text = (_from <= _to) ? "+" : string.Empty;
      } else if (_changeNumber) {
        numberText.text = string.Empty;
      }
      if (dt >= _duration) {
        if (numberText != null) {
          if (_changeNumber) {
            numberText.text += _to.ToString ();
          }
          numberText.transform.localScale = _originalTextScale;
        }
        if (resourceImage != null) {
          resourceImage.transform.localScale = _originalImageScale;
        }
        _isChanging = false;
        if (changeEndEvent != null) {
          changeEndEvent (_to);
        }
        return;
      }
      if (numberText != null) {
        if (_changeNumber) {
          numberText.text += UIUtils.ConvertToString (Mathf.Lerp (_from, (float)_to, dt / _duration));
        }
        // The factor (dt / _duration * 10) % 1 sweeps 0 to 1 ten times, so the scale pulses ten
        // times per change. Halfway through a 0.5 s change it is (0.25 / 0.5 * 10) % 1 = 0.
        float ts = Mathf.Lerp (1f, textScaleCoefficient, (dt / _duration * 10f) % 1f);
        numberText.transform.localScale = _originalTextScale * ts;
      }

      if (resourceImage != null) {
        float ti = Mathf.Lerp (1f, imageScaleCoefficient, (dt / _duration * 10f) % 1f);
        resourceImage.transform.localScale = _originalImageScale * ti;
      }
    }
    #endregion

    public void ResourceChange(int from,int to,bool recursive){
      _changeNumber = true;
      _from = from;
      _to = to;
      _sign = recursive;
      _startTime = Time.realtimeSinceStartup;
      // Small changes take 0.1 s per unit, so 3 to 6 takes 0.3 s. Any difference of 5 or more
      // takes 0.5 s, and equal values give 0, so the change finishes on the next frame.
      if (Mathf.Abs (_from - _to) > 5) {
        _duration = 0.5f;
      } else {
        _duration = Mathf.Abs (_to - _from) * 0.1f;
      }
      _isChanging = true;
    }
    // 获得资源，增加减少特效
    public void ResourceChange(int from, int to) {
      ResourceChange(from, to, false);
    }

    public void ResourceChange() {
      _changeNumber = false;
      _startTime = Time.realtimeSinceStartup;
      _duration = 0.5f;
      _isChanging = true;
    }
  }
}
