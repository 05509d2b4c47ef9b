// Stand-in for LeanTween: move and scale tweens, eased, run on the engine's frames.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only three ease types exist here; LeanTween has many more.
/// </summary>
public enum LeanTweenType
{
    linear, easeInSine, easeOutElastic
}

public class LTDescr
{
    readonly Transform target;
    readonly bool moves;
    readonly Vector3 from, to;
    readonly float time;
    LeanTweenType ease = LeanTweenType.linear;
    float elapsed;

    internal LTDescr(Transform target, bool moves, Vector3 to, float time)
    {
        this.target = target;
        this.moves = moves;
        from = moves ? target.position : target.localScale;
        this.to = to;
        this.time = time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    /// <summary>
    /// True once ended exactly on the target, or when the target is gone.
    /// </summary>
    internal bool Step(float dt)
    {
        if (target == null)
        {
            return true;
        }
        elapsed += dt;
        float t = Mathf.Min(elapsed / time, 1);
        float k = t;
        if (ease == LeanTweenType.easeInSine) k = 1 - Mathf.Cos(t * Mathf.PI / 2);
        if (ease == LeanTweenType.easeOutElastic) k = Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * 2 * Mathf.PI / 3) + 1;
        Vector3 value = t < 1 ? from + (to - from) * k : to;
        if (moves)
        {
            target.position = value;
        }
        else
        {
            target.localScale = value;
        }
        return t >= 1;
    }
}

/// <summary>
/// The static calls start tweens; one hidden instance advances them each frame.
/// </summary>
public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    /// <summary>
    /// This stub tweens the world position, whereas LeanTween's RectTransform move animates the
    /// anchored position.
    /// </summary>
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        Debug.Log("LeanTween: move " + rectTrans.name + " to " + to + " in " + time + " s");
        return Add(new LTDescr(rectTrans, true, to, time));
    }

    public static LTDescr scale(GameObject gameObj, Vector3 to, float time)
    {
        Debug.Log("LeanTween: scale " + gameObj.name + " to " + to + " in " + time + " s");
        return Add(new LTDescr(gameObj.transform, false, to, time));
    }

    static LTDescr Add(LTDescr tween)
    {
        if (runner == null)
        {
            runner = new GameObject("LeanTween").AddComponent<LeanTween>();
            DontDestroyOnLoad(runner.gameObject);
        }
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        for (int i = tweens.Count - 1; i >= 0; i--)
        {
            if (tweens[i].Step(Time.deltaTime))
            {
                tweens.RemoveAt(i);
            }
        }
    }
}
