/*
 * Keeps an object on a wrapped 2D planet grid in step with its grid cell, 3D transform, facing,
 * scale, visibility, decals and event dispatcher. A 2D position given to SetPosition2d picks the
 * cell and moves the entity's block footprint from the old cell to the new one. It then asks the
 * represent to turn the point into a local 3D position and surface angle, and a failed translation
 * marks the entity out of vision. Visibility requires being in vision, a show/hide counter at zero
 * and not being picked, and every recompute hides decals and re-shows them only when visible.
 * OnCreated has to run before anything that touches the dispatcher, scene or grid, and Update
 * handles rotation easing and docking until no update flag remains.
 */
using System;
using System.Collections.Generic;
using ME.Media.Actor;
using UnityEngine;
using LuaInterface;
using ME.Utils;
using ME.Scene;
using ME.Media.Model;
using ME.Media.Fx;
using ME.Media.Helper;

namespace ME.Entity
{
  [LuaBind]
  public abstract class PlanetEntity : MonoBehaviour
  {
    /// <summary>
    /// Raised from OnPosition3dChanged, so only after the represent has translated the 2D position
    /// into 3D.
    /// </summary>
    public event EventHandler PositionChanged;

    /// <summary>
    /// 事件分发
    /// </summary>
    protected Dispatcher _dispatcher;
    /// <summary>
    /// Used as the game object name and as the owner id when grid blocks are written and cleared.
    /// </summary>
    protected int _localId;
    /// <summary>
    /// Set by OnDestroy so its teardown runs once; CreateActorProxy and UpdateDecals also check it.
    /// </summary>
    protected bool _isBaseDisposed;
    protected Transform _transform;

    protected PlanetCell _cell;

    /// <summary>
    /// Only stored and read back here; nothing in this class uses it when computing visibility.
    /// </summary>
    protected bool _configInvision = false;
    /// <summary>
    /// True while the most recent represent translation of the 2D position succeeded.
    /// </summary>
    protected bool _inVision;
    /// <summary>
    /// Show adds one and Hide subtracts one, and the entity is visible only at exactly zero, so
    /// each Hide must be balanced by a Show.
    /// </summary>
    protected int _visibleCount;
    protected bool _finalVisible;
    /// <summary>
    /// While picked, the entity and its decals are hidden.
    /// </summary>
    protected bool _isPicking;

    /// <summary>
    /// Bind point the entity follows while docked; Update copies its position into the transform
    /// each frame.
    /// </summary>
    protected BindPoint _docked;

    /// <summary>
    /// Flags for pending per-frame work; Update disables the component once this drops to None.
    /// </summary>
    protected EUpdatingMask _updating;
    /// <summary>
    /// Written by the represent translation and multiplied with the facing in _UpdateRotation.
    /// </summary>
    protected Quaternion _surfaceAngle;
    /// <summary>
    /// Normalized target facing from SetForward.
    /// </summary>
    protected Vector3 _forward_t = Vector3.forward;
    /// <summary>
    /// Current facing, snapped to the target on immediate calls or eased toward it in Update.
    /// </summary>
    protected Vector3 _forward_c = Vector3.forward;
    /// <summary>
    /// Set on each successful translation to the represent distance plus the 2D point's y.
    /// </summary>
    protected float _clearance;
    protected float _height;
    protected float _radius;
    protected float _basicScale = 1;
    /// <summary>
    /// Equal to actor top scale * _basicScale * (1 + _GetAddScale()), e.g. 1.2 * 2 * (1 + 0.5) =
    /// 3.6.
    /// </summary>
    protected float _finalScale = 1;
    protected Vector3 _position2d;
    /// <summary>
    /// Base footprint from entity data; _sizeRT and _extendRT are these times the combined scale,
    /// truncated to int.
    /// </summary>
    protected int _sizeBase;
    protected int _extendBase;
    protected int _sizeRT;
    protected int _extendRT;

