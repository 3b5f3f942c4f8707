/// <summary>
/// Public leaderboard row. The constructor ignores data, so every field keeps its default.
/// </summary>
internal sealed class Game_PublicTable
{
    public string display_name;
    public int party_level;
    public int ladder;
    public float win_loss_ratio;
    public int[] class_preview;
    public int rank;

    public Game_PublicTable(string data)
    {
    }
}
