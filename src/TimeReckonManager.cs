using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the game's timers, stepped once a frame. A timer stops once its owner is destroyed, and a
/// named timer replaces the running one of the same name.
/// </summary>
public class TimeReckonManager
{
    private readonly List<TimeReckon> timers = new List<TimeReckon>();

    public TimeReckon CreateTimeReckon(string name, GameObject owner)
    {
        timers.RemoveAll(timer => name != null && timer.name == name);
        TimeReckon created = new TimeReckon(name, owner);
        timers.Add(created);
        return created;
    }

    public TimeReckon CreateTimeReckon(GameObject owner)
    {
        return CreateTimeReckon(null, owner);
    }

    public void Update()
    {
        foreach (TimeReckon timer in timers.ToArray())
        {
            if (timers.Contains(timer) && (timer.owner == null || timer.Step(Time.deltaTime)))
            {
                timers.Remove(timer);
            }
        }
    }
}

/// <summary>
/// A timer: every interval countIndex goes up by one and tick runs, and after the count-th tick
/// done runs.
/// </summary>
public class TimeReckon
{
    public int countIndex;

    internal readonly string name;

    internal readonly GameObject owner;

    private int count;

    private float interval;

    private float elapsed;

    private Action tick;

    private Action done;

    internal TimeReckon(string name, GameObject owner)
    {
        this.name = name;
        this.owner = owner;
    }

    public void StartTimerForSecond(float seconds, Action done)
    {
        StartTimerForPreMoment(1, seconds, null, done);
    }

    public void StartTimerForPreMoment(int count, float interval, Action tick, Action done)
    {
        this.count = count;
        this.interval = interval;
        this.tick = tick;
        this.done = done;
        countIndex = 0;
        elapsed = 0;
    }

    /// <summary>True once done has run.</summary>
    internal bool Step(float seconds)
    {
        elapsed += seconds;
        while (countIndex < count && elapsed >= interval)
        {
            elapsed -= interval;
            countIndex++;
            tick?.Invoke();
            if (countIndex == count)
            {
                done?.Invoke();
            }
        }
        return countIndex >= count;
    }
}
