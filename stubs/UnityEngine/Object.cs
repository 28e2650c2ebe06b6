// Stand-in for the Unity engine: objects, game objects and their components, as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { DontSave }

    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        /// <summary>A copy of the object, its components and children, put in the scene.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)". A public
            // field that refers to an object inside the copied hierarchy still refers to the
            // original, whereas Unity points it at the copy's counterpart.
            GameObject copy = original.Copy(parent);
            copy.AddToScene();
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.toDestroy.Add(obj);
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        // A destroyed object equals null and is false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;

        public Transform transform { get; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform();
            Attach(transform);
            if (inScene)
                Engine.sceneObjects.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.sceneObjects.Find(obj => obj.name == name);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.Find(component => component is T);
        }

        public Component AddComponent(Type componentType)
        {
            Component component = Attach((Component)Activator.CreateInstance(componentType));
            if (inScene)
                Engine.Awake(component);
            return component;
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Unity copies serialized fields: here, the public ones.
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name, false);
            copy.transform.position = transform.position;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (Component component in components) {
                if (component is Transform)
                    continue;
                Component componentCopy = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    field.SetValue(componentCopy, field.GetValue(component));
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void AddToScene()
        {
            inScene = true;
            Engine.sceneObjects.Add(this);
            foreach (Component component in components)
                Engine.Awake(component);
            foreach (Transform child in transform.children)
                child.gameObject.AddToScene();
        }

        internal override void DestroyNow()
        {
            destroyed = true;
            Engine.sceneObjects.Remove(this);
            foreach (Component component in components)
                component.DestroyNow();
            foreach (Transform child in transform.children)
                child.gameObject.DestroyNow();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform is not null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is not null)
                    value.children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; each yield waits for the next frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Resume();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in Engine.coroutines)
                if (coroutine.owner == this)
                    coroutine.done = true;
        }

        internal void Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal override void DestroyNow()
        {
            // No OnDestroy is called here, unlike Unity, which calls it on a destroyed behaviour
            // that has been active.
            destroyed = true;
            Engine.behaviours.Remove(this);
            StopAllCoroutines();
        }
    }

    sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Resume()
        {
            frame = Engine.frame;
            // The yielded value is ignored, so every yield resumes on the next frame, whereas
            // Unity honours yield instructions such as WaitForSeconds.
            if (!done && !routine.MoveNext())
                done = true;
        }
    }
}
