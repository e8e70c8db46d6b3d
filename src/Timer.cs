/*
 * Countdown measured against the UTC wall clock, so it keeps running whatever Time.timeScale is.
 */
using System;

public class Timer
{
    private TimeSpan duration;

    public DateTime StartTime { get; private set; }
    public DateTime FinishedTime { get; private set; }
    public float Duration { get { return (float)duration.TotalSeconds; } }

    /// <summary>
    /// The default of 0 seconds makes a new timer expired at once.
    /// </summary>
    public Timer(float seconds = 0)
    {
        Start(seconds);
    }

    public bool IsExpired()
    {
        return DateTime.UtcNow >= FinishedTime;
    }

    /// <summary>
    /// If the timer has expired, restarts it from now with the same duration and returns true;
    /// otherwise returns false. Polling it gives a repeating interval.
    /// </summary>
    public bool IsReset()
    {
        if (IsExpired())
        {
            FinishedTime = DateTime.UtcNow + duration;
            return true;
        }

        return false;
    }

    public void Start(float seconds)
    {
        this.duration = TimeSpan.FromSeconds(seconds);
        FinishedTime = DateTime.UtcNow + duration;
    }
}
