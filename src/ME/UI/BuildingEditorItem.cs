/*
 * Shows one stack of identical soldiers in a scrolling editor list and lets the user drag the top
 * soldier out onto the planet scene. Soldiers added to the stack are hidden and tagged Recycled,
 * and the last one in soldierList drives the 3D preview, level and name. A mostly vertical drag
 * picks the soldier up through the HomeEditorController and moves it with the scene picker while
 * dragging. On release the soldier is either placed and popped from the stack, or returned to the
 * hidden, Recycled state; a mostly horizontal drag is forwarded to the ScrollRect.
 * SetEditorItemInfo must run before any drag, since it fetches the controller and scene the drag
 * handlers use.
 */
using ME.Media.Actor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Type = System.Type;
using ME.Media.Fx;
using ME.Entity;
using ME.Scene;


namespace ME.UI
{
    public class BuildingEditorItem : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Raised with a null EventArgs after a placement empties the stack, so the owner can react
        /// to this item having no soldiers left.
        /// </summary>
        public System.EventHandler putDownHandle;
        /// <summary>
        /// Raised with a null EventArgs when a vertical drag starts picking up a soldier.
        /// </summary>
        public System.EventHandler pickUpHandle;
        public ScrollRect scorllRect;
        public Transform actorParent;
        public Text level;
        public Text number;
        public Text soldierName;
        public GameObject nameGo;
        public RectTransform actorGo;
        public Toggle toggle;
        /// <summary>
        /// Stack of hidden, Recycled soldiers; the last node is the one shown and dragged, and the
        /// first is used to match newcomers in CheckSoldierCanJoinIn.
        /// </summary>
        public LinkedList<PlanetSoldier> soldierList = new LinkedList<PlanetSoldier>();

        public GameObject tipsGo;

        private ActorProxy _actorProxy;

        /// <summary>
        /// isDrag marks a drag this item owns rather than the ScrollRect; isCreat is set on drag
        /// start and cleared by the first OnDrag, which either creates or refuses the pickup;
        /// _pointScene turns on pointer-following once the soldier is picked.
        /// </summary>
        private bool           isDrag;
        private bool           isCreat;
        private bool           _pointScene;
        private HomeEditorController homeController;
        private PlanetScene _scene;
        private UguiTweenPosition actorTween; 
        void Start()
        {
            actorTween = actorGo.GetComponent<UguiTweenPosition>();
        }

        public void SetEditorItemInfo(PlanetSoldier soldier)
        {
            AddSoldierToList(soldier);

            SetSoldierInfo();
        }

        /// <summary>
        /// Rebuilds the preview from the last soldier, destroying any earlier preview first so only
        /// one actor stays under actorParent. A scale2d of 0 falls back to 1. The count text is
        /// cleared here and is only filled once the stack changes.
        /// </summary>
        private void SetSoldierInfo()
        {
            if(_actorProxy != null)
            {
                Object.DestroyImmediate(_actorProxy.gameObject);
            }  

            var actorData = soldierList.Last.Value.data.GetActorData(soldierList.Last.Value.level);
            _actorProxy = ActorProxyUtils.Create(actorData);
            ActorHelper.ReplaceShaders(_actorProxy);
            _actorProxy.AddFilter(new ParticleSystemFilter(50));

            _actorProxy.localPosition = actorData.positionOffset;
            _actorProxy.localRotation = Quaternion.Euler(new Vector3(350, 50, 350));
            _actorProxy.layerName = "UI";
            _actorProxy.scale = actorData.scale2d != 0f ? actorData.scale2d : 1f;

            var t = _actorProxy.transform;
            t.parent = actorParent;
            t.localScale = new Vector3(50f, 50f, 0.5f);
            t.localPosition = new Vector3(0f, -56f, -3f);
            _actorProxy.enabled = true;

            level.text = "Lv" + soldierList.Last.Value.level.ToString();
            number.text = string.Empty;
            soldierName.text = Strings.GetSoldierVars(soldierList.Last.Value.data.id, "text");

            // These references are only set here, so the drag handlers depend on this method
            // having run.
            homeController = GameStory.GetController<HomeEditorController>();
            _scene = GameStory.GetScene();
        }

        /// <summary>
        /// Shows the name when on, and slides the actor between y -60 and -30 in the matching
        /// direction, restarting the tween from its beginning each time.
        /// </summary>
        public void OnToggleValueChange(Toggle toggle)
        {
            var on = toggle.isOn; 
            nameGo.SetActive(on);
            actorTween.from = on ? new Vector3(0f, -60f, 0f) : new Vector3(0f, -30f, 0f);
            actorTween.to = on ? new Vector3(0f, -30f, 0f) : new Vector3(0f, -60f, 0f);
            actorTween.ResetToBeginning();
            actorTween.PlayForward();
        }

