// Stand-in for the Unity engine: the members this project calls, and the host's loop (Host).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// Only a null reference is false in this stub, whereas Unity also treats a destroyed
        /// object as false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;
        public static GameObject Instantiate(GameObject original) => original.Copy(null);
        /// <summary>
        /// Searches every object in Host.scene, active or not, unlike Unity's FindObjectOfType,
        /// which skips inactive objects by default.
        /// </summary>
        public static T FindObjectOfType<T>() => Host.scene.SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new();
        public Transform transform;
        public bool activeSelf = true;
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.scene.Add(this);
        }

        /// <summary>
        /// Only sets this object's own flag, so children of an inactive object still get Update
        /// here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(System.Type type)
        {
            // Calls no Awake or OnEnable, which Unity runs when a component is added.
            var component = (Component)System.Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponent<T>() is T found ? found : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        internal GameObject Copy(Transform parent)
        {
            var copy = (GameObject)MemberwiseClone();
            Host.scene.Add(copy);
            copy.components = components.Select(c => c.CopyTo(copy)).ToList();
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.parent = parent;
            copy.transform.children = transform.children.Select(c => c.gameObject.Copy(copy.transform).transform).ToList();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => GetComponent<T>() is T found ? found : transform.parent ? transform.parent.GetComponentInParent<T>() : default;

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Host.Resume(routine);
        public void StopCoroutine(IEnumerator routine) => Host.routines.RemoveAll(r => r.routine == routine);
    }

    public class Transform : Component
    {
        internal List<Transform> children = new();
        public Transform parent;
        public Vector3 position, eulerAngles, localScale = Vector3.one;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
    }

    public class RectTransform : Transform { public Vector2 sizeDelta; }

    /// <summary>
    /// Returns the first camera of any kind, while Unity returns the first enabled camera tagged
    /// MainCamera.
    /// </summary>
    public class Camera : Behaviour { public static Camera main => FindObjectOfType<Camera>(); }

    public class Canvas : Behaviour { }
    public class Animator : Behaviour { }
    public class CanvasGroup : Component { public float alpha = 1; }

    public class Sprite : Object { public Texture2D texture; }
    public class Texture2D : Object { public int width, height; }

    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 forward => new(0, 0, 1);
        public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);
        public static float Distance(Vector3 a, Vector3 b) => System.Numerics.Vector3.Distance(new(a.x, a.y, a.z), new(b.x, b.y, b.z));
    }

    public record struct Color(float r, float g, float b, float a);

    public static class Time { public static float time, deltaTime; }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Clamp(value, 0, 1);
    }

    public record WaitForSeconds(float seconds);

    public static class Host
    {
        public static readonly List<GameObject> scene = new();
        internal static readonly List<(IEnumerator routine, float at, int frame)> routines = new();
        static int frame;

        public static void NewScene()
        {
            scene.Clear();
            routines.Clear();
            Time.time = 0;
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            foreach (var behaviour in scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                behaviour.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            foreach (var due in routines.Where(r => r.at <= Time.time && r.frame < frame).ToList())
            {
                routines.Remove(due);
                Resume(due.routine);
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color;
        public float fillAmount;
        /// <summary>
        /// A separate RectTransform, not the object's own transform as in Unity.
        /// </summary>
        public RectTransform rectTransform = new();
    }

    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new();

        public class ButtonClickedEvent
        {
            System.Action calls;
            public void AddListener(System.Action call) => calls += call;
            public void Invoke() => calls?.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
