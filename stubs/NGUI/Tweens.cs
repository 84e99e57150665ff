// Stand-in for NGUI (a paid asset): the tweens. While enabled, a tween moves its factor from 0 to 1
// (or back) over `duration` seconds of simulated time, applies it, and disables itself at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    float factor;
    bool forward = true;

    public void PlayForward()
    {
        forward = true;
        enabled = true;
    }

    public void PlayReverse()
    {
        forward = false;
        enabled = true;
    }

    // Back to the start of the current direction: 0 going forward, 1 going in reverse.
    public void ResetToBeginning()
    {
        factor = forward ? 0f : 1f;
        Apply(factor);
    }

    void Update()
    {
        float step = Time.deltaTime / duration;
        factor += forward ? step : -step;
        bool ended = forward ? factor >= 1f : factor <= 0f;
        if (ended) factor = forward ? 1f : 0f;
        Apply(factor);
        if (ended) enabled = false;
    }

    // Sets the tweened value for a factor in 0..1.
    protected abstract void Apply(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value { get; private set; } = 1f;

    protected override void Apply(float factor)
    {
        value = from + (to - from) * factor;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            Color c = widget.color;
            c.a = value;
            widget.color = c;
        }
    }
}

// Moves from the parent's origin (nothing sets a start) to `to`.
public class TweenPosition : UITweener
{
    public Vector3 to;

    protected override void Apply(float factor)
    {
        transform.localPosition = new Vector3(to.x * factor, to.y * factor, to.z * factor);
    }
}

// The scripts only switch these on and off; their values are not kept.
public class TweenColor : UITweener
{
    protected override void Apply(float factor)
    {
    }
}

public class TweenRotation : UITweener
{
    protected override void Apply(float factor)
    {
    }
}
