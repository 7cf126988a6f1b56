// Stands in for the UguiTween* components (UI plug-in): UITweener tweens of Unity UI values, the
// anchored position and size of a RectTransform, the alpha of a CanvasGroup or Graphic, the colour
// of a Graphic and the alpha of a Text.
using UnityEngine;
using UnityEngine.UI;

public class UguiTweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    private RectTransform _rect;

    public RectTransform cachedRectTransform
    {
        get
        {
            if (_rect == null)
                _rect = GetComponent<RectTransform>();
            return _rect;
        }
    }

    public Vector3 value
    {
        get { return cachedRectTransform.anchoredPosition3D; }
        set { cachedRectTransform.anchoredPosition3D = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static UguiTweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        UguiTweenPosition comp = UITweener.Begin<UguiTweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        comp.EndIfInstant();
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class UguiTweenSize : UITweener
{
    public Vector2 from;
    public Vector2 to;

    private RectTransform _rect;

    public RectTransform cachedRectTransform
    {
        get
        {
            if (_rect == null)
                _rect = GetComponent<RectTransform>();
            return _rect;
        }
    }

    public Vector2 value
    {
        get { return cachedRectTransform.sizeDelta; }
        set { cachedRectTransform.sizeDelta = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

/// <summary>
/// Fades the CanvasGroup on its object (the whole subtree), or else the Graphic's alpha.
/// </summary>
public class UguiTweenAlpha : UITweener
{
    [Range(0f, 1f)] public float from = 1f;
    [Range(0f, 1f)] public float to = 1f;

    private bool _cached;
    private CanvasGroup _group;
    private Graphic _graphic;

    private void Cache()
    {
        _cached = true;
        _group = GetComponent<CanvasGroup>();
        if (_group == null)
            _graphic = GetComponent<Graphic>();
    }

    public float value
    {
        get
        {
            if (!_cached)
                Cache();
            if (_group != null)
                return _group.alpha;
            return _graphic != null ? _graphic.color.a : 1f;
        }
        set
        {
            if (!_cached)
                Cache();
            if (_group != null)
            {
                _group.alpha = value;
            }
            else if (_graphic != null)
            {
                Color c = _graphic.color;
                c.a = value;
                _graphic.color = c;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static UguiTweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        UguiTweenAlpha comp = UITweener.Begin<UguiTweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.EndIfInstant();
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class UguiTweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    private Graphic _graphic;

    public Color value
    {
        get
        {
            if (_graphic == null)
                _graphic = GetComponent<Graphic>();
            return _graphic != null ? _graphic.color : Color.black;
        }
        set
        {
            if (_graphic == null)
                _graphic = GetComponent<Graphic>();
            if (_graphic != null)
                _graphic.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static UguiTweenColor Begin(GameObject go, float duration, Color color)
    {
        UguiTweenColor comp = UITweener.Begin<UguiTweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        comp.EndIfInstant();
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class UguiTweenTextAlpha : UITweener
{
    [Range(0f, 1f)] public float from = 1f;
    [Range(0f, 1f)] public float to = 1f;

    private Text _text;

    public float value
    {
        get
        {
            if (_text == null)
                _text = GetComponent<Text>();
            return _text != null ? _text.color.a : 1f;
        }
        set
        {
            if (_text == null)
                _text = GetComponent<Text>();
            if (_text != null)
            {
                Color c = _text.color;
                c.a = value;
                _text.color = c;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
