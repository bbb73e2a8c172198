// Stand-in for the Unity engine: UnityEngine.UI, .EventSystems, .Events and .SceneManagement (values, clicks, plain raycasts).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void RemoveListener(UnityAction call) => calls -= call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => EngineHost.SceneName;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class UIBehaviour : MonoBehaviour { }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected void Awake() { current = this; }
        protected void OnEnable() { current = this; }

        // UI graphics under every raycaster first, then world objects with a collider or renderer, nearest first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (var r in FindObjectsOfType<BaseRaycaster>()) r.Raycast(eventData, raycastResults);
            var cam = Camera.main;
            if (cam == null) return;
            var p = cam.ScreenToWorldPoint(eventData.position);
            var hits = Engine.objects.Where(g => g.activeInHierarchy && !(g.transform is RectTransform) && Hit(g, p)).OrderBy(g => g.transform.position.z);
            foreach (var g in hits) raycastResults.Add(new RaycastResult { gameObject = g });
        }

        static bool Hit(GameObject g, Vector3 world)
        {
            var collider = g.GetComponent<Collider2D>();
            var renderer = g.GetComponent<Renderer>();
            if ((collider == null || !collider.enabled) && renderer == null) return false;
            var local = g.transform.InverseTransformPoint(new Vector3(world.x, world.y, g.transform.position.z));
            // A circle collider always counts as radius 0.5 in local units. An object with only a
            // renderer, or with a disabled collider and a renderer, counts as a unit square, where
            // Unity tests only the collider's own shape.
            if (collider is CircleCollider2D) return ((Vector2)local).magnitude <= 0.5f;
            var half = collider is BoxCollider2D box ? box.size / 2 : new Vector2(0.5f, 0.5f);
            return Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y;
        }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }
    }

    public abstract class Graphic : UIBehaviour
    {
        protected Graphic() { }
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>
        /// These do nothing here, so no mesh or material is rebuilt, whereas Unity queues a
        /// rebuild.
        /// </summary>
        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple }
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get; set; } = 1;
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public void SetNativeSize()
        {
            if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (interactable && isActiveAndEnabled) onClick.Invoke();
        }
    }

    public class Mask : UIBehaviour { }

    public class GraphicRaycaster : BaseRaycaster
    {
        // A graphic is hit when the point falls in its RectTransform box, placed from the canvas centre.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var canvas = transform;
            // Every enabled graphic is tested, with no raycastTarget or alpha check. Its box is
            // centred on its position whatever the pivot, and the point is measured from the
            // screen centre as if the canvas filled the screen.
            foreach (var g in GetComponentsInChildren<Graphic>().Where(x => x.enabled && x.rectTransform != null).Reverse())
            {
                var rt = g.rectTransform;
                Vector2 centre = canvas.InverseTransformPoint(rt.position);
                Vector2 size = Vector3.Scale(rt.sizeDelta, Transform.Divide(rt.lossyScale, canvas.lossyScale));
                var p = eventData.position - new Vector2(Screen.width / 2f, Screen.height / 2f);
                if (Mathf.Abs(p.x - centre.x) < size.x / 2 && Mathf.Abs(p.y - centre.y) < size.y / 2)
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}
