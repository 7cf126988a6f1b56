/*
 * Flip-book animation for an Image. It loads sprites named imageName plus a frame number from
 * minNum to maxNum, holds each frame for the matching entry of time, and then wraps back to
 * minNum.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI {
  public class ImageSequence : MonoBehaviour {
    public Image image;
    public string imageName;
    public float[] time;
    public int minNum;
    public int maxNum;

    public int showIndex;
    public GameObject go;
    public PlaySound sound;
    public bool showSpark;

    float _nowTime;
    int _nowIndex;
    int _nowTimeIndex;

    void Awake() {
      _nowIndex = minNum;
    }

    // Update is called once per frame
    void Update() {
      _nowTime += Time.deltaTime;
      if (_nowTime >= time[_nowTimeIndex]) {
        _nowTime = 0;
        _nowIndex++;
        _nowTimeIndex++;
        if (_nowIndex > maxNum) {
          _nowIndex = minNum;
          _nowTimeIndex = 0;
        }
        image.sprite = ME.AtlasFinder.LoadSprite (imageName + _nowIndex.ToString ());
        // On reaching frame showIndex with showSpark set, go is restarted by toggling it off and
        // on, and sound plays.
        if (showIndex == _nowIndex && go != null && showSpark) {
          go.SetActive (false);
          go.SetActive (true);
          sound.Play ();
        }
      }
    }

    public int GetNowIndex() {
      return _nowIndex;
    }
  }
}
