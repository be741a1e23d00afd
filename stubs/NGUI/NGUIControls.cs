// Stand-in for NGUI 3.x controls and callbacks (global namespace): EventDelegate, UIButtonColor, UIButton,
// UIButtonScale, UIPlaySound, UIEventTrigger, UIToggle, UIProgressBar, UIScrollBar, UIDragScrollView.
// State only: values, enabled flags, and the delegate lists fired on click/change.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    public bool oneShot;

    Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
        if (call != null)
        {
            target = call.Target as MonoBehaviour;
            methodName = call.Method.Name;
        }
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    // Calls the delegate; a destroyed target is not called.
    public bool Execute()
    {
        if (mCallback != null)
        {
            UnityEngine.Object owner = mCallback.Target as UnityEngine.Object;
            if (!ReferenceEquals(owner, null) && owner == null) return false;
            mCallback();
            return true;
        }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        MethodInfo m = Messages.Find(target.GetType(), methodName, 0);
        if (m == null) return false;
        m.Invoke(target, null);
        return true;
    }

    // Runs every delegate of the list; one-shot delegates are removed once run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            del.Execute();
            if (del.oneShot) list.Remove(del);
        }
    }

    public override bool Equals(object obj)
    {
        EventDelegate del = obj as EventDelegate;
        if (del == null) return false;
        if (mCallback != null || del.mCallback != null) return Equals(mCallback, del.mCallback);
        return target == del.target && methodName == del.methodName;
    }

    public override int GetHashCode()
    {
        return methodName == null ? 0 : methodName.GetHashCode();
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    protected State mState = State.Normal;

    public virtual void SetState(State state, bool instant)
    {
        mState = state;
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;

    // Sprite shown in the normal state (the button's own UISprite).
    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite sp = GetComponent<UISprite>();
                return sp != null ? sp.spriteName : null;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sp = GetComponent<UISprite>();
            if (sp != null && mState == State.Normal) sp.spriteName = value;
        }
    }

    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, true);
        }
    }

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIPlaySound : MonoBehaviour
{
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;

    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted;

    // Before Start the value is the starting state; afterwards a change fires onChange.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else Set(value);
        }
    }

    void Start()
    {
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        mIsActive = state;
        UIToggle prev = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = prev;
    }
}

public class UIProgressBar : MonoBehaviour
{
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;

    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UIScrollBar : UIProgressBar
{
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
