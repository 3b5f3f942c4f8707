using Microsoft.Xna.Framework;

namespace TallaLor {
  public sealed class Game_EnemyCharacter {
    public int index;
    public string name;
    public string enemyName;

    /// <summary>
    /// The second argument is stored as index.
    /// </summary>
    public Game_EnemyCharacter(string charName, int dummy, string enemyName) {
      this.name = charName;
      this.index = dummy;
      this.enemyName = enemyName;
    }
  }
}
