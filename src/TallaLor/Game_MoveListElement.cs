using System;
using System.IO;

namespace TallaLor {
  public sealed class Game_MoveListElement : IBinarizable {
    public int type;
    public object args;
    //used to save the move_list in character.
    public Game_MoveListElement() {
    }
    public Game_MoveListElement(int type, object args) {
      this.type = type;
      this.args = args;
    }
    /// <summary>
    /// args ends up as either a string or an int, depending on how the stored literal starts.
    /// </summary>
    public void binary_read(BinaryReader b) {
      type = b.ReadInt32();
      var literal = b.ReadString();
      //sets args to its ruby (.inspect) value.
      if (literal.StartsWith("[\"")) {
        args = literal.Substring(2, literal.Length - 4);
      } else {
        // Any other literal loses its last character and is parsed as an integer. A non-numeric
        // value throws.
        args = Convert.ToInt32(literal.Substring(0, literal.Length - 1));
      }
    }
    /// <summary>
    /// args goes out as the one literal binary_read parses: ["text" plus a line end for a string,
    /// the number plus a line end otherwise (0 when there is none).
    /// </summary>
    public void binary_write(BinaryWriter b) {
      b.Write(type);
      if (args is string) {
        b.Write("[\"" + args + "\"\n");
      } else {
        b.Write(Convert.ToInt32(args) + "\n");
      }
    }
  }
}
