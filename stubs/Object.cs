// Stand-in for the Unity engine's object model: Object, GameObject, Component, MonoBehaviour,
// Transform and RectTransform, with the player loop that the host runs once a frame. Only what the
// game's scripts and the example call; written from those callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        static readonly List<(Object target, float time)> toDestroy = new List<(Object, float)>();

        public virtual string name { get; set; }

        // A destroyed object equals null and tests false, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        /// <summary>
        /// Plain reference equality, so List Contains and Remove match by reference; in Unity a
        /// destroyed object's Equals(null) is true, here it is false.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Destroys the object at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0f) => toDestroy.Add((obj, Time.time + t));

        internal static void DestroyDue()
        {
            foreach (var due in toDestroy.Where(d => d.time <= Time.time).ToList())
            {
                toDestroy.Remove(due);
                due.target?.DestroyNow();
            }
        }

        internal virtual void DestroyNow() => destroyed = true;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Components of scene objects, in the order they were made; inactive ones only when asked.</summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object =>
            GameObject.scene.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>Copies the object's tree with its components. Lists and arrays are copied, and
        /// references into the tree point at the copies.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, copies);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            foreach (Component component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(component, Remap(field.GetValue(component), copies));
                    }
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            RectTransform from = (RectTransform)original.transform, to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            copies[original] = copy;
            copies[from] = to;
            foreach (Component component in original.components.Skip(1))
            {
                // MemberwiseClone copies every field, private ones too; Unity copies through
                // serialization, so a field it does not serialize, like ModelPiece's protected gc,
                // is reset there but carried over here.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in from.children)
            {
                Copy(child.gameObject, copies).transform.SetParent(to, false);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o && copies.TryGetValue(o, out Object copy))
            {
                return copy;
            }
            if (value is IList list)
            {
                IList result = value is Array ? Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    if (value is Array) result[i] = Remap(list[i], copies);
                    else result.Add(Remap(list[i], copies));
                }
                return result;
            }
            return value;
        }

        internal static void ClearDestroyQueue() => toDestroy.Clear();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Unity gives a new GameObject a plain Transform; here each one, UI or not, gets a
            // RectTransform, which Copy relies on when it casts.
            components.Add(new RectTransform { gameObject = this });
            scene.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];

        /// <summary>Sends OnEnable to the behaviours that this call activates.</summary>
        public void SetActive(bool value)
        {
            // Deactivating sends nothing here; Unity sends OnDisable to the behaviours this turns
            // off.
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
                {
                    behaviour.Send("OnEnable");
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null) return component;
            }
            return default;
        }

        /// <summary>This object's and its descendants' components, active objects only.</summary>
        public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        internal override void DestroyNow()
        {
            // Destroyed objects receive no OnDisable or OnDestroy here, while Unity sends both.
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyNow();
            }
            transform.parent?.children.Remove(transform);
            foreach (Component component in components)
            {
                component.destroyed = true;
            }
            destroyed = true;
            scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal override void DestroyNow()
        {
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the behaviour's own message method, such as Update, if it has one. An
        /// exception is written out and the frame goes on, as in the engine.</summary>
        internal void Send(string message)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                messages[(GetType(), message)] = method;
            }
            try
            {
                // A Start declared to return IEnumerator only builds its enumerator here and runs
                // none of its body; Unity runs such a Start as a coroutine.
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Transform root => parent is null ? this : parent.root;
        public int childCount => children.Count;

        public Vector3 position
        {
            // localScale takes no part here: a parent's scale does not stretch its children's
            // offsets as it does in Unity.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(Math.Clamp(index, 0, parent.children.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(parent.childCount);
        /// <summary>
        /// Only a direct child's name is matched; Unity's Find also follows a slash-separated path
        /// to deeper children.
        /// </summary>
        public Transform Find(string childName) => children.Find(c => c.name == childName);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    /// <summary>Every object's transform. The rect is 0,0 by sizeDelta; anchoredPosition is the
    /// local x,y.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    /// <summary>The engine's frame: the host calls RunFrame once a frame.</summary>
    public static class PlayerLoop
    {
        /// <summary>Start once before a behaviour's first Update (active ones only), then Update,
        /// the tweens, LateUpdate, OnGUI, and the objects due to be destroyed.</summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            GUI.labels.Clear();
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                if (Active(behaviour))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            Send(behaviours, "Update");
            LeanTween.Run(deltaTime);
            Send(behaviours, "LateUpdate");
            Send(behaviours, "OnGUI");
            Object.DestroyDue();
            Input.EndFrame();
        }

        static void Send(MonoBehaviour[] behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                // There is no enabled flag, so every started behaviour on an active object gets
                // each message; Unity skips disabled behaviours and also runs FixedUpdate.
                if (behaviour.started && Active(behaviour)) behaviour.Send(message);
            }
        }

        static bool Active(MonoBehaviour behaviour) => behaviour && behaviour.gameObject.activeInHierarchy;

        /// <summary>Starts an empty scene, as loading a new scene does.</summary>
        public static void NewScene()
        {
            foreach (GameObject gameObject in GameObject.scene.ToList())
            {
                gameObject.DestroyNow();
            }
            Object.ClearDestroyQueue();
            LeanTween.Clear();
        }
    }
}
