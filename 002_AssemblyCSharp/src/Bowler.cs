// A bowler's figures, shown by the banners as OverCount + goodBallsThrown * 0.1 overs.
public class Bowler
{
	public string Name;
	public int OverCount;
	public int goodBallsThrown;
	public int BowlerRuns;
	public int Wickets;
	public int BowlerExtras;
}