    /// <summary>
    /// Shown and hidden through the scene; UpdateDecals hides both and shows new ones on every
    /// visibility pass.
    /// </summary>
    private PlanetDecal _shadow;
    private PlanetDecal _surface;

    private ActorScaler _actorScaler;
    /// <summary>
    /// Reference into _properties, created in OnEntityDataApplied with a starting value of 0.
    /// </summary>
    protected ME.Utils.RefProperties.FloatRef _moveSpeedRef;
    /// <summary>
    /// 特质属性表
    /// </summary>
    protected RefProperties _properties;
    /// <summary>
    /// 模型代理
    /// </summary>
    protected ActorProxy _actorProxy;
    /// <summary>
    /// 发射点挂点
    /// </summary>
    protected BindPoint _shoot_handle;
    /// <summary>
    /// Added lazily by Highlight, Twinkle and Spark, and kept in step with _finalVisible.
    /// </summary>
    private HitSparkFilter _sparkFT;
    /// <summary>
    /// 会话
    /// </summary>
    protected Session _session;
    /// <summary>
    /// 行星渲染景象
    /// </summary>
    protected PlanetRepresent _repr;
    /// <summary>
    /// 行星场景
    /// </summary>
    protected PlanetScene _scene;
    /// <summary>
    /// 地格
    /// </summary>
    protected PlanetGrid _grid;

    public int localId { get => _localId; }
    public int size { get { return _sizeRT; } }
    public int extend { get { return _extendRT; } }
    public int sizeBase { get => _sizeBase; }
    public int extendBase { get => _extendBase; }
    public bool configInvision => _configInvision;
    public bool finalVisible => _finalVisible;
    public bool isPicking { get => _isPicking; }
    /// <summary>
    /// Docked whenever a bind point is held, whether or not Update has run yet.
    /// </summary>
    public bool isDocking { get => _docked != null; }
    public RefProperties properties { get => _properties; }
    public PlanetScene scene { get => _scene; }
    public PlanetRepresent represent { get => _repr; }
    public PlanetGrid grid { get => _grid; }

    public PlanetDecal shadow_d { get => _shadow; }
    public PlanetDecal surface_d { get => _surface; }
    public ActorProxy actorProxy { get => _actorProxy; }
    public bool animationPlay
    {
      get => _actorProxy != null ? _actorProxy.animationPlay : false;
      set { if (_actorProxy != null) { _actorProxy.animationPlay = value; } }
    }

    public Quaternion rotation
    {
      get => _actorProxy != null ? _actorProxy.localRotation : Quaternion.identity;
    }

    public float radius { get => _radius; }
    public float scale { get => _basicScale; }
    public float finalScale { get => _finalScale; }
    public float fxScale { get => _actorProxy != null ? _actorProxy.fxScale : 1; }
    public PlanetCell cell { get => _cell; }
    public bool inVision { get => _inVision; }
    public float clearance { get => _clearance; }
    public float height { get => _height; }
    public Vector3 forward { get => _forward_t; }
    public Vector3 position3d { get => _transform.localPosition; }
    public Quaternion rotation3d { get => _transform.localRotation; }

    [NoToLua]
    public Vector3 _render_path { get => _repr.Distance(_position2d); }
    public Vector3 position2d { get => _position2d; }

    public Vector3 Direction(Vector3 to2d)
    {
      return _grid.Direction(_position2d, to2d);
    }

    public Vector3 DirectionXZ(Vector3 to2d)
    {
      return _grid.DirectionXZ(_position2d, to2d);
    }

    /// <summary>
    /// Signed XZ angle in radians from the current facing, not the target, to the point along the
    /// grid's direction.
    /// </summary>
    public float DeltaXZAngleRadToPoint(Vector3 pos2d)
    {
      Vector3 d = Vector3.Normalize(_grid.DirectionXZ(_position2d, pos2d));
      return MathUtils.DeltaXZAngleRad(_forward_c, d);
    }

