// Stand-in for NGUI (Tasharen's UI library for Unity): event delegates, the per-object event
// listener, the UI camera's event statics and key bindings. Events reach objects as the engine's
// SendMessage (OnClick, OnPress, OnHover...), as NGUI's camera sends them; nothing reads real input.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A callback kept in a list: a delegate, or a method on a script named by string.</summary>
public class EventDelegate
{
    public delegate void Callback();

    public class Parameter
    {
        public UnityEngine.Object obj;
        object mValue;
        public Parameter() { }
        public Parameter(UnityEngine.Object obj) { this.obj = obj; }
        public Parameter(object val) { mValue = val; }
        public object value { get { return mValue ?? obj; } set { mValue = value; } }
    }

    /// <summary>The delegate being executed, while it runs.</summary>
    public static EventDelegate current;

    public bool oneShot;

    MonoBehaviour mTarget;
    string mMethodName;
    Parameter[] mParameters;
    Callback mCachedCallback;
    MethodInfo mMethod;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public MonoBehaviour target { get { return mTarget; } }
    public string methodName { get { return mMethodName; } }

    /// <summary>Arguments for a method named by string, one per parameter of the method.</summary>
    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null)
            {
                ParameterInfo[] info = mMethod != null ? mMethod.GetParameters() : new ParameterInfo[0];
                mParameters = new Parameter[info.Length];
                for (int i = 0; i < info.Length; ++i) mParameters[i] = new Parameter();
            }
            return mParameters;
        }
    }

    public bool isValid { get { return mCachedCallback != null || (mTarget != null && mMethod != null); } }

    void Set(Callback call)
    {
        mCachedCallback = call;
        mTarget = call != null ? call.Target as MonoBehaviour : null;
        mMethodName = call != null ? call.Method.Name : null;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        mCachedCallback = null;
        mTarget = target;
        mMethodName = methodName;
        mParameters = null;
        mMethod = null;
        for (Type t = target != null ? target.GetType() : null; t != null && mMethod == null; t = t.BaseType)
            mMethod = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
    }

    /// <summary>Calls the delegate; false when it has no valid target.</summary>
    public bool Execute()
    {
        if (mCachedCallback != null)
        {
            mCachedCallback();
            return true;
        }
        if (mTarget == null || mMethod == null) return false;
        Parameter[] ps = parameters;
        object[] args = new object[ps.Length];
        for (int i = 0; i < ps.Length; ++i) args[i] = ps[i].value;
        try
        {
            mMethod.Invoke(mTarget, args);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj is Callback cb) return mCachedCallback != null && mCachedCallback.Equals(cb);
        EventDelegate d = obj as EventDelegate;
        if (d == null) return false;
        if (ReferenceEquals(d, this)) return true;
        if (mCachedCallback != null || d.mCachedCallback != null) return mCachedCallback != null && mCachedCallback.Equals(d.mCachedCallback);
        return mTarget == d.mTarget && mMethodName == d.mMethodName;
    }

    public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

    public override string ToString() { return mTarget != null ? mTarget.GetType() + "/" + mMethodName : mMethodName; }

    /// <summary>Runs every delegate of the list in order; one-shot ones are removed once run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate del = list[i];
            if (del == null) { list.RemoveAt(i); continue; }
            EventDelegate prev = current;
            current = del;
            try
            {
                del.Execute();
            }
            finally
            {
                current = prev;
            }
            if (i >= list.Count) break;
            if (list[i] != del) continue;
            if (del.oneShot) { list.RemoveAt(i); continue; }
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list != null)
            foreach (EventDelegate del in list)
                if (del != null && del.isValid) return true;
        return false;
    }

    /// <summary>Replaces the list's content with this one callback.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    /// <summary>Adds the callback unless the list holds it already; returns its delegate.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(callback)) return d;
        EventDelegate del = new EventDelegate(callback);
        del.oneShot = oneShot;
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null) return;
        foreach (EventDelegate d in list)
            if (d != null && d.Equals(ev)) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
        return false;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
        return false;
    }
}

/// <summary>Turns the event messages an object receives into delegates; one per object.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onHover;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragOut;
    public VoidDelegate onDragEnd;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDragOver() { if (onDragOver != null) onDragOver(gameObject); }
    void OnDragOut() { if (onDragOut != null) onDragOut(gameObject); }
    void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }

    /// <summary>The object's listener, added on first use.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// <summary>NGUI's event camera: the state of the touch being handled and the event statics.</summary>
public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }

    /// <summary>A touch or mouse button: the object under it and the one it holds down.</summary>
    public class MouseOrTouch
    {
        public GameObject current;
        public GameObject pressed;
    }

    public bool allowMultiTouch = true;
    public bool useMouse = true;

    public static ControlScheme currentScheme = ControlScheme.Mouse;
    public static int currentTouchID = -100;
    public static MouseOrTouch currentTouch;
    public static Vector3 lastWorldPosition = Vector3.zero;
    public static bool inputHasFocus;

    public static UIEventListener.VoidDelegate onClick;

    static readonly MouseOrTouch[] mMouse = { new MouseOrTouch(), new MouseOrTouch(), new MouseOrTouch() };
    static GameObject mSelected;
    static readonly List<UICamera> list = new List<UICamera>();

    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) Notify(old, "OnSelect", false);
            inputHasFocus = mSelected != null && mSelected.GetComponent<UIInput>() != null;
            if (mSelected != null) Notify(mSelected, "OnSelect", true);
        }
    }

    /// <summary>The camera of the first enabled UICamera.</summary>
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera cam in list)
                if (cam != null && cam.enabled) return cam.GetComponent<Camera>();
            return null;
        }
    }

    void Awake() { list.Add(this); }

    void OnDestroy() { list.Remove(this); }

    public static MouseOrTouch GetMouse(int button) { return mMouse[button]; }

    /// <summary>True if the object is the one held down by any touch or mouse button.</summary>
    public static bool IsPressed(GameObject go)
    {
        foreach (MouseOrTouch m in mMouse) if (m.pressed == go) return true;
        return false;
    }

    /// <summary>Sends an event to the object, as the camera does for a touch. Clicks also go to onClick.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        if (currentTouch != null)
        {
            if (funcName == "OnPress") currentTouch.pressed = (obj is bool pressed && pressed) ? go : null;
            currentTouch.current = go;
        }
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        if (funcName == "OnClick" && onClick != null) onClick(go);
    }
}

/// <summary>The UI's cursor object; it follows nothing, as there is no pointer.</summary>
public class UICursor : MonoBehaviour
{
    public static UICursor instance;

    void Awake() { instance = this; }

    void OnDestroy() { if (instance == this) instance = null; }
}

/// <summary>Turns a key into a press and click on this object.</summary>
public class UIKeyBinding : MonoBehaviour
{
    public KeyCode keyCode = KeyCode.None;

    bool mPress;

    protected virtual void Update()
    {
        if (keyCode == KeyCode.None) return;
        if (Input.GetKeyDown(keyCode))
        {
            mPress = true;
            OnBindingPress(true);
        }
        if (mPress && Input.GetKeyUp(keyCode))
        {
            mPress = false;
            OnBindingPress(false);
            OnBindingClick();
        }
    }

    protected virtual void OnBindingPress(bool pressed) { UICamera.Notify(gameObject, "OnPress", pressed); }

    protected virtual void OnBindingClick() { UICamera.Notify(gameObject, "OnClick", null); }
}
