// Stand-in for NGUI (Tasharen's UI library for Unity): buttons, toggles, sliders, scroll bars,
// input fields, popup lists and text lists. They keep and change their values and run their
// EventDelegate lists on the event messages (OnClick, OnPress, OnHover...) sent to their objects.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    protected State mState = State.Normal;
    protected Color mDefaultColor = Color.white;
    protected bool mInitDone;
    protected UIWidget mWidget;

    public State state { get { return mState; } set { SetState(value, false); } }

    public Color defaultColor
    {
        get { if (!mInitDone) OnInit(); return mDefaultColor; }
        set { if (!mInitDone) OnInit(); mDefaultColor = value; if (mState == State.Normal) UpdateColor(); }
    }

    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
    }

    protected virtual void Awake() { if (!mInitDone) OnInit(); }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    protected virtual void OnHover(bool isOver)
    {
        if (!isEnabled) return;
        SetState(isOver ? State.Hover : State.Normal, false);
    }

    protected virtual void OnDragOver() { if (isEnabled) SetState(State.Pressed, false); }

    protected virtual void OnDragOut() { if (isEnabled) SetState(State.Normal, false); }

    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        if (mState == state) return;
        mState = state;
        UpdateColor();
    }

    void UpdateColor()
    {
        if (mWidget == null) return;
        switch (mState)
        {
            case State.Hover: mWidget.color = hover; break;
            case State.Pressed: mWidget.color = pressed; break;
            case State.Disabled: mWidget.color = disabledColor; break;
            default: mWidget.color = mDefaultColor; break;
        }
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;
    [SerializeField] string mHoverSprite;
    [SerializeField] string mPressedSprite;
    [SerializeField] string mDisabledSprite;

    UISprite mSprite;

    /// <summary>Enabled while the script and its collider (if any) are; setting it changes the collider.</summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public string normalSprite
    {
        get { if (!mInitDone) OnInit(); return mNormalSprite; }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
        }
    }

    public string hoverSprite { get { return mHoverSprite; } set { mHoverSprite = value; } }
    public string pressedSprite { get { return mPressedSprite; } set { mPressedSprite = value; } }
    public string disabledSprite { get { return mDisabledSprite; } set { mDisabledSprite = value; } }

    protected override void OnInit()
    {
        base.OnInit();
        mSprite = mWidget as UISprite;
        if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }

    public override void SetState(State state, bool immediate)
    {
        base.SetState(state, immediate);
        if (mSprite == null) return;
        string name = mNormalSprite;
        if (state == State.Hover && !string.IsNullOrEmpty(mHoverSprite)) name = mHoverSprite;
        else if (state == State.Pressed && !string.IsNullOrEmpty(mPressedSprite)) name = mPressedSprite;
        else if (state == State.Disabled && !string.IsNullOrEmpty(mDisabledSprite)) name = mDisabledSprite;
        if (!string.IsNullOrEmpty(name)) mSprite.spriteName = name;
    }
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
}

public class UIToggle : MonoBehaviour
{
    public delegate bool Validate(bool choice);

    static readonly List<UIToggle> list = new List<UIToggle>();

    /// <summary>Toggles of the same non-zero group are a radio set: checking one unchecks the others.</summary>
    public int group;
    public bool startsActive;
    public bool instantTween;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public Validate validator;