    public float DeltaXZAngleRadToPointAbs(Vector3 pos2d)
    {
      Vector3 d = Vector3.Normalize(_grid.DirectionXZ(_position2d, pos2d));
      float ang = MathUtils.DeltaXZAngleRad(_forward_c, d);
      // Same angle with its sign dropped, e.g. -0.5 becomes 0.5.
      return ang > 0 ? ang : -ang;
    }

    public virtual void SetPosition2d(Vector3 pos2d)
    {
      // The point is wrapped by the grid before the cell coordinates are truncated from x and z,
      // e.g. (3.7, 0, 5.2) gives cell 3, 5.
      pos2d = _grid.Wrap2d(pos2d);
      int x = (int)pos2d.x;
      int y = (int)pos2d.z;
      PlanetCell cell = _cell;
      // The grid is queried when no cell is cached or the truncated coordinates change, so moves
      // inside one cell keep the cached cell.
      if (cell == null || (int)_position2d.x != x || (int)_position2d.z != y)
      {
        cell = _grid.GetPlanetCellWrapped(x, y);
      }
      _position2d = pos2d;
      // Arguments are evaluated left to right, so the old cell is passed first and _cell already
      // holds the new cell while _OnCellChanged runs.
      if (cell != _cell)
      {
        _OnCellChanged(_cell, (_cell = cell));
      }
      OnPosition2dChanged();

      // Unless the represent is waiting on a full rebuild, the 3D position is refreshed at once
      // through the same handler the Refreshed event uses.
      if (_repr != null && !_repr.needRebuildAll)
      {
        represent_Refreshed(null, EventArgs.Empty);
      }
    }

    public virtual void SetRotation(Quaternion rotation)
    {
      if (_actorProxy != null) { _actorProxy.localRotation = rotation; }
    }

    public virtual void SetForward(Vector3 forward, bool immediately)
    {
      // A zero vector has no direction, so it leaves both facings unchanged.
      if (forward != Vector3.zero)
      {
        _forward_t = Vector3.Normalize(forward);
        // Changes under 0.001 squared length, about 0.03 in length, are ignored.
        if ((_forward_t - _forward_c).sqrMagnitude > 0.001f)
        {
          if (immediately)
          {
            _forward_c = _forward_t;
            _UpdateRotation();
          }
          else
          {
            // Enabling the component is what makes Update run and ease the facing.
            _updating |= EUpdatingMask.Rotation;
            enabled = true;
          }
        }
      }
    }

    [NoToLua]
    public bool SetDocking(BindPoint dockTo)
    {
      // Only one dock at a time; a call while already docked, or with null, returns false and
      // keeps the current state.
      if (_docked == null && dockTo != null)
      {
        _docked = dockTo;
        if (_docked != null)
        {
          _updating |= EUpdatingMask.Docking;
          this.enabled = true;
        }
        return true;
      }
      return false;
    }

    [NoToLua]
    public void SetDocking()
    {
      if (_docked != null)
      {
        _docked = null;
        _updating &= ~EUpdatingMask.Docking;
        represent_Refreshed(null, EventArgs.Empty);
      }
    }

    protected virtual void Update()
    {
      if ((_updating & EUpdatingMask.Docking) != 0)
      {
        // The transform keeps its last position whenever the bind point cannot report one.
        if (_docked != null)
        {
          Vector3 pos;
          if (_docked.TryGetPosition(out pos))
          {
            _transform.localPosition = pos;
          }
        }
        else { _updating &= ~EUpdatingMask.Docking; }
      }

      if ((_updating & EUpdatingMask.Rotation) != 0)
      {
        // Moves deltaTime * 4 of the remaining gap each frame, e.g. about 0.067 at 60 fps.
        _forward_c = Vector3.Lerp(_forward_c, _forward_t, Time.deltaTime * 4);
        _UpdateRotation();
        if ((_forward_c - _forward_t).sqrMagnitude < 0.001f)
        {
          _updating &= ~EUpdatingMask.Rotation;
        }
      }

      // Disabled until SetForward or SetDocking enable the component again.
      if (_updating == EUpdatingMask.None)
      {
        this.enabled = false;
      }
    }

