/*
 * Collects log lines in an in-memory buffer and appends them to a file through a FileManager only
 * when Flush, Close or transferDataToFile runs, so nothing reaches disk before one of those calls.
 * Every log overload ends in log(string, Category), which can prefix the category and the system
 * clock time. Time holds two static Clock instances that advance only when Time.Update is called,
 * so a timestamp shows the last refresh rather than the moment of logging.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Common
{
  public class Log
  {
    public List<string> _buffer;
    public string file_name;
    bool binary_mode;
    public bool category_and_date;
    FileManager file_manager;
    long max_log_size;

    public enum Category
    {
      General,
      Proc,
      Error,
      All
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Log(FileManager file_manager, string file_name, bool category_and_date)
      : this(file_manager, file_name, category_and_date, false, false)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Log(FileManager file_manager, string file_name, bool category_and_date, bool file_recreate, bool log_in_binary)
    {
      // With file_recreate set, any existing log is deleted before the first write, so each run
      // starts a new file. In that case file_manager must not be null.
      if (file_recreate && file_manager.FileExists(file_name))
      {
        file_manager.DeleteFile(file_name);
      }
      _buffer = new List<string>();
      binary_mode = log_in_binary;
      this.file_manager = file_manager;
      // transferDataToFile compares the file's size in bytes against this limit of one million.
      max_log_size = 1000000L;
      this.file_name = file_name;
      this.category_and_date = category_and_date;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void log(string format, params object[] args)
    {
      log(string.Format(format, args));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void log(string str)
    {
      log(str, Category.General);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void log(object obj)
    {
      log(obj as string);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void log(string str, Category category)
    {
      if (category_and_date)
      {
        // The result looks like "Error:<time>:disk full", with the enum name from ToString and the
        // time that Time.Update last stored in the clock.
        str = category + ":" + Time.systemClock.Now + ":" + str;
      }
      _buffer.Add(str);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void error(string str)
    {
      log(str, Category.Error);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void error(string str, Exception ex)
    {
      log(str + " " + ex.Message, Category.Error);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void Flush()
    {
      // An empty buffer skips the file write entirely, so Flush is cheap to call often.
      if (_buffer.Count > 0)
      {
        var text = new StringBuilder();
        foreach (string item in _buffer)
        {
          // Each line ends with a bare "\n", and the whole batch is appended in one UTF-8 write
          // through merge, whose Append mode creates the file if it is missing.
          text.Append(item + "\n");
        }
        _buffer.Clear();
        file_manager.merge(file_name, text.ToString());
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void transferDataToFile()
    {
      if (file_manager == null)
      {
        // Without a file manager, the log falls back to the user's Documents folder.
        file_manager = new FileManager_StorageFolder(FileManager_StorageFolder.documents(), true);
      }
      if (file_manager.FileExists(file_name))
      {
        long fileSize = file_manager.GetFileSize(file_name);
        // Over the limit, the whole file is deleted rather than trimmed, so the following Flush
        // starts a new file holding only the pending lines.
        if (fileSize > max_log_size)
        {
          file_manager.DeleteFile(file_name);
        }
      }
      Flush();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Close()
    {
      Flush();
    }

    public float unreportedProgress;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Warn(string format, params object[] args)
    {
      // Warnings go to the General category, and only the "Warning: " text prefix marks them.
      log("Warning: " + string.Format(format, args));
    }
  }

  public static class Time
  {
    private static Clock _systemClock;
    private static Clock _networkClock;
    public static int frames;
    public static int refresh_frames;

    public static Clock systemClock
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        if (_systemClock == null)
        {
          // The clock is created lazily with no compensation, and its Now stays at the default
          // DateTimeOffset until the first Update.
          _systemClock = new Clock(0.0);
        }
        return _systemClock;
      }
    }

    public static Clock networkClock
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        if (_networkClock == null)
        {
          _networkClock = new Clock(0.0);
        }
        return _networkClock;
      }
    }

    public static double NetworkCompensation
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        // Only the network clock is shifted; the system clock keeps zero compensation.
        networkClock.CompensationSeconds = value;
      }
    }

    /// <summary>
    /// Refreshes both clocks only once every refresh_frames + 1 calls, because frames counts up to
    /// refresh_frames and then resets. With refresh_frames 2 the clocks update on the third, sixth
    /// and ninth calls; with the default of 0 they update on every call.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Update()
    {
      if (frames >= refresh_frames)
      {
        systemClock.Update();
        networkClock.Update();
        frames = 0;
      }
      else
      {
        frames++;
      }
    }
  }

  public sealed class Clock
  {
    internal double CompensationSeconds;
    public DateTimeOffset Now;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Clock(double compensationSeconds)
    {
      CompensationSeconds = compensationSeconds;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update()
    {
      // Compensation is subtracted, so 2.5 makes Now read 2.5 seconds behind UTC, and a negative
      // value moves it ahead.
      Now = DateTimeOffset.UtcNow.AddSeconds(-CompensationSeconds);
    }
  }
}
