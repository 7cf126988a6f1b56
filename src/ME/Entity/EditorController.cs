/*
 * Drives an in-scene planet map editor. Each frame, Update casts the camera pointer ray onto the
 * planet representation, stores the hit as a wrapped 2D grid point and handles the delete, rotate
 * and scale hotkeys. The pointer callbacks inherited from Controller (drag start, drag step, drag
 * end and click) then branch on the current edit layer. Depending on that layer they paint terrain
 * height, texture and water with a brush, move or scale zones and clouds, or place, box-select and
 * move soldiers and decorators. Every handler reads the pointer fields that Update writes, and
 * drag start records the origin that later drag steps and drag end compare against.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using ME.Utils;
using ME.Scene;
using ME.UI;
using FG.Schema.Types;

namespace ME.Entity
{
    /// <summary>
    /// Exposed to Lua through the LuaBind attribute. The public fields are editor settings read by
    /// the brush and placement code below, and the private fields carry pointer, drag and selection
    /// state from one frame to the next.
    /// </summary>
    [LuaInterface.LuaBind]
    public class EditorController : Controller
    {
        #region fields
        /// <summary>
        /// Only the r, g and b channels are written to tiles in WaterColor mode; alpha is not used
        /// there.
        /// </summary>
        public Color32 waterColor;
        /// <summary>
        /// x is the lowest and y the highest allowed terrain height; the TerrainHeight brush clamps
        /// every height it writes into this range.
        /// </summary>
        public Vector2 terrainHeightLimit = new Vector2(-10f, 10f);
        public EBarrierWriteMode barrierWriteMode;
        public int barrierWriteSize = 4;        
        /// <summary>
        /// Multiplier on the brush sample: it scales height and water-height steps, water-alpha
        /// steps (together with a factor of 50) and the pull toward topWaterHeight.
        /// </summary>
        public float brushIntensity = 2f;
        /// <summary>
        /// Footprint width in tiles. The brush loops run from -(brushSize/2) to brushSize/2 - 1
        /// after truncation, so 5 covers offsets -2..1, and a size below 2 covers no cells at all.
        /// </summary>
        public int brushSize = 5;
        /// <summary>
        /// Weight a cell keeps for its own value when blended with the mean of its eight
        /// neighbours; 0.98 keeps 98 percent of the cell and takes 2 percent from the
        /// neighbourhood.
        /// </summary>
        public float mix_fact = 0.98f;
        /// <summary>
        /// Compared by its integer value with the LeftShift state to decide whether the
        /// TerrainHeight brush raises or lowers.
        /// </summary>
        public ETerrainBrushMode terrainBrushMode;
        /// <summary>
        /// On a soldier click, Self maps to owner 0 and any other value maps to 1.
        /// </summary>
        public EPlayerAssign playerAssign;
        public bool isSave;
        /// <summary>
        /// Tile-set index painted by the TerrainTexture brush.
        /// </summary>
        public int tileSetIndex;
        /// <summary>
        /// Target level for WaterHeight painting while LeftControl is held; each brushed tile's
        /// water height moves toward it.
        /// </summary>
        public float topWaterHeight;
        /// <summary>
        /// When true, a WaterHeight drag started with LeftControl held recomputes topWaterHeight
        /// from the highest water under the brush.
        /// </summary>
        public bool autoTopWaterHeight = true;
        #endregion
        #region non-fields
        /// <summary>
        /// Taken from the scene in Awake and used for raycasts, coordinate conversion and rebuild
        /// notifications.
        /// </summary>
        private PlanetRepresent _repr;
        private EGenericEditMode _genericEditMode;
        /// <summary>
        /// Current selection. Only SelectEntity adds to it, and UnselectEntities empties it.
        /// </summary>
        private List<PlanetEntity> _selEntities = new List<PlanetEntity>();
        /// <summary>
        /// Set in every Update that runs; each pointer handler does nothing when the last raycast
        /// missed.
        /// </summary>
        private bool _isPointerValid;
        private int _tilePointerX;
        private int _tilePointerY;
        /// <summary>
        /// Raw hit point from RaycastEx, converted into _pointerWrap2d together with the triangle
        /// indices of the same hit.
        /// </summary>
        private Vector3 _pointerRp;
        /// <summary>
        /// Pointer on the wrapped 2D grid with y forced to 0. The brushes scale it by 0.25 to reach
        /// tile coordinates, while path-layer cells use it unscaled.
        /// </summary>
        private Vector3 _pointerWrap2d;
        /// <summary>
        /// Pointer from the previous valid frame; zone dragging moves or scales the zone by the
        /// difference between this and the current pointer.
        /// </summary>
        private Vector3 _pointerWrap2d_prev;
        private TerrainBrush _brush = new TerrainBrush();
        private ETerrainEditMode _terrainEditMode;
        /// <summary>
        /// Zone picked at drag start. _dragZoneScale, fixed at the same moment from LeftAlt,
        /// decides between scaling and moving for the whole drag.
        /// </summary>
        private PlanetZone _dragZone;
        private bool _dragZoneScale;
        /// <summary>
        /// Created lazily through the activator property and may stay null, which is why OnDestroy
        /// and OnDrawGizmos check it.
        /// </summary>
        private EntityActivator _entityActivator;
        private EPlanetEditLayer _editLayer;
        /// <summary>
        /// -1 means no path layer is chosen; the PathLayer brush paints only when the id is 0 or
        /// more.
        /// </summary>
        private Int32 _pathLayerId = -1;
        private PlanetCloud _selCloud;
        /// <summary>
        /// Set once a soldier or decorator drag leaves its start cell while nothing is selected and
        /// the activator is off; OnDragEnd then performs a box selection.
        /// </summary>
        private bool _isGroupSelecting;
        /// <summary>
        /// Grid origin of the drag, used for box selection. While a selection is being moved it
        /// advances every step, so each move is incremental.
        /// </summary>
        private Vector3 _oldWrap2d;
        /// <summary>
        /// Screen mouse position at drag start; DrawSelectionHint compares it with the current
        /// mouse to orient the box corners.
        /// </summary>
        private Vector3 _oldMousePos;
        /// <summary>
        /// Decal that shows the box being dragged. It is created on first need and hidden after a
        /// selection or an unselect.
        /// </summary>
        private PlanetDecal _selectorHint;
        private bool _showTerrain = true;
        #endregion
        #region properties
        public PlanetRepresent represent { get { return _repr; } }
        /// <summary>
        /// Switches only the terrain renderer, and only when the value actually changes.
        /// </summary>
        public bool showTerrain
        {
            get { return _showTerrain; }
            set
            {
                if (_showTerrain != value)
                {
                    _showTerrain = value;
                    _scene.represent.terrainNode.GetComponent<Renderer>().enabled = value;
                }
            }
        }

        /// <summary>
        /// Leaving PathLayer mode resets pathLayerId to -1 through its setter, which also pushes -1
        /// to the grid representation's visible layer.
        /// </summary>
        public ETerrainEditMode terrainEditMode
        {
            get
            {
                return _terrainEditMode;
            }
            set
            {
                if (_terrainEditMode != value)
                {
                    _terrainEditMode = value;
                    if (value != ETerrainEditMode.PathLayer)
                    {
                        pathLayerId = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to the inherited _gridRepresent; reads return 0 and writes are dropped while it
        /// is null.
        /// </summary>
        public float pathLayerOffset
        {
            get { return _gridRepresent != null ? _gridRepresent.layerOffset : 0; }
            set 
            {
                if (_gridRepresent != null)
                {
                    _gridRepresent.layerOffset = value;
                }
            }
        }

        /// <summary>
        /// A changed id is pushed to _gridRepresent.visibleLayerId when a grid representation
        /// exists; setting the current value changes nothing.
        /// </summary>
        public int pathLayerId
        {
            get { return _pathLayerId; }
            set
            {
                if (_pathLayerId != value)
                {
                    _pathLayerId = value;
                    if (_gridRepresent != null)
                    {
                        _gridRepresent.visibleLayerId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers see the selection directly and can
        /// change it.
        /// </summary>
        public List<PlanetEntity> selectedEntities { get { return _selEntities; } }
        public EGenericEditMode genericEditMode { get { return _genericEditMode; } set { _genericEditMode = value; } }
        public PlanetCloud selectedCloud { get { return _selCloud; } set { if (_selCloud != value) { _selCloud = value; } } }
        /// <summary>
        /// Every read creates the activator if none exists yet, including the Close calls made from
        /// UnselectEntities and from the editLayer setter.
        /// </summary>
        public EntityActivator activator
        {
            get
            {
                // should, only create this instance on demand. 
                // to avoid crashing process when using mobile device.
                if (_entityActivator == null)
                {
                    _entityActivator = new EntityActivator(_scene);
                }

                return _entityActivator;
            }
        }
        /// <summary>
        /// Both overloads move the activator to the representation's current wrapped position
        /// before replacing its content.
        /// </summary>
        public void SetActivator(SoldierData data, Int32 level)
        {
            activator.SetPosition2d(_repr.pos2dWrap);
            activator.Replace(data, level);
        }

        public void SetActivator(DecoratorData data)
        {
            activator.SetPosition2d(_repr.pos2dWrap);
            activator.Replace(data);
        }

        /// <summary>
        /// Leaving the Cloud layer sets isDown false on every cloud. Entering it sets isDown true
        /// and clears the cloud selection. Any real change of layer also ends with an empty entity
        /// selection and a closed activator.
        /// </summary>
        public EPlanetEditLayer editLayer 
        {
            get { return _editLayer; }
            set
            {
                if (_editLayer != value)
                {
                    // post-action one layer.
                    if (_editLayer == EPlanetEditLayer.Cloud)
                    {
                        _scene.atmosphere.ForEachCloud((PlanetCloud cloud) => { cloud.isDown = false; });
                    }

                    // pre-action other layer.
                    if (value == EPlanetEditLayer.Cloud)
                    {
                        _scene.atmosphere.ForEachCloud((PlanetCloud cloud) => { cloud.isDown = true; });
                        selectedCloud = null;
                    }

                    _editLayer = value;

                    UnselectEntities();
                    activator.Close();
                }
            }
        }
        #endregion

        #region Unity callbacks
        /// <summary>
        /// _repr is read by Update and by every handler, so it is cached from the scene here, after
        /// base Awake has run.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            _repr = _scene.represent;
        }
        protected override void Update()
        {
            base.Update();

            // Nothing runs without a camera or while touch input is frozen, including the hotkeys.
            if (_camera != null && !EventFallback.touchFrozen)
            {
                Ray mray;
                Int32 trix = 0, triy = 0;
                // The pointer counts as valid only if the camera yields a screen ray and that ray
                // hits the representation. On a miss the previous pointer values are kept.
                _isPointerValid = _camera.GetScreenPointRay(out mray) && _repr.RaycastEx(mray, ref _pointerRp, ref trix, ref triy);
                if (_isPointerValid)
                {
                    // Saved before being overwritten so that _OnTouchProcessZone can apply this
                    // frame's movement.
                    _pointerWrap2d_prev = _pointerWrap2d;

                    _pointerWrap2d = _repr.InversedTranslate(_pointerRp, trix, triy);
                    // The height component is dropped so that later grid math works on x and z
                    // only.
                    _pointerWrap2d.y = 0;
                }

// Delete acts once, on key release. Minus and Equals use GetKey and so repeat every frame while
// held, and only the first matching branch runs in a given frame.
if (UnityEngine.Input.GetKeyUp(KeyCode.Delete))
{
    DeleteSelectedEntities();
}

else if (UnityEngine.Input.GetKey(KeyCode.Minus))
{
    // Right Shift turns rotation into scaling. Minus scales down or rotates by -5 degrees, and
    // Equals scales up or rotates by +5 degrees, applied once per frame.
    if (UnityEngine.Input.GetKey(KeyCode.RightShift))
    {
        ScaleDownSelected();
    }
    else
    {
        LeftRotateSelected();
    }
}

else if (UnityEngine.Input.GetKey(KeyCode.Equals))
{
    if (UnityEngine.Input.GetKey(KeyCode.RightShift))
    {
        ScaleUpSelected();
    }
    else
    {
        RightRotateSelected();
    }
}
            }
        }
        /// <summary>
        /// Builds the box from the drag origin to the current pointer, returns its corners through
        /// the ref arguments and places the selection decal over it. Callers pass placeholder
        /// values that are always overwritten.
        /// </summary>
        private void DrawSelectionHint(ref Vector3 from, ref Vector3 to)
        {
            from = _oldWrap2d;
            to = _pointerWrap2d;

            Vector3 mpos = UnityEngine.Input.mousePosition;
            // The corners are reordered from the screen-space mouse movement since drag start.
            // Moving right and down swaps z, left and up swaps x, and left and down swaps both
            // corners. Right and up, or purely vertical movement, keeps them as they are.
            if ((mpos.x - _oldMousePos.x) > 0)
            {
                // increase
                if ((mpos.y - _oldMousePos.y) < 0)
                {
                    float tmp = from.z;
                    from.z = to.z;
                    to.z = tmp;
                }
            }
            else if ((mpos.x - _oldMousePos.x) < 0)
            {
                // decrease
                if ((mpos.y - _oldMousePos.y) > 0)
                {
                    float tmp = from.x;
                    from.x = to.x;
                    to.x = tmp;
                }
                else if ((mpos.y - _oldMousePos.y) < 0)
                {
                    Vector3 tmp = from;
                    from = to;
                    to = tmp;
                }
            }

            // Direction gives the grid difference from one corner to the other, and the centre is
            // from plus half of it. For example, from (0,0,0) with a difference of (8,0,4) puts
            // the centre at (4,0,2).
            Vector3 d = _scene.grid.Direction(from, to);
            Vector3 c = from + d * 0.5f;

            // Wrap2d of the difference gives the box extent. The decal is scaled to a quarter of
            // the absolute x and z, so an extent of 8 by 4 scales it to 2 by 1.
            Vector3 s = _scene.grid.Wrap2d(d);
            if (_selectorHint == null)
            {
                // Created once and then reused on later calls until HideDecal clears the
                // reference.
                _selectorHint = _scene.ShowDecal("editor_selection", uint.MaxValue, 1f, 1f);
            }

            _selectorHint.SetPosition2d(c);
            _selectorHint.SetScale(Mathf.Abs(s.x * 0.25f), 1, Mathf.Abs(s.z * 0.25f));
        }

        /// <summary>
        /// select all entities in region identified by points from and to.
        /// </summary>
        public void SelectEntity(Vector3 from, Vector3 to)
        {
            // deselect all selected entities.
            UnselectEntities();

            // Only the Soldier and Decorator layers are searched; on any other layer the call just
            // leaves the selection empty.
            if (_editLayer == EPlanetEditLayer.Soldier)
            {
                _scene.ForEachSoldier_unsafe((soldier) =>
                {
                    // ContainsPoint receives the corners in the order DrawSelectionHint produced
                    // when called from OnDragEnd.
                    if (_scene.grid.ContainsPoint(from, to, soldier.position2d))
                    {
                        SelectEntity(soldier);
                    }
                });
            }
            else if (_editLayer == EPlanetEditLayer.Decorator)
            {
                _scene.ForEachDecorator((decorator) => 
                {
                    if (_scene.grid.ContainsPoint(from, to, decorator.position2d))
                    {
                        SelectEntity(decorator);
                    }
                });
            }
        }

        /// <summary>
        /// Null is ignored, and each entity added is told to Twinkle.
        /// </summary>
        public void SelectEntity(PlanetEntity entity)
        {
            if (entity != null)
            {
                _selEntities.Add(entity);
                entity.Twinkle();
            }
        }

        public void UnselectEntities()
        {
            // The list is copied and cleared before Spark is called, so the selection is already
            // empty while those calls run; null entries are skipped.
            Int32 cnt = _selEntities.Count;
            if (cnt > 0)
            {
                PlanetEntity[] collt = new PlanetEntity[cnt];
                _selEntities.CopyTo(collt, 0);
                _selEntities.Clear();

                for (Int32 i = 0; i < cnt; i++)
                {
                    PlanetEntity e = collt[i];
                    if (e != null)
                    {
                        e.Spark();
                    }
                }
            }

            // HideDecal receives the field by reference.
            if (_selectorHint != null)
            {
                _scene.HideDecal(ref _selectorHint);
            }

            // activator should be closed whatever the condition is.
            activator.Close();
        }



        /// <summary>
        /// Goes through the editLayer setter, so each step runs its cloud and selection side
        /// effects. The cycle is None, Terrain, Soldier, Decorator, Zone, Cloud, Environment, Task
        /// and back to None; any other value is left unchanged.
        /// </summary>
        public void SwitchToNextLayer()
        {
            switch (editLayer)
            {
                case EPlanetEditLayer.None: editLayer = EPlanetEditLayer.Terrain; break;
                case EPlanetEditLayer.Terrain: editLayer = EPlanetEditLayer.Soldier; break;
                case EPlanetEditLayer.Soldier: editLayer = EPlanetEditLayer.Decorator; break;
                case EPlanetEditLayer.Decorator: editLayer = EPlanetEditLayer.Zone; break;
                case EPlanetEditLayer.Zone: editLayer = EPlanetEditLayer.Cloud; break;
                case EPlanetEditLayer.Cloud: editLayer = EPlanetEditLayer.Environment; break;
                case EPlanetEditLayer.Environment: editLayer = EPlanetEditLayer.Task; break;
                case EPlanetEditLayer.Task: editLayer = EPlanetEditLayer.None; break;
                default: break;
            }
        }

        /// <summary>
        /// Reads the field rather than the property, so teardown does not build an activator just
        /// to release it.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_entityActivator != null)
            {
                _entityActivator.Replace(null);
            }
        }

        /// <summary>
        /// Draws activator gizmos only when an activator has already been created.
        /// </summary>
        void OnDrawGizmos()
        {
            if (_entityActivator != null)
            {
                _entityActivator.OnDrawGizmos();
            }
        }
        #endregion

        #region event handlers
        /// <summary>
        /// called when dragging begin, which means on mouse left button is pressed on "Ground" layer.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnDragStart(PointerEventData eventData)
        {
            // Every branch requires a valid pointer. pointer_rp is the tile coordinate, which is
            // the wrapped point scaled by 0.25.
            if (_isPointerValid)
            {
                Vector3 pointer_rp = _pointerWrap2d * 0.25f;
                switch (_editLayer)
                {
                    case EPlanetEditLayer.Zone:
                        // LeftAlt is read only here, so pressing or releasing it during the drag
                        // does not switch between scaling and moving.
                        _dragZone = _scene.FindZone(_pointerWrap2d);
                        if (_dragZone != null)
                        {
                            if (Input.GetKey(KeyCode.LeftAlt))
                            {
                                _dragZoneScale = true;
                            }
                            else
                            {
                                _dragZoneScale = false;
                            }
                        }
                        break;

                    case EPlanetEditLayer.Cloud:
                        // Any pointer except the right mouse button picks the cloud under the
                        // pointer in Select mode, or clears the selected cloud in other modes.
                        if (eventData.pointerId != PointerInputModule.kMouseRightId)
                        {
                            if (_genericEditMode == EGenericEditMode.Select)
                            {
                                selectedCloud = _scene.atmosphere.GetCloudAt(_pointerWrap2d);
                            }
                            else
                            {
                                selectedCloud = null;
                            }
                        }
                        break;

                    case EPlanetEditLayer.Soldier:
                        if (eventData.pointerId == PointerInputModule.kMouseLeftId)
                        {
                            // The origin and the screen position are stored for box selection and
                            // for the incremental moves done in OnTouchProcess.
                            _oldWrap2d = _pointerWrap2d;
                            _oldMousePos = UnityEngine.Input.mousePosition;

                            // A single selected entity more than 8 grid units from the press point
                            // is dropped, so this drag starts a box selection instead of moving
                            // it. A selection that is nearby stays and will be dragged.
                            if (_selEntities.Count == 1
                                && _scene.grid.Distance(_selEntities[0].position2d, _pointerWrap2d) > 8f)
                            {
                                UnselectEntities();
                            }
                        }
                        break;

                    case EPlanetEditLayer.Decorator:
                        if (eventData.pointerId == PointerInputModule.kMouseLeftId)
                        {
                            _oldWrap2d = _pointerWrap2d;
                            _oldMousePos = UnityEngine.Input.mousePosition;

                            // Same rule as in the Soldier case, applied to decorators.
                            if (_selEntities.Count == 1
                                && _scene.grid.Distance(_selEntities[0].position2d, _pointerWrap2d) > 8f)
                            {
                                UnselectEntities();
                            }
                        }
                        break;

                    case EPlanetEditLayer.Terrain:
                        switch (_terrainEditMode)
                        {
                            case ETerrainEditMode.WaterHeight:
                                if (autoTopWaterHeight)
                                {
                                    PlanetGrid grid = _scene.grid;
                                    // Only with auto mode and LeftControl held, this scans the
                                    // brush footprint for the highest water height. It starts from
                                    // float.MinValue so the first sampled tile sets the value;
                                    // tiles at 0.5 and 1.2 give 1.2.
                                    Int32 b2 = (Int32)(brushSize * 0.5f);
                                    if (Input.GetKey(KeyCode.LeftControl))
                                    {
                                        topWaterHeight = float.MinValue;
                                        for (Int32 j = -b2; j < b2; j++)
                                        {
                                            for (Int32 i = -b2; i < b2; i++) 
                                            {
                                                if (TerrainBrush.CheckBrush(j, i, brushSize)) 
                                                    continue;
                                                PlanetTile ptile = grid.GetPlanetTile(pointer_rp.x + j, pointer_rp.z + i);
                                                if (ptile.waterHeight > topWaterHeight)
                                                {
                                                    topWaterHeight = ptile.waterHeight;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// called when dragging end, which means on mouse left button is released on "Ground" layer.
        /// </summary>
        /// <param name="eventData"></param>
        private void OnDragEnd(PointerEventData eventData)
        {
            if (_isPointerValid)
            {
                switch (_editLayer)
                {
                    case EPlanetEditLayer.Soldier:
                    case EPlanetEditLayer.Decorator:
                        if (eventData.pointerId == PointerInputModule.kMouseLeftId)
                        {
                            // A box selection happens only if OnTouchProcess flagged one, so a
                            // press and release inside the start cell selects nothing here.
                            if (_isGroupSelecting)
                            {
                                Vector3 from = Vector3.one;
                                Vector3 to = Vector3.one;
                                // DrawSelectionHint supplies the corners and moves the decal one
                                // last time before it is hidden.
                                DrawSelectionHint(ref from, ref to);
                                SelectEntity(from, to);

                                if (_selectorHint != null)
                                {
                                    _scene.HideDecal(ref _selectorHint);
                                }
                            }
                        }
                        break;
                }
            }
        }

        private void _OnTouchProcessZone()
        {
            if (_dragZone != null)
            {
                if (_dragZoneScale)
                {
                    // The delta is the pointer's movement since the previous frame. When scaling,
                    // the z component is negated, so a move toward larger z gives a negative
                    // second argument.
                    Vector3 delta = _pointerWrap2d - _pointerWrap2d_prev;
                    _dragZone.Scale(delta.x, -delta.z);
                }
                else
                {
                    Vector3 delta = _pointerWrap2d - _pointerWrap2d_prev;
                    _dragZone.Offset(delta.x, delta.z);
                }
            }
        }

        private void _OnTouchProcessTerrain()
        {
            // Applies one brush step of the current terrain mode around the pointer. Each mode
            // walks the same square of offsets and skips cells where CheckBrush returns true. All
            // modes except PathLayer then ask the represent to rebuild.
            Vector3 pointer_rp = _pointerWrap2d * 0.25f;
            switch (terrainEditMode)
            {
                case ETerrainEditMode.TerrainHeight:
                    PlanetGrid grid = _scene.grid;
                    Int32 b2 = (Int32)(brushSize * 0.5f);
                    if (!Input.GetKey(KeyCode.LeftControl))
                    {
                        // isIncrease holds when terrainBrushMode's integer value matches the
                        // LeftShift state: mode 0 raises without Shift and lowers with it, mode 1
                        // does the opposite. Holding LeftControl skips this pass and only smooths.
                        Boolean isIncrease = ((Int32)terrainBrushMode == (Input.GetKey(KeyCode.LeftShift) ? 1 : 0));
                        for (Int32 j = -b2; j < b2; j++)
                        {
                            for (Int32 i = -b2; i < b2; i++)
                            {
                                if (TerrainBrush.CheckBrush(j, i, brushSize))
                                    continue;
                                Int32 px = (Int32)pointer_rp.x + j;
                                Int32 pz = (Int32)pointer_rp.z + i;
                                float h0 = grid.ReadHeight(px, pz);
                                // nx and nz map each offset into brush space; with brushSize 5,
                                // offset -2 gives 0.1 and offset 1 gives 0.7.
                                float nx = (float)j / brushSize + 0.5f;
                                float nz = (float)i / brushSize + 0.5f;
                                if (isIncrease)
                                {
                                    h0 += _brush.Sample(nx, nz) * brushIntensity;
                                }
                                else
                                {
                                    h0 -= _brush.Sample(nx, nz) * brushIntensity;
                                }
                                // With limits (-10, 10), a height of 9.5 plus a 0.5 sample times
                                // intensity 2 reaches 10.5 and is written as 10.
                                if (h0 > terrainHeightLimit.y)
                                {
                                    h0 = terrainHeightLimit.y;
                                }
                                else if (h0 < terrainHeightLimit.x)
                                {
                                    h0 = terrainHeightLimit.x;
                                }
                                grid.WriteHeight(px, pz, h0);
                            }
                        }
                    }
                    // Smoothing pass: each cell blends its own height with the mean of its eight
                    // neighbours. With mix_fact 0.98, a height of 2 next to neighbours averaging 1
                    // becomes 1.98.
                    for (Int32 j = -b2; j < b2; j++)
                    {
                        for (Int32 i = -b2; i < b2; i++)
                        {
                            if (TerrainBrush.CheckBrush(j, i, brushSize))
                                continue;
                            Int32 px = (Int32)pointer_rp.x + j;
                            Int32 pz = (Int32)pointer_rp.z + i;
                            float h0 = grid.ReadHeight(px, pz);
                            float h1 = 0;

                            h1 += grid.ReadHeight(px - 1, pz - 1);
                            h1 += grid.ReadHeight(px, pz - 1);
                            h1 += grid.ReadHeight(px + 1, pz - 1);
                            h1 += grid.ReadHeight(px - 1, pz);
                            h1 += grid.ReadHeight(px + 1, pz);
                            h1 += grid.ReadHeight(px - 1, pz + 1);
                            h1 += grid.ReadHeight(px, pz + 1);
                            h1 += grid.ReadHeight(px + 1, pz + 1);
                            h1 /= 8;

                            // Results are written with WriteHeightCache while neighbours are still
                            // read with ReadHeight; the next pass then calls FlipHeightCache on
                            // exactly the same cells.
                            grid.WriteHeightCache(px, pz, h0 * mix_fact + h1 * (1f - mix_fact));
                        }
                    }

                    for (Int32 j = -b2; j < b2; j++)
                    {
                        for (Int32 i = -b2; i < b2; i++)
                        {
                            if (TerrainBrush.CheckBrush(j, i, brushSize))
                                continue;
                            Int32 px = (Int32)pointer_rp.x + j;
                            Int32 pz = (Int32)pointer_rp.z + i;
                            grid.FlipHeightCache(px, pz);
                        }
                    }

                    _repr.NotifyRebuildAll();
                    break;
                // Each brushed cell paints four tiles around one corner: the tile itself gets mask
                // 2, x-1 gets 1, z+1 gets 8, and x-1 with z+1 gets 4. Holding LeftShift passes
                // false as isWrite.
                case ETerrainEditMode.TerrainTexture:
                    Int32 tileTextureLayer = _repr.tileTextureLayer;
                    grid = _scene.grid;
                    Int32 bx = (Int32)(brushSize * 0.5f);
                    Boolean isWrite = !Input.GetKey(KeyCode.LeftShift);
                    TileSetManager tileSetManager = _repr.tileSetManager;

                    for (Int32 j = -bx; j < bx; j++)
                    {
                        for (Int32 i = -bx; i < bx; i++)
                        {
                            if (TerrainBrush.CheckBrush(j, i, brushSize))
                                continue;

                            Int32 ni = j;
                            Int32 nj = i;
                            PlanetTile target = grid.GetPlanetTile(pointer_rp.x - 1 + ni, pointer_rp.z + nj);
                            PlanetTile main = grid.GetPlanetTile(pointer_rp.x + ni, pointer_rp.z + nj);
                            PlanetTile o1 = grid.GetPlanetTile(pointer_rp.x - 1 + ni, pointer_rp.z + 1 + nj);
                            PlanetTile o2 = grid.GetPlanetTile(pointer_rp.x + ni, pointer_rp.z + 1 + nj);

                            main.SetTileMask(tileTextureLayer, tileSetIndex, 2, isWrite, tileSetManager);
                            target.SetTileMask(tileTextureLayer, tileSetIndex, 1, isWrite, tileSetManager);
                            o1.SetTileMask(tileTextureLayer, tileSetIndex, 4, isWrite, tileSetManager);
                            o2.SetTileMask(tileTextureLayer, tileSetIndex, 8, isWrite, tileSetManager);
                        }
                    }

                    _repr.NotifyRebuildAll();
                    break;

                // Writes waterColor's r, g and b to every brushed tile, with no falloff and no
                // intensity.
                case ETerrainEditMode.WaterColor:
                    grid = _scene.grid;
                    Int32 b3 = (Int32)(brushSize * 0.5f);

                    for (Int32 j = -b3; j < b3; j++)
                    {
                        for (Int32 i = -b3; i < b3; i++)
                        {
                            if (TerrainBrush.CheckBrush(j, i, brushSize))
                                continue;
                            float x = pointer_rp.x + j;
                            float z = pointer_rp.z + i;
                            PlanetTile target = grid.GetPlanetTile(x, z);
                            target.SetWater(waterColor.r, waterColor.g, waterColor.b);
                        }
                    }
                    _repr.NotifyRebuildAll();
                    break;

                case ETerrainEditMode.WaterAlpha:
                    grid = _scene.grid;
                    Int32 b4 = (Int32)(brushSize * 0.5f);
                    // Holding LeftShift adds alpha; otherwise alpha is subtracted.
                    Boolean isAlpha = Input.GetKey(KeyCode.LeftShift);

                    for (Int32 j = -b4; j < b4; j++)
                    {
                        for (Int32 i = -b4; i < b4; i++)
                        {
                            if (TerrainBrush.CheckBrush(j, i, brushSize))
                                continue;
                            float nx = (float)j / brushSize + 0.5f;
                            float nz = (float)i / brushSize + 0.5f;
                            float x = pointer_rp.x + j;
                            float z = pointer_rp.z + i;
                            PlanetTile target = grid.GetPlanetTile(pointer_rp.x + j, pointer_rp.z + i);
                            // The amount blends the brush value with the integer mean of the eight
                            // neighbours' alpha. A sample of 0.5 and intensity 2 give a = 50; a
                            // neighbour mean of 100 with mix_fact 0.98 then gives 49 + 2 = 51,
                            // truncated to an Int32.
                            float a = _brush.Sample(nx, nz) * 50 * brushIntensity;
                            Int32 tmp = 0;
                            tmp += grid.GetPlanetTile(x - 1, z - 1).GetWaterAlpha();
                            tmp += grid.GetPlanetTile(x, z - 1).GetWaterAlpha();
                            tmp += grid.GetPlanetTile(x + 1, z - 1).GetWaterAlpha();
                            tmp += grid.GetPlanetTile(x - 1, z).GetWaterAlpha();
                            tmp += grid.GetPlanetTile(x + 1, z).GetWaterAlpha();
                            tmp += grid.GetPlanetTile(x - 1, z + 1).GetWaterAlpha();
                            tmp += grid.GetPlanetTile(x, z + 1).GetWaterAlpha();
                            tmp += grid.GetPlanetTile(x + 1, z + 1).GetWaterAlpha();

                            // Integer division truncates the neighbour mean, so a sum of 805 gives
                            // 100.
                            tmp /= 8;
                            if (isAlpha)
                            {
                                target.AddWaterAlpha((Int32)(a * mix_fact + tmp * (1f - mix_fact)));
                            }
                            else
                            {
                                target.AddWaterAlpha(-(Int32)(a * mix_fact + tmp * (1f - mix_fact)));
                            }
                        }
                    }
                    _repr.NotifyRebuildAll();
                    break;

                case ETerrainEditMode.WaterHeight:
                    grid = _scene.grid;
                    Int32 b5 = (Int32)(brushSize * 0.5f);

                    // With LeftControl held, each tile moves toward topWaterHeight by the fraction
                    // sample times intensity. A sample of 0.25 and intensity 2 move a height of 1
                    // halfway to a target of 3, giving 2.
                    if (Input.GetKey(KeyCode.LeftControl))
                    {
                        for (Int32 j = -b5; j < b5; j++)
                        {
                            for (Int32 i = -b5; i < b5; i++)
                            {
                                if (TerrainBrush.CheckBrush(j, i, brushSize)) 
                                    continue;
                                float nx = (float)j / brushSize + 0.5f;
                                float nz = (float)i / brushSize + 0.5f;
                                PlanetTile target = grid.GetPlanetTile(pointer_rp.x + j, pointer_rp.z + i);
                                target.waterHeight += _brush.Sample(nx, nz) * 
                                    (topWaterHeight - target.waterHeight) * brushIntensity;
                            }
                        }
                    }
                    else
                    {
                        // Without LeftControl, holding LeftShift lowers the water height and not
                        // holding it raises it, each time by sample times intensity.
                        Boolean isIncrease = !Input.GetKey(KeyCode.LeftShift);

                        for (Int32 j = -b5; j < b5; j++)
                        {
                            for (Int32 i = -b5; i < b5; i++)
                            {
                                if (TerrainBrush.CheckBrush(j, i, brushSize)) 
                                    continue;
                                Int32 ni = j;
                                Int32 nj = i;
                                float nx = (float)j / brushSize + 0.5f;
                                float nz = (float)i / brushSize + 0.5f;
                                PlanetTile target = grid.GetPlanetTile(pointer_rp.x + ni, pointer_rp.z + nj);
                                if (isIncrease)
                                {
                                    target.waterHeight += _brush.Sample(nx, nz) * brushIntensity;
                                }
                                else
                                {
                                    target.waterHeight -= _brush.Sample(nx, nz) * brushIntensity;
                                }
                            }
                        }
                    }

                    _repr.NotifyRebuildAll();
                    break;

                // Sets grid cells to the chosen layer id. Cells are indexed with the unscaled
                // wrapped pointer rather than pointer_rp, and no rebuild is requested.
                case ETerrainEditMode.PathLayer:
                    if (pathLayerId >= 0)
                    {
                        grid = _scene.grid;
                        Int32 b6 = (Int32)(brushSize * 0.5f);

                        for (Int32 j = -b6; j < b6; j++)
                        {
                            for (Int32 i = -b6; i < b6; i++)
                            {
                                if (TerrainBrush.CheckBrush(j, i, brushSize)) 
                                    continue;
                                Int32 ni = j;
                                Int32 nj = i;
                                PlanetCell cell = grid.GetPlanetCell((Int32)_pointerWrap2d.x + ni, (Int32)_pointerWrap2d.z + nj);
                                cell.layerId = pathLayerId;
                            }
                        }
                    }
                    break;
            }
        }

        private void OnTouchProcess()
        {
            if (_isPointerValid)
            {
                switch (_editLayer)
                {
                    case EPlanetEditLayer.Zone:
                        _OnTouchProcessZone();
                        break;
                    case EPlanetEditLayer.Cloud:
                        if (_selCloud != null)
                        {
                            // The selected cloud follows the pointer in x and z but keeps its own
                            // height.
                            _selCloud.position2d = new Vector3(
                                _pointerWrap2d.x, _selCloud.height, _pointerWrap2d.z);
                        }
                        break;
                    case EPlanetEditLayer.Decorator:
                        // While the activator is enabled, every drag step randomises it and places
                        // a new decorator at the pointer, so dragging scatters decorators along
                        // the path.
                        if (activator.enabled)
                        {
                            _isGroupSelecting = false;
                            activator.SetPosition2d(_pointerWrap2d);
                            activator.SetRandom();
                            activator.Create(-1);
                        }
                        else if (_selEntities.Count > 0)
                        {
                            _isGroupSelecting = false;
                            // Each selected entity moves by the grid direction from the stored
                            // origin to the pointer. The origin then advances, so the next step
                            // moves only by the new difference.
                            for (Int32 i = 0; i < _selEntities.Count; i++)
                            {
                                PlanetEntity entity = _selEntities[i];
                                Vector3 move = _scene.grid.Direction(_oldWrap2d, _pointerWrap2d);
                                entity.SetPosition2d(entity.position2d + move);
                            }
                            _oldWrap2d = _pointerWrap2d;
                        }
                        else if ((Int32)_oldWrap2d.x != (Int32)_pointerWrap2d.x
                            || (Int32)_oldWrap2d.z != (Int32)_pointerWrap2d.z)
                        {
                            // Reached with nothing selected once the pointer has left the drag
                            // start's integer cell: the box hint is drawn and OnDragEnd will
                            // perform the selection.
                            Vector3 from = Vector3.one;
                            Vector3 to = Vector3.one;
                            DrawSelectionHint(ref from, ref to);
                            _isGroupSelecting = true;
                        }
                        break;

                    case EPlanetEditLayer.Soldier:
                        // Unlike the decorator case, an enabled soldier activator only follows the
                        // pointer; soldiers are placed on click.
                        if (activator.enabled)
                        {
                            _isGroupSelecting = false;
                            activator.SetPosition2d(_pointerWrap2d);
                        }
                        else if (_selEntities.Count > 0)
                        {
                            _isGroupSelecting = false;
                            for (Int32 i = 0; i < _selEntities.Count; i++)
                            {
                                PlanetEntity entity = _selEntities[i];
                                Vector3 move = _scene.grid.Direction(_oldWrap2d, _pointerWrap2d);
                                entity.SetPosition2d(entity.position2d + move);
                            }
                            _oldWrap2d = _pointerWrap2d;
                        }
                        else if ((Int32)_oldWrap2d.x != (Int32)_pointerWrap2d.x 
                            || (Int32)_oldWrap2d.z != (Int32)_pointerWrap2d.z)
                        {
                            Vector3 from = Vector3.one;
                            Vector3 to = Vector3.one;
                            DrawSelectionHint(ref from, ref to);
                            _isGroupSelecting = true;
                        }
                        break;

                    case EPlanetEditLayer.Terrain:
                        _OnTouchProcessTerrain();
                        break;

                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// Right-button drags return false without processing; any other pointer runs one edit step
        /// and returns true.
        /// </summary>
        protected override Boolean OnDragProcess(PointerEventData eventData)
        {
            if (eventData.pointerId == PointerInputModule.kMouseRightId)
            {
                return false;
            }
            else
            {
                OnTouchProcess();
                return true;
            }
        }
        #endregion

        #region actions
        /// <summary>
        /// Clears the cloud selection first when it refers to the cloud being removed.
        /// </summary>
        public void DeleteCloud(PlanetCloud cloud)
        {
            if (selectedCloud == cloud)
            {
                selectedCloud = null;
            }
            _scene.atmosphere.DeleteCloud(cloud);
        }
        public void DeleteSelectedEntities()
        {
            // The selection is copied before UnselectEntities empties it. Only entities whose
            // IsActived returns true are destroyed, and they are destroyed immediately.
            Int32 N = _selEntities.Count;
            if (N > 0)
            {
                PlanetEntity[] tmp = new PlanetEntity[N];
                _selEntities.CopyTo(tmp, 0);
                UnselectEntities();

                for (Int32 i = 0; i < N; i++)
                {
                    PlanetEntity e = tmp[i];
                    if (e.IsActived())
                    {
                        UnityEngine.Object.DestroyImmediate(e.gameObject);
                    }
                }
            }
        }
        /// <summary>
        /// Each call changes every selected entity's scale by 0.1, as ScaleUpSelected does the
        /// other way; Update calls them every frame while the key is held.
        /// </summary>
        public void ScaleDownSelected()
        {
            Int32 n = _selEntities.Count;
            for (Int32 i = 0; i < n; i++)
            {
                PlanetEntity entity = _selEntities[i];
                if (entity != null)
                {
                    entity.SetScale(entity.scale - 0.1f);
                }
            }
        }
        public void ScaleUpSelected()
        {
            Int32 n = _selEntities.Count;
            for (Int32 i = 0; i < n; i++)
            {
                PlanetEntity entity = _selEntities[i];
                if (entity != null)
                {
                    entity.SetScale(entity.scale + 0.1f);
                }
            }
        }
        /// <summary>
        /// Turns each selected entity's forward vector by 5 degrees about the vertical axis: -5
        /// here and +5 in RightRotateSelected.
        /// </summary>
        public void LeftRotateSelected()
        {
            Int32 n = _selEntities.Count;
            for (Int32 i = 0; i < n; i++)
            {
                PlanetEntity entity = _selEntities[i];
                if (entity != null)
                {
                    entity.SetForward(Quaternion.Euler(0, -5, 0) * entity.forward, true);
                }
            }
        }
        public void RightRotateSelected()
        {
            Int32 n = _selEntities.Count;
            for (Int32 i = 0; i < n; i++)
            {
                PlanetEntity entity = _selEntities[i];
                if (entity != null)
                {
                    entity.SetForward(Quaternion.Euler(0, 5, 0) * entity.forward, true);
                }
            }
        }


        /// <summary>
        /// Clicks require a valid pointer. Buttons other than the right button edit the current
        /// layer; the right button closes the activator and clears the selection on the soldier and
        /// decorator layers.
        /// </summary>
        protected override void OnPlayerClick(PointerEventData eventData, Vector3 wrap2d, Vector3 pos3d)
        {
            if (_isPointerValid)
            {
                if (eventData.pointerId != PointerInputModule.kMouseRightId)
                {
                    switch (_editLayer)
                    {
                        case EPlanetEditLayer.Terrain:
                            // A terrain click applies a single brush step, the same as one drag
                            // step.
                            OnTouchProcess();
                            break;
                        case EPlanetEditLayer.Soldier:
                            if (activator.enabled)
                            {
                                // Places the activator's soldier with owner 0 for Self and 1
                                // otherwise, passing isSave through.
                                activator.Create(playerAssign == EPlayerAssign.Self ? 0 : 1, isSave);
                            }
                            else
                            {
                                // With the activator off, a click replaces the selection with the
                                // soldier found within 8 units of the pointer, or with nothing if
                                // none is found.
                                UnselectEntities();
                                PlanetSoldier soldier = _scene.FindSoldier(_pointerWrap2d, 8f, null);
                                if (soldier != null)
                                {
                                    SelectEntity(soldier);
                                }
                            }
                            break;
                        case EPlanetEditLayer.Decorator:
                            if (activator.enabled)
                            {
                                activator.Create(-1);
                            }
                            else
                            {
                                UnselectEntities();
                                PlanetDecorator decorator = _scene.FindDecorator(_pointerWrap2d, 8f);
                                if (decorator != null)
                                {
                                    SelectEntity(decorator);
                                }
                            }
                            break;
                        case EPlanetEditLayer.Cloud:
                            if (_genericEditMode == EGenericEditMode.Select)
                            {
                                selectedCloud = _scene.atmosphere.GetCloudAt(_pointerWrap2d);
                            }
                            else if (_genericEditMode == EGenericEditMode.Add)
                            {
                                // Add mode creates a cloud at the pointer with a random height
                                // from 3 to 6 and a random x component from -0.1 to 0.1 in the
                                // second vector. Random.Range with Int32 bounds never returns
                                // Int32.MaxValue.
                                PlanetCloud c = _scene.atmosphere.NewCloud(new Vector3(_pointerWrap2d.x, UnityEngine.Random.Range(3f, 6f), _pointerWrap2d.z),
                                    new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), 0, 0f), UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue), false);
                                // New clouds get isDown set true, matching what entering the Cloud
                                // layer does to existing clouds.
                                c.isDown = true;
                            }
                            break;
                    }
                }
                else
                {
                    switch (_editLayer)
                    {
                        case EPlanetEditLayer.Soldier:
                        case EPlanetEditLayer.Decorator:
                            activator.Close();
                            UnselectEntities();
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