    public virtual void SetScale(float scale)
    {
      // An unchanged scale skips OnScaleChanged and the footprint rewrite.
      if (_basicScale != scale)
      {
        _basicScale = scale;
        OnScaleChanged();
      }
    }

    /// <summary>
    /// Position goes first, so when the represent refresh runs, the surface angle is in place
    /// before SetForward rebuilds the rotation immediately; scale comes last.
    /// </summary>
    public virtual void SetDimensions(SDimension dimension)
    {
      SetPosition2d(dimension.pos2d);
      SetRotation(dimension.rotation);
      SetForward(dimension.forward, true);
      SetScale(dimension.scale);
    }

    public virtual void SetDimensions(Vector3 pos2d, Quaternion rotation, Vector3 forward)
    {
      SetPosition2d(pos2d);
      SetRotation(rotation);
      SetForward(forward, true);
    }

    public virtual void SetDimensions(Vector3 pos2d, Quaternion rotation, Vector3 forward, float scale)
    {
      SetPosition2d(pos2d);
      SetRotation(rotation);
      SetForward(forward, true);
      SetScale(scale);
    }

    public void Focus(bool immediate = false)
    {
      if (_scene != null)
      {
        _scene.Focus(_position2d, immediate);
      }
    }

    /// <summary>
    /// Needs the dispatcher created in OnCreated; unlike Register and Unregister, there is no null
    /// check here.
    /// </summary>
    public bool Dispatch(string eventName)
    {
      return _dispatcher.Dispatch(eventName, null, null);
    }

    public bool Dispatch(string eventName, object arg0)
    {
      return _dispatcher.Dispatch(eventName, arg0, null);
    }

    public bool Dispatch(string eventName, object arg0, object arg1)
    {
      return _dispatcher.Dispatch(eventName, arg0, arg1);
    }

    /// <summary>
    /// Without a dispatcher the registration is skipped with no error; isOneShot is handed to the
    /// dispatcher.
    /// </summary>
    public void Register0(string eventName, Action func, bool isOneShot = false)
    {
      if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
    }

    public void Register1(string eventName, Action<object> func, bool isOneShot = false)
    {
      if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
    }

    public void Register2(string eventName, Action<object, object> func, bool isOneShot = false)
    {
      if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
    }

    public void RegisterFunc0(string eventName, Func<bool> func, bool isOneShot = false)
    {
      if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
    }

    public void RegisterFunc1(string eventName, Func<object, bool> func, bool isOneShot = false)
    {
      if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
    }

    public void RegisterFunc2(string eventName, Func<object, object, bool> func, bool isOneShot = false)
    {
      if (_dispatcher != null) { _dispatcher.Add(eventName, func, isOneShot); }
    }

    /// <summary>
    /// Each Unregister overload pairs with the Register overload of the same delegate type.
    /// </summary>
    public void Unregister0(string eventName, Action func)
    {
      if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
    }

    public void Unregister1(string eventName, Action<object> func)
    {
      if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
    }

    public void Unregister2(string eventName, Action<object, object> func)
    {
      if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
    }

    public void UnregisterFunc0(string eventName, Func<bool> func)
    {
      if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
    }

    public void UnregisterFunc1(string eventName, Func<object, bool> func)
    {
      if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
    }

    public void UnregisterFunc2(string eventName, Func<object, object, bool> func)
    {
      if (_dispatcher != null) { _dispatcher.Remove(eventName, func); }
    }

    protected virtual void Awake()
    {
      // Cached so position and rotation code do not fetch the transform each time.
      _transform = this.transform;
    }

