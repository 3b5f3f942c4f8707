using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace Common
{
  public class Scheduler
  {
    List<ScheduledTask> tasks;
    int frame;
    int refresh_period_frames;
    bool y;

    public bool paused
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set; [MethodImpl(MethodImplOptions.NoInlining)]
      get;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Scheduler(int refresh_period_frames)
    {
      tasks = new List<ScheduledTask>();
      frame = 0;
      this.refresh_period_frames = refresh_period_frames;
      y = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Pause()
    {
      paused = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Start()
    {
      string operationName = "Scheduler.Start";
      paused = false;
      for (int i = 0; i < tasks.Count; i++)
      {
        ScheduledTask scheduledTask = tasks[i];
        try
        {
          scheduledTask.Start();
        }
        catch (Exception ex)
        {
          string[] array = new string[5] { operationName, " failed for ", scheduledTask.name, "because ", string.Empty };
          MemberInfo[] member = typeof(Exception).GetMember("Message");
          array[4] = ((member == null || member.Length == 0) ? string.Empty : ex.Message);
          throw new Exception(string.Concat(array), ex);
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update()
    {
      if (paused)
      {
        return;
      }
      if (y)
      {
        y = false;
        Sort();
      }
      try
      {
        while (tasks.Count > 0 && tasks[0].next_launch <= Time.systemClock.Now.UtcDateTime)
        {
          ScheduledTask scheduledTask = tasks[0];
          tasks.RemoveAt(0);
          try
          {
            scheduledTask.Execute();
          }
          catch (Exception)
          {
          }
          if (!scheduledTask.terminated)
          {
            Schedule(scheduledTask);
          }
        }
      }
      finally
      {
        if (refresh_period_frames <= 0)
        {
          tasks.Clear();
        }
        else if (frame >= refresh_period_frames)
        {
          frame = 0;
          Refresh();
        }
        else
        {
          frame++;
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void Refresh()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Schedule(ScheduledTask task)
    {
      tasks.Add(task);
      y = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Sort()
    {
      tasks.Sort((ScheduledTask task1, ScheduledTask task2) => DateTime.Compare(task1.next_launch, task2.next_launch));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Request(string operationName)
    {
      for (int i = 0; i < tasks.Count; i++)
      {
        ScheduledTask scheduledTask = tasks[i];
        if (string.Compare(operationName, scheduledTask.name, StringComparison.Ordinal) == 0)
        {
          scheduledTask.Start();
          y = true;
          return;
        }
      }
    }
  }
}
