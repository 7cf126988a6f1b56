// Stands in for NGUI's TweenScale, TweenPosition and TweenRotation (UI plug-in): tweens of a
// transform's local scale, position (local, or world with worldSpace) and rotation.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    private Transform _trans;

    public Transform cachedTransform
    {
        get
        {
            if (_trans == null)
                _trans = transform;
            return _trans;
        }
    }

    public Vector3 value
    {
        get { return cachedTransform.localScale; }
        set { cachedTransform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        comp.EndIfInstant();
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    [HideInInspector] public bool worldSpace = false;

    private Transform _trans;

    public Transform cachedTransform
    {
        get
        {
            if (_trans == null)
                _trans = transform;
            return _trans;
        }
    }

    public Vector3 value
    {
        get { return worldSpace ? cachedTransform.position : cachedTransform.localPosition; }
        // Writes to the transform directly. When worldSpace is off, NGUI's TweenPosition instead
        // moves an anchored UIRect through its anchors.
        set
        {
            if (worldSpace)
                cachedTransform.position = value;
            else
                cachedTransform.localPosition = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        comp.EndIfInstant();
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool quaternionLerp = false;

    private Transform _trans;

    public Transform cachedTransform
    {
        get
        {
            if (_trans == null)
                _trans = transform;
            return _trans;
        }
    }

    public Quaternion value
    {
        get { return cachedTransform.localRotation; }
        set { cachedTransform.localRotation = value; }
    }

    /// <summary>
    /// Euler angles are blended one by one, so from -180 to 180 turns a full circle.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished)
    {
        // With quaternionLerp set, this blends with Quaternion.Lerp. That follows the same arc as
        // NGUI's Quaternion.Slerp, but not at an even angular speed.
        value = quaternionLerp
            ? Quaternion.Lerp(Quaternion.Euler(from), Quaternion.Euler(to), factor)
            : Quaternion.Euler(new Vector3(
                Mathf.Lerp(from.x, to.x, factor),
                Mathf.Lerp(from.y, to.y, factor),
                Mathf.Lerp(from.z, to.z, factor)));
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        // Blended as rotations, so the turn takes the short way round.
        comp.quaternionLerp = true;
        comp.EndIfInstant();
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value.eulerAngles; }
    public override void SetEndToCurrentValue() { to = value.eulerAngles; }
}