    protected virtual void OnDestroy()
    {
      if (_isBaseDisposed) { return; }
      _isBaseDisposed = true;

      // Sent before the dispatcher is cleared, so listeners still receive it.
      _dispatcher.Dispatch("Destroy", this, null);

      if (_cell != null)
      {
        // Frees this entity's grid block at its last cell.
        _ClearPathInfo(_cell.x, _cell.y);
      }
      if (_repr != null)
      {
        _repr.Refreshed -= new EventHandler(this.represent_Refreshed);
      }
      _dispatcher.Clear();
      _dispatcher = null;
      // _properties comes from OnEntityDataApplied, which must have run before destruction.
      _properties.Clear();
      // Forcing invisible makes UpdateDecals hide both decals without showing new ones.
      _finalVisible = false;
      UpdateDecals();
    }

    /// <summary>
    /// 回调：实体创建时
    /// </summary>
    /// <param name="scene">实体所在的场景</param>
    /// <param name="session">会话</param>
    /// <param name="localId">实体编号</param>
    public void OnCreated(PlanetScene scene, Session session, int localId = 0)
    {
      _localId = localId;
      // The object name becomes the id text, e.g. "12".
      this.gameObject.name = _localId.ToString();
      _dispatcher = new Dispatcher();
      _session = session;
      _scene = scene;
      // Positioning and grid queries depend on the represent and grid taken from the scene here.
      _repr = _scene.represent;
      _grid = _scene.grid;
      _inVision = false;
      _visibleCount = 0;
      _finalVisible = false;
    }

    /// <summary>
    /// 回调：切换会话时
    /// </summary>
    /// <param name="session"></param>
    public void OnSessionReplaced(Session session)
    {
      _session = session;
    }

    public virtual void SetStaging() { }

    /// <summary>
    /// 回调：应用实体规格
    /// </summary>
    /// <param name="data">实体规格</param>
    protected virtual void OnEntityDataApplied(EntityData data)
    {
      // The runtime footprint equals the base until OnScaleChanged rescales it.
      _sizeBase = _sizeRT = data.size;
      _extendBase = _extendRT = data.extend;

      _properties = new ME.Utils.RefProperties();

      _moveSpeedRef = _properties.GetFloatRef("@@当前移动速度", 0.0f);
    }

    [NoToLua]
    public void CreateActorProxy(ActorData actorData)
    {
      // Runs once; a proxy already present, a disposed entity or null data make it do nothing.
      if (_actorProxy == null && (!_isBaseDisposed) && actorData != null)
      {
        _actorProxy = ActorProxy.CreateActorProxy(this.gameObject, actorData, _scene.variant);

        // Starts out of vision, so the new proxy stays hidden until a represent refresh succeeds.
        OnUnvision();

        if (_actorProxy != null)
        {
          // When this bind point exists, _UpdateRotation rotates it instead of the whole
          // transform.
          _shoot_handle = _actorProxy.GetBindPoint("shoot_handle", false);
          ActorData data = _actorProxy.data;
          if (data != null)
          {
            _radius = data.radius;
            _height = data.height;
            // Actor data with id 58 is set to uniform scaling and given its position offset; other
            // ids skip this.
            if (_actorProxy.data.id == 58)
            {
              _actorProxy.isUniformScaled = true; _actorProxy.localPosition = data.positionOffset;
            }
            _actorProxy.scale = data.scale;
            SetRotation(data.rotation);
            // The facing angle turns +X about Y, e.g. 90 degrees gives (0, 0, -1).
            SetForward(Quaternion.Euler(0, data.forwardAngle, 0) * Vector3.right, true);
            OnScaleChanged();
          }
          else { _radius = 1.0f; }
        }
        // Subscribed even when proxy creation returned null; OnDestroy removes the handler.
        _repr.Refreshed += new EventHandler(this.represent_Refreshed);
        OnCreateActorProxy();
      }
    }

    protected virtual void OnCreateActorProxy() { }

    /// <summary>
    /// With a shoot handle, only the handle gets the surface angle times an XZ look; otherwise the
    /// whole transform gets the surface angle times a full look rotation.
    /// </summary>
    protected virtual void _UpdateRotation()
    {
      if (_shoot_handle != null) { _shoot_handle.localRotation = _surfaceAngle * TransformEx.LookForwardXZ(_forward_c); }
      else { _transform.rotation = _surfaceAngle * Quaternion.LookRotation(_forward_c); }
    }

