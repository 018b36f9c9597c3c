// Stand-in for the NGUI widgets and tweens the game uses, and the QbRollingNumbers label roller: nothing is drawn, values are kept.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
    public float value;
}

// Plays from `from` to `to` over `duration` while enabled; a tween that does not loop switches
// itself off at the end and plays from the start when enabled again.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public bool loop;

    private float elapsed;

    protected void Update()
    {
        elapsed += Time.deltaTime;
        bool done = elapsed >= duration;
        if (done && loop)
        {
            elapsed %= duration;
            done = false;
        }
        Sample(done ? 1f : elapsed / duration);
        if (done)
        {
            elapsed = 0f;
            enabled = false;
        }
    }

    protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t)
    {
        transform.localPosition = Vector3.Lerp(from, to, t);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t)
    {
        transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t));
    }
}

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public bool destroyWithTarget = true;

    void Update()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
        // A target that was set and is now destroyed is gone; one never set is only waited for.
        else if (destroyWithTarget && (object)target != null)
        {
            Destroy(gameObject);
        }
    }
}

public class QbRollingNumbers : MonoBehaviour
{
    public float duration = 0.5f;

    private UILabel label;
    private int from;
    private int to;
    private float elapsed;
    private bool rolling;

    public void MoveToTime(int from, int to)
    {
        label = GetComponent<UILabel>();
        this.from = from;
        this.to = to;
        elapsed = 0f;
        rolling = true;
        label.text = from.ToString();
    }

    void Update()
    {
        if (!rolling)
        {
            return;
        }
        elapsed += Time.deltaTime;
        rolling = elapsed < duration;
        label.text = (rolling ? from + (int)((to - from) * (elapsed / duration)) : to).ToString();
    }
}
