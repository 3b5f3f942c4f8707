/*
 * Runs ScheduledTask instances whose next_launch has passed, keeping them in a list sorted by
 * launch time so each Update only needs to check the head. A due task is removed before it
 * executes and is re-added through Schedule unless it reports terminated. Schedule marks the list
 * to be sorted again at the next Update. A frame counter calls the virtual Refresh every
 * refresh_period_frames + 1 updates, for subclasses to override.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Common
{
  public class Scheduler
  {
    List<ScheduledTask> tasks;
    int frame;
    int refresh_period_frames;
    bool needs_sort;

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
      needs_sort = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Pause()
    {
      paused = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Start()
    {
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
          // The wrapped exception names the failing task and keeps the original as InnerException,
          // and the tasks before it in the list have already been started.
          throw new Exception("Scheduler.Start failed for " + scheduledTask.name + "because " + ex.Message, ex);
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update()
    {
      // While paused, neither the tasks nor the frame counter advance.
      if (paused)
      {
        return;
      }
      if (needs_sort)
      {
        needs_sort = false;
        Sort();
      }
      try
      {
        // Tasks re-added during this pass sit unsorted at the end of the list until the next
        // Update sorts them.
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
        // A refresh period of zero or less empties the task list after every Update, whether or
        // not any task ran.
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
      needs_sort = true;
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
        // Only the first task with an exactly equal name is restarted, which resets its launch to
        // now plus its delay. An unknown name does nothing.
        if (string.Compare(operationName, scheduledTask.name, StringComparison.Ordinal) == 0)
        {
          scheduledTask.Start();
          needs_sort = true;
          return;
        }
      }
    }
  }
}
