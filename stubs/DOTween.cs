// Replacement for the DOTween tween library: linear float tweens and sequences, advanced by each
// frame of the engine stand-in. Not DOTween's code; written from the callers.
using System;
using System.Collections.Generic;

namespace DG.Tweening;

public class Tween
{
    internal static readonly List<Tween> playing = new List<Tween>();
    readonly Action<float> setter;
    readonly float from, to, duration;
    float elapsed;

    internal Tween() => playing.Add(this);

    internal Tween(Action<float> setter, float from, float to, float duration) : this()
    {
        (this.setter, this.from, this.to, this.duration) = (setter, from, to, duration);
    }

    internal virtual bool Step(float deltaTime)
    {
        elapsed = Math.Min(elapsed + deltaTime, duration);
        // Values always move in a straight line from from to to, whereas DOTween's default ease is
        // OutQuad.
        setter(elapsed >= duration ? to : from + (to - from) * elapsed / duration);
        return elapsed >= duration;
    }

    public virtual void Kill() => playing.Remove(this);
}

/// <summary>Plays its tweens one after another.</summary>
public class Sequence : Tween
{
    readonly Queue<Tween> queue = new Queue<Tween>();
    bool autoKill = true;

    public Sequence Append(Tween t)
    {
        playing.Remove(t);
        queue.Enqueue(t);
        if (!playing.Contains(this)) playing.Add(this);
        return this;
    }

    public Sequence SetAutoKill(bool autoKillOnCompletion)
    {
        autoKill = autoKillOnCompletion;
        return this;
    }

    internal override bool Step(float deltaTime)
    {
        while (queue.Count > 0 && queue.Peek().Step(deltaTime))
        {
            queue.Dequeue();
            deltaTime = 0;
        }
        return autoKill && queue.Count == 0;
    }

    public override void Kill()
    {
        base.Kill();
        queue.Clear();
    }
}

public static class DOTween
{
    public static Sequence Sequence() => new Sequence();

    public static Tween To(Action<float> setter, float from, float to, float duration) => new Tween(setter, from, to, duration);

    internal static void Step(float deltaTime)
    {
        foreach (Tween t in Tween.playing.ToArray())
            if (t.Step(deltaTime)) t.Kill();
    }
}