    bool mIsActive = true;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value) Set(value, true);
        }
    }

    public static UIToggle GetActiveToggle(int group)
    {
        foreach (UIToggle t in list)
            if (t != null && t.group == group && t.value) return t;
        return null;
    }

    void OnEnable() { list.Add(this); }

    void OnDisable() { list.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive, false);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    public void Set(bool state) { Set(state, true); }

    /// <summary>Changes the state; with notify, the onChange delegates run.</summary>
    public void Set(bool state, bool notify)
    {
        if (validator != null && !validator(state)) return;
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            foreach (UIToggle t in list.ToArray())
                if (t != this && t != null && t.group == group) t.Set(false);
        }
        mIsActive = state;
        if (notify) EventDelegate.Execute(onChange);
    }
}

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public Transform thumb;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;
    [SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;

    public UIWidget backgroundWidget { get { return mBG; } set { mBG = value; } }
    public UIWidget foregroundWidget { get { return mFG; } set { mFG = value; } }
    public FillDirection fillDirection { get { return mFill; } set { mFill = value; } }

    /// <summary>0 to 1; a change runs onChange.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            if (before != this.value)
            {
                ForceUpdate();
                EventDelegate.Execute(onChange);
            }
        }
    }

    /// <summary>Sets the value; with notify, a change runs onChange.</summary>
    public void Set(float val, bool notify)
    {
        if (notify)
        {
            value = val;
            return;
        }
        mValue = Mathf.Clamp01(val);
        ForceUpdate();
    }

    public float alpha
    {
        get
        {
            if (mFG != null) return mFG.alpha;
            return mBG != null ? mBG.alpha : 1f;
        }
        set
        {
            if (mFG != null) mFG.alpha = value;
            if (mBG != null) mBG.alpha = value;
            if (thumb != null)
            {
                UIWidget w = thumb.GetComponent<UIWidget>();
                if (w != null) w.alpha = value;
            }
        }
    }

    /// <summary>Fills the foreground by the value.</summary>
    public virtual void ForceUpdate()
    {
        UIBasicSprite sprite = mFG as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name, Filename }

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public Validation validation = Validation.None;
    public int characterLimit;
    public Color activeTextColor = Color.white;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue;
    protected string mDefaultText = "";
    protected Color mDefaultColor = new Color(0.7f, 0.7f, 0.7f, 1f);
    bool mInit;

    void Init()
    {
        if (mInit) return;
        mInit = true;
        if (label != null)
        {
            mDefaultText = label.text;
            mDefaultColor = label.color;
        }
    }

    public string defaultText
    {
        get { Init(); return mDefaultText; }
        set { Init(); mDefaultText = value; UpdateLabel(); }
    }

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; UpdateLabel(); }
    }

    public bool isSelected
    {
        get { return UICamera.selectedObject == gameObject; }
        set
        {
            if (!value) { if (isSelected) UICamera.selectedObject = null; }
            else UICamera.selectedObject = gameObject;
        }
    }

    /// <summary>The text: validated and cut to characterLimit; a change runs onChange.</summary>
    public string value
    {
        get { Init(); return mValue ?? ""; }
        set
        {
            Init();
            string v = Validate(value ?? "");
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (mValue == v) return;
            mValue = v;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    string Validate(string text)
    {
        if (validation == Validation.None) return text;
        System.Text.StringBuilder sb = new System.Text.StringBuilder(text.Length);
        foreach (char c in text)
        {
            bool ok;
            switch (validation)
            {
                case Validation.Integer: ok = char.IsDigit(c) || (c == '-' && sb.Length == 0); break;
                case Validation.Float: ok = char.IsDigit(c) || (c == '-' && sb.Length == 0) || (c == '.' && sb.ToString().IndexOf('.') < 0); break;
                case Validation.Alphanumeric: ok = char.IsLetterOrDigit(c); break;
                case Validation.Username: ok = char.IsLetterOrDigit(c) || c == '_'; break;
                default: ok = c != '\n' && c != '\r'; break;
            }
            if (ok) sb.Append(validation == Validation.Username ? char.ToLowerInvariant(c) : c);
        }
        return sb.ToString();
    }

    void UpdateLabel()
    {
        if (label == null) return;
        if (string.IsNullOrEmpty(mValue))
        {
            label.text = mDefaultText;
            label.color = mDefaultColor;
        }
        else
        {
            label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
            label.color = activeTextColor;
        }
    }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mSelectedItem;
    object mData;

    /// <summary>The selected item; a change runs onChange.</summary>
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            int index = value != null ? items.IndexOf(value) : -1;
            mData = index >= 0 && index < itemData.Count ? itemData[index] : null;
            EventDelegate.Execute(onChange);
        }
    }

    public object data { get { return mData; } }

    public bool isOpen { get; private set; }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }

    public void AddItem(string text)
    {
        items.Add(text);
        itemData.Add(null);
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }

    void OnClick() { isOpen = !isOpen; }

    public void CloseSelf() { isOpen = false; }
}

/// <summary>Lines of text shown in a label, newest last, with a scroll position.</summary>
public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    const int paragraphHistory = 100;

    readonly List<string> mParagraphs = new List<string>();
    float mScroll;

    public float scrollValue
    {
        get { return mScroll; }
        set { mScroll = Mathf.Clamp01(value); UpdateVisibleText(); }
    }

    public void Clear()
    {
        mParagraphs.Clear();
        UpdateVisibleText();
    }

    public void Add(string text)
    {
        mParagraphs.Add(text);
        while (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
        UpdateVisibleText();
    }

    void UpdateVisibleText()
    {
        if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
    }
}
