/*
 * Shows an atmosphere decal under a soldier only while the soldier is visible, and moves it with
 * the soldier's 2D position. CreateHint and CreateHintEx add this component to the soldier's
 * object and call SetTarget, which unhooks any previous target and hooks a one-shot "Die" and
 * "VisibilityChanged". PositionChanged is hooked only while a decal is shown. Death, a new target
 * or destroying the component hide the decal and drop the target.
 */
using LuaInterface;
using ME.Scene;
using System;
using UnityEngine;
using ME.Utils;

namespace ME.Entity
{
  public class PlanetHint : MonoBehaviour
  {
    public PlanetDecal decal_t { get => _decal; }

    private bool _isAdd;
    private uint _color;
    private string _decalName;
    private float _extraScale;
    private float _rotateSpeed;
    private float _scaleSpeed;
    private float _scaleRange = 0.2f;

    private PlanetAtmosphere _atom;
    private PlanetDecal _decal;
    private PlanetSoldier _who;

    public static PlanetHint CreateHint(PlanetSoldier who, string name, uint rgb, bool isAdd)
    {
      if (who != null)
      {
        PlanetHint hint = who.gameObject.AddComponent<PlanetHint>();
        hint._isAdd = isAdd;
        hint._color = rgb;
        // By default the decal is 1.5 times the soldier radius, with no rotation or pulsing.
        hint._extraScale = 1.5f;
        hint._rotateSpeed = 0;
        hint._scaleRange = 0;
        hint._scaleSpeed = 0;
        hint._decalName = name;
        hint.SetTarget(who);
        return hint;
      }
      return null;
    }

    public static PlanetHint CreateHintEx(PlanetSoldier who, string name, uint rgb, bool isAdd, float scale, float scaleRange, float scaleSpeed, float rotateSpeed)
    {
      if (who != null)
      {
        PlanetHint hint = who.gameObject.AddComponent<PlanetHint>();
        hint._isAdd = isAdd;
        hint._color = rgb;
        hint._extraScale = scale;
        hint._rotateSpeed = rotateSpeed;
        hint._scaleRange = scaleRange;
        hint._scaleSpeed = scaleSpeed;
        hint._decalName = name;
        hint.SetTarget(who);
        return hint;
      }
      return null;
    }

    public bool SetTarget(PlanetSoldier value)
    {
      // Setting the same target returns false and changes nothing.
      if (_who != value)
      {
        OnHintDisabled();
        _who = value;
        OnHintEnabled();
        return true;
      }
      return false;
    }

    void OnHintEnabled()
    {
      if (_who != null)
      {
        _atom = _who.scene.atmosphere;
        _who.Register2("Die", _who_Die, true);
        _who.Register0("VisibilityChanged", _who_VisibilityChanged, false);
        // Called once directly so an already visible soldier gets its decal right away.
        _who_VisibilityChanged();
      }
    }

    void _who_Die(object sender, object args)
    {
      OnHintDisabled();
    }

    void OnHintDisabled()
    {
      if (_who != null)
      {
        _who.Unregister2("Die", _who_Die);
        _who.Unregister0("VisibilityChanged", _who_VisibilityChanged);
        _who.PositionChanged -= new EventHandler(this._who_PositionChanged);
        // The atmosphere comes from the target set in OnHintEnabled, so it is present whenever
        // _who is.
        _atom.HideDecal(ref _decal);
        _who = null;
      }
    }

    void OnDestroy()
    {
      OnHintDisabled();
    }

    void _who_VisibilityChanged()
    {
      if (_who.finalVisible)
      {
        if (_decal == null && _decalName != null)
        {
          // e.g. radius 2 with extra scale 1.5 gives 3.
          float radius = _who.radius * _extraScale;
          _decal = _atom.ShowDecal(_decalName, ColorEx.ARGB(_color), radius, 4.101f, _isAdd);
          if (_decal != null)
          {
            _decal.rotateSpeed = _rotateSpeed;
            _decal.scaleRange = _scaleRange;
            _decal.scaleSpeed = _scaleSpeed;

            _decal.SetPosition2d(_who.position2d);
            // The position handler is added only together with a decal, and removed when that
            // decal is hidden.
            _who.PositionChanged += new EventHandler(this._who_PositionChanged);
          }
        }
      }
      else
      {
        if (_decal != null)
        {
          _who.PositionChanged -= new EventHandler(this._who_PositionChanged);
          _atom.HideDecal(ref _decal);
        }
      }
    }

    void _who_PositionChanged(object sender, EventArgs e)
    {
      Vector3 pos2d = _who.position2d;
      if (_decal != null)
      {
        _decal.SetPosition2d(pos2d);
      }
    }
  }
}
