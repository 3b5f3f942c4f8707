/*
 * Wraps a callback with a start delay, a repeat period and a retry interval, and moves it through
 * NotStarted, Started, Looping, Retrying and Stopped as Execute reports success or failure. Start
 * sets the first next_launch from the system clock. Execute runs the callback and sets the
 * following next_launch, and terminated tells the owner to stop rescheduling the task. A period of
 * zero means the task runs once on success, while a failure switches it to retry timing.
 */
using System;
using System.Runtime.CompilerServices;

namespace Common
{
  public sealed class ScheduledTask
  {
    string _name;
    State _state;
    int _delay_seconds;
    int _period_seconds;
    int _seconds_between_retry;
    object persistent_state;
    Func<object, bool> action;
    bool _terminated;

    public string name
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _name;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set
      {
        _name = value;
      }
    }

    public State state
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _state;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set
      {
        _state = value;
      }
    }

    public int delay_seconds
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _delay_seconds;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set
      {
        _delay_seconds = value;
      }
    }

    public int period_seconds
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _period_seconds;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set
      {
        _period_seconds = value;
      }
    }

    public int seconds_between_retry
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _seconds_between_retry;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set
      {
        _seconds_between_retry = value;
      }
    }

    public DateTime next_launch
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set; [MethodImpl(MethodImplOptions.NoInlining)]
      get;
    }

    public bool terminated
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return _terminated;
      }
    }

    public enum State
    {
      NotStarted,
      Started,
      Looping,
      Retrying,
      Stopped
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ScheduledTask(string name, Action action, int delay_seconds, int period_seconds)
    {
      this.name = name;
      state = State.NotStarted;
      this.delay_seconds = delay_seconds;
      this.period_seconds = period_seconds;
      persistent_state = null;
      // A zero retry interval makes a failed task due again immediately.
      seconds_between_retry = 0;
      // Plain actions are adapted to the Func form and always report success, so such a task never
      // enters Retrying; an exception simply propagates out of Execute.
      this.action = delegate
      {
        action();
        return true;
      };
      // DateTime.MinValue sorts before any real time, so a task added to a Scheduler without Start
      // is due on the next Update.
      next_launch = DateTime.MinValue;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ScheduledTask(string name, Func<object, bool> action, int delay_seconds, int period_seconds)
    {
      this.name = name;
      state = State.NotStarted;
      this.delay_seconds = delay_seconds;
      this.period_seconds = period_seconds;
      persistent_state = null;
      seconds_between_retry = 0;
      this.action = action;
      next_launch = DateTime.MinValue;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public ScheduledTask(string name, Func<object, bool> action, int delay_seconds, int period_seconds, int seconds_between_retry)
    {
      this.name = name;
      state = State.NotStarted;
      this.delay_seconds = delay_seconds;
      this.period_seconds = period_seconds;
      persistent_state = null;
      this.seconds_between_retry = seconds_between_retry;
      this.action = action;
      next_launch = DateTime.MinValue;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Start()
    {
      // The delay counts from the system clock's last refreshed Now, converted to UTC, so a stale
      // clock shifts the launch by the same amount.
      next_launch = Time.systemClock.Now.AddSeconds(delay_seconds).UtcDateTime;
      state = State.Started;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Execute()
    {
      bool succeeded;
      // A looping run passes null, and the other states pass persistent_state, which the
      // constructors also set to null.
      if (state == State.Looping)
      {
        succeeded = action(null);
        next_launch = Time.systemClock.Now.AddSeconds(period_seconds).UtcDateTime;
        if (period_seconds == 0)
        {
          _terminated = true;
          return;
        }
      }
      else
      {
        succeeded = action(persistent_state);
      }
      // The outcome picks the next state. With delay 5, period 60 and retry 10, a first success at
      // t moves the task to Looping, due at t+60, and a failure moves it to Retrying, due at t+10.
      // A later retry success resumes Looping at the 60-second period.
      if (state == State.Retrying)
      {
        if (succeeded)
        {
          if (period_seconds > 0)
          {
            next_launch = Time.systemClock.Now.AddSeconds(period_seconds).UtcDateTime;
            state = State.Looping;
            return;
          }
          state = State.Stopped;
          _terminated = true;
          return;
        }
      }
      else
      {
        if (succeeded)
        {
          if (period_seconds > 0)
          {
            next_launch = Time.systemClock.Now.AddSeconds(period_seconds).UtcDateTime;
            state = State.Looping;
            return;
          }

          state = State.Stopped;
          _terminated = true;
          return;
        }
        // Failures from Started and from Looping both become Retrying. A failure while already
        // Retrying keeps that state and falls through to the retry time below.
        state = State.Retrying;
      }
      // This is reached only after a failure, and the time counts from the current clock, not from
      // the previous launch.
      next_launch = Time.systemClock.Now.AddSeconds(seconds_between_retry).UtcDateTime;
    }
  }
}
