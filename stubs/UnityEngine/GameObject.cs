// Stand-in of the Unity engine: GameObject, Component and Behaviour (activation, components, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform _transform;
        internal bool activeSelfField = true;
        internal string tagField = "Untagged";
        internal bool isAsset;
        internal bool kept;

        /// <summary>The object's layer (0-31).</summary>
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.assetScope > 0;
            _transform = new Transform();
            _transform._gameObject = this;
            components.Add(_transform);
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public Animation animation => GetComponent<Animation>();

        /// <summary>
        /// Any string is stored as the tag here. Unity rejects a tag that is not defined in the Tag
        /// Manager.
        /// </summary>
        public string tag { get => tagField; set => tagField = value; }

        public bool activeSelf => activeSelfField;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = _transform; t != null; t = t._parent)
                    if (!t._gameObject.activeSelfField) return false;
                return true;
            }
        }

        /// <summary>Activates or deactivates; OnEnable/OnDisable go to this object's and its active children's components.</summary>
        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            if (destroyed) return;
            if (value) Engine.Wake(this);
            else Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = AddComponentInternal(type);
            Engine.WakeComponent(c);
            return c;
        }

        internal Component AddComponentInternal(Type type)
        {
            if (type == typeof(Transform)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (Alive(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>First component of that type on this object or its children, active objects only.</summary>
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var child in _transform.children.ToArray())
            {
                if (!Alive(child)) continue;
                var r = child.gameObject.GetComponentInChildren(type);
                if (r != null) return r;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components)
                if (Alive(c) && c is T t) list.Add(t);
            foreach (var child in go._transform.children)
                if (Alive(child)) Collect(child.gameObject, includeInactive, list);
        }

        /// <summary>Calls the method of that name (public or private) on every script of this active object.</summary>
        public void SendMessage(string methodName) => Engine.Send(this, methodName, null, false);

        /// <summary>
        /// Both overloads drop a message that no script on the object takes, and they do so
        /// silently. Unity's default RequireReceiver option logs an error instead.
        /// </summary>
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value, true);

        /// <summary>An active scene object by name, or by path "a/b/c".</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains("/"))
            {
                var path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (var go in Engine.objects.ToArray())
                {
                    if (!Alive(go) || go.isAsset || go._transform._parent != null || go.name != first || !go.activeSelfField) continue;
                    if (slash < 0) return go;
                    var t = go._transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var go in Engine.objects.ToArray())
                if (Alive(go) && !go.isAsset && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?._transform;
        public Animation animation => GetComponent<Animation>();

        public override string name
        {
            get => _gameObject != null ? _gameObject.name : base.name;
            set { if (_gameObject != null) _gameObject.name = value; else base.name = value; }
        }

        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Copies the engine-held state of a built-in component for Instantiate.</summary>
        internal virtual void CopyEngineState(Component src, Func<Object, Object> remap) { }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        /// <summary>A disabled behaviour gets no Update, LateUpdate or FixedUpdate.</summary>
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb && Alive(this)) Engine.RefreshOne(mb);
            }
        }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap)
        {
            enabledField = ((Behaviour)src).enabledField;
        }
    }
}