        /// <summary>
        /// Example: a delta of (4, 3) gives 4 &lt;= 6 and picks the soldier up; a delta of (10, 3)
        /// gives 10 &gt; 6 and scrolls the list instead.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (Mathf.Abs(eventData.delta.x) <= Mathf.Abs(eventData.delta.y) * 2)
            {
                toggle.isOn = true;
                OnToggleValueChange(toggle);

                isDrag = true;

                isCreat = true;

                _pointScene = false;

                // Any soldier the controller currently holds is put back before this one is
                // picked.
                homeController.PutBack(true);

                if (pickUpHandle != null)
                {
                    pickUpHandle(this, null);
                }
            }
            else
            {
                scorllRect.OnBeginDrag(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (isDrag)
            {

                // Runs only on the first drag frame. A non-home soldier is refused while the home
                // soldier is Recycled; isDrag stays true, so OnEndDrag still runs, but _pointScene
                // stays false and the pointer is not followed.
                if (isCreat && soldierList.Last.Value.kind != ESoldierKind.Home)
                {
                    var home = homeController.player.FindSoldierByKind(ESoldierKind.Home);
                    if ((home.tags & ESoldierTags.Recycled) != 0)
                    {
                        Messages.Show(Localization.StringProvider.LoadString("ui", "家园.编辑", "@请先创建主基地"));
                        isCreat = false;
                    }
                }
               
               
                if (isCreat)
                {
                    // The soldier is made visible and tagged NoSyncPos before the controller picks
                    // it, and the tips stay hidden for the rest of the drag.
                    soldierList.Last.Value.Show();
                    soldierList.Last.Value.SetSoldierTags(ESoldierTags.NoSyncPos);
                    homeController.Pick(soldierList.Last.Value);                    
                    _pointScene = true;
                    isCreat = false;

                    tipsGo.SetActive(false);
                }

                // Each frame casts the pointer ray against the scene representation, then converts
                // the hit point and cell indices i, j back to a planet position for the picker. A
                // miss leaves the picker where it was.
                if (_pointScene)
                {
                    Vector3 clockpoint = Vector3.zero;
                    var represent = _scene.represent;
                    Ray ray;
                    int i = 0, j = 0;

                    if (_scene.planetCamera.GetScreenPointRay(out ray))
                    {
                        if (represent.RaycastEx(ray, ref clockpoint, ref i, ref j))
                        {
                            var pos = represent.InversedTranslate(clockpoint, i, j);
                            _scene.picker.SetPosition(pos, _scene.planetArea);
                        }
                    }
                }
                
            }
            else
            {
                scorllRect.OnDrag(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (isDrag)
            {
                isDrag = false;
                // The picker's target decides what is placed. With no target the drag ends without
                // touching the tips or the stack.
                var soldier = _scene.picker.target;
                if (soldier == null)
                {
                    return;
                }
                tipsGo.SetActive(true);
                // On a valid spot the soldier is put down, loses Recycled and leaves the stack;
                // for example, three soldiers become "x2".
                if (_scene.picker.isAvailable)
                {
                    homeController.Put();

                    soldier.ClearSoldierTags(ESoldierTags.Recycled);

                    soldierList.RemoveLast();
                    number.text = "x" + soldierList.Count.ToString();

                    if (soldierList.Count == 0)
                    {
                        if (putDownHandle != null)
                        {
                            putDownHandle(this, null);
                        }
                    }
                }
                else
                {
                    // On an invalid spot the soldier stays in the stack and goes back to hidden
                    // and Recycled, the same state AddSoldierToList gives.
                    Messages.Show(Localization.StringProvider.LoadString("ui", "家园.编辑", "@请放置合法区域"));
                    homeController.PutBack(true);
                    soldier.Hide();
                    soldier.SetSoldierTags(ESoldierTags.Recycled);
                }
            }
            else
            {
                scorllRect.OnEndDrag(eventData);
            }
        }

        public bool CheckSoldierInList(PlanetSoldier soldier)
        {
            if (soldierList.Contains(soldier))
            {
                return true;
            }

            return false;
        }

        //将小格中剩下的士兵加到列表后边
        public bool CheckSoldierCanJoinIn(PlanetSoldier soldier)
        {
            // A soldier joins only if its data id and level match the first soldier. The list must
            // hold at least one soldier here, since First.Value is read.
            if (soldierList.First.Value.data.id == soldier.data.id && soldierList.First.Value.level == soldier.level)
            {
                AddSoldierToList(soldier);
                number.text = "x" + soldierList.Count.ToString();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Every soldier entering the stack is hidden and tagged Recycled, so it stays off the
        /// scene until it is dragged out.
        /// </summary>
        private void AddSoldierToList(PlanetSoldier soldier)
        {
            soldierList.AddLast(soldier);
            soldier.Hide();
            soldier.SetSoldierTags(ESoldierTags.Recycled);
        }
    }
}
