/*
 * Runs a common event as a parallel script. refresh keeps an interpreter only while the event's
 * trigger is 2 and its switch is on, and drops it otherwise. update sets the interpreter up again
 * on the event's command list each time it stops running, then updates it.
 */
namespace TallaLor {
  public sealed class Game_CommonEvent {
    private int common_event_id;
    private Game_Interpreter interpreter;
    public Game_CommonEvent(int id) {
      common_event_id = id;
      refresh();
    }
    public int trigger {
      get { return Database.common_events_data.GetData()[common_event_id].trigger; }
    }
    public int switch_id {
      get { return Database.common_events_data.GetData()[common_event_id].switch_id; }
    }
    public void refresh() {
      if (trigger == 2 && Globals.game_switches[switch_id]) {
        // An existing interpreter is kept, so a refresh does not restart a script that is running.
        if (interpreter == null) {
          interpreter = new Game_Interpreter();
        }
      } else {
        interpreter = null;
      }
    }
    public void update() {
      if (interpreter != null) {
        if (!interpreter.running) {
          interpreter.setup(Database.common_events_data.GetData()[common_event_id].list, 0);
        }
        interpreter.update();
      }
    }
  }
}