    private void represent_Refreshed(object sender, EventArgs e)
    {
      Vector3 localpos = Vector3.zero;
      float dist = 0;

      // The call fills local position, surface angle and distance; a false result is treated as
      // out of vision.
      if (_repr.TranslatePositionExtra(_position2d, ref localpos, ref _surfaceAngle, ref dist))
      {
        // While docked, Update owns the transform position, so only clearance and vision change
        // here.
        if (_docked == null)
        {
          if (_transform == null) { Debug.LogError("destroyed object?", this); return; }
          _transform.localPosition = localpos;
        }
        _clearance = dist + _position2d.y;
        // OnVision and OnUnvision run only when vision actually flips.
        if (!_inVision) { OnVision(); }
        OnPosition3dChanged();
      }
      else { if (_inVision) { OnUnvision(); } }
    }

    protected virtual void OnActorStackChanged()
    {
    }

    public ActorStackEntry PushActorStack(int id)
    {
      return PushActorStack(GameData.LoadActorData(id));
    }

    /// <summary>
    /// Returns null without a proxy; each stack change reapplies scale, since top scale can change,
    /// and visibility, since decals come from the top entry.
    /// </summary>
    public ActorStackEntry PushActorStack(ActorData value)
    {
      ActorStackEntry entry = null;
      if (_actorProxy != null)
      {
        entry = _actorProxy.Push(value);
        OnActorStackChanged();
        OnScaleChanged();
        ProcessVisibility();
      }
      return entry;
    }

    public void ReplaceActorStack(ActorData value)
    {
      if (value != null && _actorProxy != null)
      {
        // The hooks run only when Replace returns an entry.
        ActorStackEntry entry = _actorProxy.Replace(value);
        if (entry != null)
        {
          OnActorStackChanged();
          OnScaleChanged();
          ProcessVisibility();
        }
      }
    }

    public void PopActorStack(int id)
    {
      if (_actorProxy != null)
      {
        // The hooks run only when Pop actually removed something.
        ActorData removed = _actorProxy.Pop(id);
        if (removed != null)
        {
          OnActorStackChanged();
          OnScaleChanged();
          ProcessVisibility();
        }
      }
    }

    public void PopActorStack(ActorStackEntry entry)
    {
      if (_actorProxy != null)
      {
        ActorData removed = _actorProxy.Pop(entry);
        if (removed != null)
        {
          OnActorStackChanged();
          OnScaleChanged();
          ProcessVisibility();
        }
      }
    }

    public BindPoint GetBindPoint(string bind_point_name)
    {
      return _actorProxy != null ? _actorProxy.GetBindPoint(bind_point_name) : null;
    }

    public Transform GetBindPointTransform(string name)
    {
      if (_actorProxy != null && name != null)
      {
        BindPoint pt = _actorProxy.GetBindPoint(name);
        if (pt != null) { return pt.transform; }
      }
      return null;
    }

    /// <summary>
    /// Fraction added to the basic scale; subclasses override it, and 0 adds nothing.
    /// </summary>
    protected virtual float _GetAddScale()
    {
      return 0.0F;
    }

    protected virtual void OnScaleChanged()
    {
      if (_actorProxy != null)
      {
        // e.g. basic 2 with add 0.5 gives 3; topScale 1.2 then gives finalScale 3.6, and topHeight
        // 4 gives height 12.
        float cacl = (_basicScale * (1 + _GetAddScale()));
        _finalScale = _actorProxy.topScale * cacl;
        _height = _actorProxy.topHeight * cacl;
        _radius = _actorProxy.topRadius * cacl;

        if (_actorScaler == null)
        {
          // The scaler is set up on the first call and only has its scale updated afterwards.
          _actorScaler = ActorScaler.Setup(_actorProxy, _finalScale);
        }
        else
        {
          _actorScaler.scale = _finalScale;
        }

        if (_shadow != null) { _shadow.scale = _finalScale; }
        if (_surface != null) { _surface.scale = _finalScale; }
        // The footprint is rescaled by the combined factor without the actor's top scale.
        _SetSizeAndExtendBase(_sizeBase, _extendBase, cacl);
      }
    }

