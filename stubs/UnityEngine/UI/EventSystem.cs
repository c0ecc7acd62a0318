// Stand-in for UnityEngine.EventSystems' EventSystem with a mouse pointer driven by the start program (engine not available here).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Selection, raycasts against the UI Graphics and the pointer. Unity's input module is replaced
    /// by Click and Drag, which the start program calls with the objects its commands name: they
    /// send the same events, in the same order, as a mouse press and release (or press, move and
    /// release) over those objects.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;
        private PointerEventData m_Pointer;

        public int pixelDragThreshold = 10;

        /// <summary>
        /// The first active and enabled EventSystem. When the scenes hold none at all (not even a
        /// disabled one), one is made on a new object "EventSystem", so UI built without it still
        /// answers; a disabled one is respected (null, as in Unity).
        /// </summary>
        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                foreach (var system in s_Systems)
                {
                    if (system.isActiveAndEnabled)
                    {
                        return system;
                    }
                }
                if (s_Systems.Count == 0)
                {
                    var made = new GameObject("EventSystem").AddComponent<EventSystem>();
                    Register(made);
                    return made;
                }
                return null;
            }
        }

        private static void Register(EventSystem system)
        {
            if (!s_Systems.Contains(system))
            {
                s_Systems.Add(system);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            Register(this);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Register(this);
        }

        protected override void OnDestroy()
        {
            s_Systems.Remove(this);
            base.OnDestroy();
        }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        internal bool alreadySelecting { get { return m_SelectionGuard; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        private void SetSelectedGameObject(GameObject selected, BaseEventData data)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == m_CurrentSelected)
            {
                return;
            }
            m_SelectionGuard = true;
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, data, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }

        // As the input module does every frame: the selected object gets OnUpdateSelected.
        protected virtual void Update()
        {
            if (current != this || m_CurrentSelected == null)
            {
                return;
            }
            ExecuteEvents.Execute(m_CurrentSelected, new BaseEventData(this), ExecuteEvents.updateSelectedHandler);
        }

        /// <summary>True when the mouse position (Input.mousePosition) is over a raycast-target Graphic.</summary>
        public bool IsPointerOverGameObject()
        {
            var data = new PointerEventData(this) { position = Input.mousePosition };
            var results = new List<RaycastResult>();
            RaycastAll(data, results);
            return results.Count > 0;
        }

        /// <summary>
        /// Every active, enabled Graphic with raycastTarget whose rect contains the position, top
        /// first: screen-space canvases (higher sortingOrder first, then the later-drawn graphic,
        /// i.e. later in the hierarchy), then world-space canvases seen by their camera (nearest
        /// first). Screen-space canvases are in pixels (world units = pixels).
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var roots = new List<GameObject>(GameObject.AllRoots);
            var hits = new List<(RaycastResult result, bool world, int sorting, List<int> order)>();
            foreach (var graphic in Object.FindObjectsOfType<Graphic>())
            {
                if (graphic == null || !graphic.isActiveAndEnabled || !graphic.raycastTarget)
                {
                    continue;
                }
                RectTransform rt = graphic.rectTransform;
                if (rt == null)
                {
                    continue;
                }
                Canvas canvas = graphic.FindCanvas();
                Canvas root = canvas != null ? canvas.rootCanvas : null;
                if (root != null)
                {
                    root.DriveRect();
                }
                bool world = root != null && root.renderMode == RenderMode.WorldSpace;
                Camera cam = null;
                if (world)
                {
                    cam = root.worldCamera != null ? root.worldCamera : Camera.main;
                    if (cam == null)
                    {
                        continue;
                    }
                }
                Vector3 point;
                if (!RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, cam, out point))
                {
                    continue;
                }
                if (!rt.rect.Contains((Vector2)rt.InverseTransformPoint(point)))
                {
                    continue;
                }
                var result = new RaycastResult
                {
                    gameObject = graphic.gameObject,
                    worldPosition = point,
                    distance = cam != null ? Vector3.Distance(cam.transform.position, point) : 0f,
                    eventCamera = cam
                };
                hits.Add((result, world, root != null ? root.sortingOrder : 0, DrawOrder(graphic.transform, roots)));
            }
            hits.Sort((a, b) =>
            {
                if (a.world != b.world)
                {
                    return a.world ? 1 : -1;
                }
                if (a.world && a.result.distance != b.result.distance)
                {
                    return a.result.distance.CompareTo(b.result.distance);
                }
                if (a.sorting != b.sorting)
                {
                    return b.sorting.CompareTo(a.sorting);
                }
                return CompareOrder(b.order, a.order);
            });
            foreach (var hit in hits)
            {
                raycastResults.Add(hit.result);
            }
        }

        // Sibling indices from the root down: a later path is drawn later, hence on top.
        private static List<int> DrawOrder(Transform t, List<GameObject> roots)
        {
            var path = new List<int>();
            for (; t != null; t = t.parent)
            {
                path.Insert(0, t.parent != null ? t.GetSiblingIndex() : roots.IndexOf(t.gameObject));
            }
            return path;
        }

        private static int CompareOrder(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
            {
                if (a[i] != b[i])
                {
                    return a[i].CompareTo(b[i]);
                }
            }
            return a.Count.CompareTo(b.Count);
        }

        // ---- The pointer, driven by the start program ----

        private PointerEventData Pointer
        {
            get
            {
                if (m_Pointer == null)
                {
                    m_Pointer = new PointerEventData(this);
                }
                m_Pointer.Reset();
                return m_Pointer;
            }
        }

        /// <summary>Where an object shows on the screen: its rect's centre, or its position seen by the main camera.</summary>
        public static Vector2 ScreenPointOf(GameObject go)
        {
            var rt = go.transform as RectTransform;
            if (rt != null)
            {
                Vector3 centre = rt.TransformPoint((Vector3)rt.rect.center);
                Canvas canvas = go.GetComponentInParent<Canvas>();
                Canvas root = canvas != null ? canvas.rootCanvas : null;
                if (root == null || root.renderMode != RenderMode.WorldSpace)
                {
                    return centre;
                }
                Camera worldCam = root.worldCamera != null ? root.worldCamera : Camera.main;
                return worldCam != null ? (Vector2)worldCam.WorldToScreenPoint(centre) : (Vector2)centre;
            }
            Camera cam = Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : (Vector2)go.transform.position;
        }

        private static RaycastResult HitOn(GameObject go, List<RaycastResult> hits)
        {
            foreach (var hit in hits)
            {
                for (Transform t = hit.gameObject.transform; t != null; t = t.parent)
                {
                    if (t.gameObject == go)
                    {
                        return hit;
                    }
                }
            }
            return new RaycastResult { gameObject = go, worldPosition = go.transform.position };
        }

        private void MoveTo(PointerEventData data, Vector2 position, RaycastResult hit)
        {
            data.delta = position - data.position;
            data.position = position;
            data.pointerCurrentRaycast = hit;
            HandlePointerExitAndEnter(data, hit.gameObject);
        }

        // Exit to the old hover chain and enter to the new one, below their common ancestor.
        private void HandlePointerExitAndEnter(PointerEventData data, GameObject newEnter)
        {
            if (newEnter == null || data.pointerEnter == null)
            {
                foreach (var go in data.hovered.ToArray())
                {
                    ExecuteEvents.Execute(go, data, ExecuteEvents.pointerExitHandler);
                }
                data.hovered.Clear();
                if (newEnter == null)
                {
                    data.pointerEnter = null;
                    return;
                }
            }
            if (data.pointerEnter == newEnter && newEnter != null)
            {
                return;
            }
            Transform common = null;
            for (Transform t = data.pointerEnter != null ? data.pointerEnter.transform : null; t != null && common == null; t = t.parent)
            {
                for (Transform n = newEnter.transform; n != null; n = n.parent)
                {
                    if (n == t)
                    {
                        common = t;
                        break;
                    }
                }
            }
            for (Transform t = data.pointerEnter != null ? data.pointerEnter.transform : null; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                data.hovered.Remove(t.gameObject);
            }
            data.pointerEnter = newEnter;
            for (Transform t = newEnter.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(t.gameObject);
            }
        }

        private void Press(PointerEventData data, GameObject target)
        {
            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.useDragThreshold = true;
            data.button = PointerEventData.InputButton.Left;
            data.pressPosition = data.position;
            data.pointerPressRaycast = data.pointerCurrentRaycast;

            if (ExecuteEvents.GetEventHandler<ISelectHandler>(target) != m_CurrentSelected)
            {
                SetSelectedGameObject(null, data);
            }
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            }
            data.clickCount = 1;
            data.pointerPress = pressed;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            if (data.pointerDrag != null)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            }
        }

        private void DragStep(PointerEventData data)
        {
            if (data.pointerDrag == null)
            {
                return;
            }
            if (!data.dragging)
            {
                float threshold = data.useDragThreshold ? pixelDragThreshold : 0f;
                if ((data.pressPosition - data.position).sqrMagnitude < threshold * threshold)
                {
                    return;
                }
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (data.pointerPress != data.pointerDrag)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
            }
            ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
        }

        private void Release(PointerEventData data, GameObject target)
        {
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject upHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (data.pointerPress != null && data.pointerPress == upHandler && data.eligibleForClick)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            else if (data.pointerDrag != null && data.dragging)
            {
                ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dropHandler);
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            if (data.pointerDrag != null && data.dragging)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            }
            data.dragging = false;
            data.pointerDrag = null;
        }

        /// <summary>
        /// A left-button click on the object (at its screen point): pointer enter, down, up, click,
        /// sent as the input module would (down and click to the first handler up the hierarchy).
        /// </summary>
        public void Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            var data = Pointer;
            Vector2 position = ScreenPointOf(target);
            var hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, hits);
            MoveTo(data, position, HitOn(target, hits));
            Press(data, target);
            Release(data, target);
        }

        /// <summary>
        /// Press on one object, move in steps to the other and release there: begin drag, drag,
        /// drop and end drag go to the handlers as the input module sends them. Between the steps
        /// the objects under the pointer come from RaycastAll; the last step is over the target.
        /// betweenSteps (e.g. one engine frame) runs after each move.
        /// </summary>
        public void Drag(GameObject from, GameObject to, Action betweenSteps = null)
        {
            if (from == null || to == null || !from.activeInHierarchy)
            {
                return;
            }
            const int steps = 10;
            var data = Pointer;
            Vector2 start = ScreenPointOf(from);
            Vector2 end = ScreenPointOf(to);
            var hits = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = start }, hits);
            MoveTo(data, start, HitOn(from, hits));
            // The mouse itself is held and moved too, for code that reads Input.
            Input.mousePosition = start;
            Input.SetMouseButton(0, true);
            Press(data, from);
            GameObject over = from;
            for (int i = 1; i <= steps; i++)
            {
                Vector2 position = Vector2.Lerp(start, end, (float)i / steps);
                RaycastAll(new PointerEventData(this) { position = position }, hits);
                RaycastResult hit = i == steps ? HitOn(to, hits) : (hits.Count > 0 ? hits[0] : new RaycastResult());
                over = hit.gameObject;
                MoveTo(data, position, hit);
                Input.mousePosition = position;
                DragStep(data);
                if (betweenSteps != null)
                {
                    betweenSteps();
                }
            }
            Release(data, over);
            Input.SetMouseButton(0, false);
        }
    }
}
