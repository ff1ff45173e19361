// Stand-in for the LeanTween add-on: moves and rotations eased over time, looped or ping-ponged,
// advanced by EngineHost's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    internal GameObject m_target;
    internal Action<float> m_apply;
    internal float m_time, m_passed;
    internal int m_loops;
    internal bool m_pingPong, m_back;
    internal Func<float, float> m_ease = t => t;

    public LTDescr setRepeat(int repeat) => setLoopCount(repeat);
    public LTDescr setLoopCount(int loopCount) { m_loops = loopCount; return this; }
    public LTDescr setLoopPingPong() { m_pingPong = true; if (m_loops == 0) m_loops = -1; return this; }
    public LTDescr setEaseOutBack() { m_ease = t => 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1); return this; }
    public LTDescr setEaseOutBounce() { m_ease = Bounce; return this; }

    static float Bounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1 / d) return n * t * t;
        if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
        if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
        return n * (t -= 2.625f / d) * t + 0.984375f;
    }

    /// <summary>Applies the tween for this frame; false once it has ended.</summary>
    internal bool Step(float deltaTime)
    {
        if (m_target == null) return false;
        m_passed += deltaTime;
        float t = m_time <= 0 ? 1 : Mathf.Clamp01(m_passed / m_time);
        m_apply(m_ease(m_back ? 1 - t : t));
        if (t < 1) return true;
        if (m_loops == 0) return false;
        if (m_loops > 0) m_loops--;
        m_passed = 0;
        m_back = m_pingPong && !m_back;
        return true;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> s_tweens = new List<LTDescr>();

    internal static void Reset() => s_tweens.Clear();

    internal static void Step(float deltaTime)
    {
        foreach (var d in s_tweens.ToList())
            if (s_tweens.Contains(d) && !d.Step(deltaTime)) s_tweens.Remove(d);
    }

    static LTDescr Add(GameObject go, float time, Action<float> apply)
    {
        var d = new LTDescr { m_target = go, m_time = time, m_apply = apply };
        s_tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        var from = go.transform.position;
        return Add(go, time, k => go.transform.position = from + (to - from) * k);
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        var from = go.transform.localPosition;
        return Add(go, time, k => go.transform.localPosition = from + (to - from) * k);
    }

    /// <summary>Along the path, linearly through its points.</summary>
    public static LTDescr moveLocal(GameObject go, Vector3[] to, float time) => Add(go, time, k =>
    {
        // This moves linearly from point to point, whereas LeanTween's own moveLocal with an array
        // follows a Bezier path that reads the points in groups of four.
        float s = Mathf.Clamp01(k) * (to.Length - 1);
        int i = Math.Min((int)s, Math.Max(to.Length - 2, 0));
        go.transform.localPosition = to.Length == 1 ? to[0] : to[i] + (to[i + 1] - to[i]) * (s - i);
    });

    public static LTDescr rotate(GameObject go, Vector3 to, float time)
    {
        var from = go.transform.rotation.eulerAngles;
        return Add(go, time, k => go.transform.rotation = Quaternion.Euler(from + (to - from) * k));
    }

    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
    {
        var from = go.transform.localRotation.eulerAngles;
        return Add(go, time, k => go.transform.localRotation = Quaternion.Euler(from + (to - from) * k));
    }

    public static LTDescr rotateAround(GameObject go, Vector3 axis, float add, float time)
    {
        var from = go.transform.localRotation;
        return Add(go, time, k => go.transform.localRotation = from * Quaternion.AngleAxis(add * k, axis));
    }

    public static void cancel(GameObject go) => s_tweens.RemoveAll(d => ReferenceEquals(d.m_target, go));
}