    public virtual bool HasBarrier(Vector3 pos2d)
    {
      // Tests the runtime footprint at the truncated cell of pos2d under this entity's id.
      return _grid.HasBarrier(-1, _localId, (int)pos2d.x, (int)pos2d.z, _sizeRT, _extendRT);
    }

    /// <summary>
    /// 拾取
    /// </summary>
    public virtual bool Pickup()
    {
      // Returns false when already picked; only a change dispatches "PickingChanged".
      if (!_isPicking)
      {
        _isPicking = true;
        ProcessVisibility();
        _dispatcher.Dispatch("PickingChanged", this, null);
        return true;
      }
      return false;
    }

    /// <summary>
    /// 放下
    /// </summary>
    public virtual bool Putdown()
    {
      if (_isPicking)
      {
        _isPicking = false;
        ProcessVisibility();
        _dispatcher.Dispatch("PickingChanged", this, null);
        return true;
      }
      return false;
    }

    /// <summary>
    /// 放下
    /// </summary>
    public virtual bool Putdown(Vector3 pos2d)
    {
      // Picking ends even on a blocked spot; the entity then stays where it was and false is
      // returned, yet "PickingChanged" still fires.
      if (_isPicking)
      {
        _isPicking = false;
        if (!HasBarrier(pos2d))
        {
          SetPosition2d(pos2d);
          ProcessVisibility();
          _dispatcher.Dispatch("PickingChanged", this, null);
          return true;
        }
        else
        {
          ProcessVisibility();
          _dispatcher.Dispatch("PickingChanged", this, null);
        }
      }
      return false;
    }

    protected virtual void OnPosition2dChanged()
    {
      Dispatch("Position2dChanged", this);
    }

    /// <summary>
    /// Decals follow the 2D point first, then PositionChanged listeners run, such as PlanetHint.
    /// </summary>
    protected virtual void OnPosition3dChanged()
    {
      if (_shadow != null)
      {
        _shadow.SetPosition2d(_position2d);
      }
      if (_surface != null)
      {
        _surface.SetPosition2d(_position2d);
      }
      if (this.PositionChanged != null)
      {
        this.PositionChanged(this, EventArgs.Empty);
      }
    }

    private void OnVision()
    {
      _inVision = true;
      ProcessVisibility();
    }

    private void OnUnvision()
    {
      _inVision = false;
      ProcessVisibility();
    }

    /// <summary>
    /// 显示模型
    /// </summary>
    public virtual void Show()
    {
      _visibleCount++;
      ProcessVisibility();
    }

    /// <summary>
    /// 隐藏模型
    /// </summary>
    public virtual void Hide()
    {
      _visibleCount--;
      ProcessVisibility();
    }

    protected virtual void ProcessVisibility()
    {
      // e.g. in vision and not picked but with one unbalanced Hide (count -1) gives hidden.
      _finalVisible = _inVision && _visibleCount == 0 && (!_isPicking);
      if (_sparkFT != null) { _sparkFT.SetVisible(_finalVisible); }
      UpdateDecals();
      if (_finalVisible) { OnProcessVisible(); }
      else { OnProcessInvisible(); }

      // Dispatched on every call, even when the result did not change.
      _dispatcher.Dispatch("VisibilityChanged", this, null);
    }

    protected virtual void OnProcessVisible()
    {
      if (_actorProxy != null) { _actorProxy.enabled = true; }
    }

    protected virtual void OnProcessInvisible()
    {
      if (_actorProxy != null) { _actorProxy.enabled = false; }
    }

