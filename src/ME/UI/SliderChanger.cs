/*
 * Moves a Slider and a numeric Text from one value to another over interval seconds in a
 * coroutine. The slider shows the value as a fraction of max, and the text shows it truncated to
 * an int. Each new Change stops the running animation, and the one- and two-argument overloads
 * start from the last shown value.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI {
  public class SliderChanger : MonoBehaviour {
    public Slider slider;
    public Text text;
    public float interval = 0.2f;

    float _from;
    float _to;
    float _max;
    float _now;
    Coroutine _routine;

    public void Change(float to){
      Change (_now, to, _max);
    }

    public void Change(float to,float max){
      Change (_now, to, max);
    }

    public void Change(float from,float to,float max) {
      _from = from;
      _to = to;
      _max = max;
      if (_routine != null) {
        StopCoroutine (_routine);
      }
      _routine = StartCoroutine (_Change());
    }

    IEnumerator _Change(){
      float time = 0;
      while (true) {
        if (time > interval) {
          break;
        }
        _now = Mathf.Lerp (_from, _to, time / interval);
        if (slider != null) {
          // A max of 0 shows an empty slider instead of dividing by zero.
          slider.value = _max == 0 ? 0 : _now / _max;
        }
        if (text != null) {
          text.text = ((int)_now).ToString ();
        }
        time += Time.deltaTime;
        yield return new WaitForSeconds (Time.deltaTime);
      }
      _now = _to;
      if (slider != null) {
        slider.value = _max == 0 ? 0 : _now / _max;
      }
      if (text != null) {
        text.text = ((int)_to).ToString ();
      }
    }
  }
}
