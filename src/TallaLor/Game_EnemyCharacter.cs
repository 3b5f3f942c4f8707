/*
 * Holds the graphic name, index and enemy name of an enemy shown as a character.
 */
using Microsoft.Xna.Framework;

namespace TallaLor {
  public sealed class Game_EnemyCharacter {
    public int index;
    public string name;
    public string enemyName;

    public Game_EnemyCharacter(string charName, int index, string enemyName) {
      this.name = charName;
      this.index = index;
      this.enemyName = enemyName;
    }
  }
}