    /// <summary>
    /// Adds the filter component once, binds it to the proxy and matches current visibility.
    /// </summary>
    private void _UseSparkFilter()
    {
      if (_sparkFT == null)
      {
        _sparkFT = this.gameObject.AddComponent<HitSparkFilter>();
        _sparkFT.Bind(_actorProxy);
        _sparkFT.SetVisible(_finalVisible);
      }
    }

    public void Highlight(float time, float delay)
    {
      _UseSparkFilter();
      // Highlights for time seconds after delay, in a light gray.
      if (_sparkFT != null) { _sparkFT.Highlight(time, delay, 2.0f, ColorEx.ARGB(0xFFAAAAAA)); }
    }

    public void Twinkle()
    {
      _UseSparkFilter();
      // Blinks green int.MaxValue times.
      if (_sparkFT != null) { _sparkFT.Blink(int.MaxValue, 2.0f, Color.green); }
    }

    public void Spark()
    {
      _UseSparkFilter();
      // Two white blinks.
      if (_sparkFT != null) { _sparkFT.Blink(2, 15.0f, Color.white); }
    }

    public void StopSpark()
    {
      // Only resets the filter's visibility to the current state.
      if (_sparkFT != null) { _sparkFT.SetVisible(_finalVisible); }
    }

    public void UpdateDecals()
    {
      if (_scene != null)
      {
        // Both decals are hidden first, so a hidden or picked entity leaves none behind.
        _scene.HideDecal(ref _shadow);
        _scene.HideDecal(ref _surface);
        if (_finalVisible && _actorProxy != null && !_isBaseDisposed)
        {
          ActorStackEntry entry = _actorProxy.topEntry;
          if (entry != null && (!_isPicking))
          {
            // The shadow is shown with 0 and the ground decal with -1 as the last argument, both
            // at final scale.
            _shadow = _scene.ShowDecal(entry.GetShadowDecal(), _finalScale, _position2d, 0);
            _surface = _scene.ShowDecal(entry.GetGroundDecal(), _finalScale, _position2d, -1);
          }
        }
      }
    }
    protected virtual void _ClearPathInfo(int cell_x, int cell_y)
    {
      // A footprint of size plus extend 0 never touches the grid.
      if ((_sizeRT + _extendRT) > 0)
      {
        _grid.ClearBlock(_localId, cell_x, cell_y, _sizeRT, _extendRT);
      }
    }

    protected virtual void _WritePathInfo(int cell_x, int cell_y)
    {
      if ((_sizeRT + _extendRT) > 0)
      {
        _grid.WriteBlock(_localId, cell_x, cell_y, _sizeRT, _extendRT);
      }
    }

    protected virtual void _OnCellChanged(PlanetCell oldCell, PlanetCell newCell)
    {
      // The old block is cleared before the new one is written, so a move never leaves two blocks
      // for one entity.
      if (_grid != null)
      {
        if (oldCell != null) { _ClearPathInfo(oldCell.x, oldCell.y); }

        if (newCell != null)
        {
          _WritePathInfo(newCell.x, newCell.y);
        }
      }
    }

    private void _SetSizeAndExtendBase(int newSizeBase, int newExtendBase, float newScale)
    {
      if (_grid != null && _cell != null)
      {
        // The old block is cleared with the sizes it was written with, before they change; e.g.
        // size 3 at scale 1.5 becomes 4 after truncation.
        _ClearPathInfo(_cell.x, _cell.y);
        _sizeBase = newSizeBase;
        _extendBase = newExtendBase;
        _sizeRT = (int)(newSizeBase * newScale);
        _extendRT = (int)(newExtendBase * newScale);
        _WritePathInfo(_cell.x, _cell.y);
      }
      else
      {
        // Without a grid or cell only the numbers change; the block is written on the next cell
        // change.
        _sizeBase = newSizeBase;
        _extendBase = newExtendBase;
        _sizeRT = (int)(newSizeBase * newScale);
        _extendRT = (int)(newExtendBase * newScale);
      }
    }
    public void SetConfigInvision(bool isvison)
    {
      _configInvision = isvison;
    }
  }
}
