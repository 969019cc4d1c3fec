// Stand-in for NGUI 2, the game's screen toolkit: widgets keep their values, the grid, checkboxes,
// tweens and spring panel do their work on the stand-in engine's frames. Nothing is drawn.
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIInput : MonoBehaviour
{
    public string text;
}

public class UIAtlas : MonoBehaviour
{
}

public class UISprite : MonoBehaviour
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow)
            return;
        int i = 0;
        // One column, always sorted by name, cellHeight apart; NGUI's UIGrid sorts only when its
        // sorted flag is set and can lay out in rows by cellWidth.
        foreach (Transform child in Enumerable.Range(0, transform.childCount).Select(transform.GetChild).OrderBy(c => c.gameObject.name).ToList())
            child.localPosition = new Vector3(0f, -cellHeight * i++, 0f);
        repositionNow = false;
    }
}

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public bool startsChecked;
    public OnStateChange onStateChange;
    public Transform radioButtonRoot;
    private bool mChecked;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (value != mChecked)
                Set(value);
        }
    }

    void Start()
    {
        Set(startsChecked);
    }

    void OnClick()
    {
        // A click only ever checks here; NGUI 2 toggles the box on click, refusing only to uncheck
        // a radio button.
        isChecked = true;
    }

    private void Set(bool state)
    {
        mChecked = state;
        if (state && radioButtonRoot != null)
            foreach (UICheckbox other in Player.Objects().SelectMany(go => go.components.OfType<UICheckbox>()).ToList())
                if (other != this && other.radioButtonRoot == radioButtonRoot)
                    other.isChecked = false;
        if (onStateChange != null)
            onStateChange(state);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public VectorDelegate onDrag;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
            onDrag(gameObject, delta);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}

public abstract class UITweener : MonoBehaviour
{
    public delegate void OnFinished(UITweener tween);

    public float duration;
    public OnFinished onFinished;
    private Vector3 from, to;
    private float elapsed;

    protected abstract Vector3 value { get; set; }

    protected static T Begin<T>(GameObject go, float duration, Vector3 to) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween.from = tween.value;
        tween.to = to;
        tween.elapsed = 0f;
        tween.enabled = true;
        return tween;
    }

    protected void Update()
    {
        // Scaled time drives the tween, so a zero timeScale freezes it; NGUI tweens ignore
        // timeScale by default.
        elapsed += Time.deltaTime;
        float factor = duration > 0f && elapsed < duration ? elapsed / duration : 1f;
        value = from + (to - from) * factor;
        if (factor < 1f)
            return;
        enabled = false;
        OnFinished finished = onFinished;
        onFinished = null;
        if (finished != null)
            finished(this);
    }
}

public class TweenScale : UITweener
{
    protected override Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        return Begin<TweenScale>(go, duration, scale);
    }
}

public class TweenPosition : UITweener
{
    protected override Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 position)
    {
        return Begin<TweenPosition>(go, duration, position);
    }
}

public class SpringPanel : MonoBehaviour
{
    private const float Speed = 4000f;
    public Vector3 target;

    void Update()
    {
        Vector3 way = target - transform.localPosition;
        // Constant speed here; NGUI's SpringPanel eases in with a spring strength.
        float step = Speed * Time.deltaTime;
        if (way.magnitude <= step)
        {
            transform.localPosition = target;
            enabled = false;
        }
        else
            transform.localPosition = transform.localPosition + way * (step / way.magnitude);
    }
}
