/// <summary>
/// Public leaderboard row, parsed from the server's ';'-separated row: name, party level, ladder
/// position, win/loss ratio, class preview (comma list), rank.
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
        string[] fields = data.Split(';');
        display_name = fields[0];
        party_level = System.Convert.ToInt32(fields[1]);
        ladder = System.Convert.ToInt32(fields[2]);
        win_loss_ratio = System.Convert.ToSingle(fields[3], System.Globalization.CultureInfo.InvariantCulture);
        class_preview = System.Array.ConvertAll(fields[4].Split(','), System.Convert.ToInt32);
        rank = System.Convert.ToInt32(fields[5]);
    }
}
