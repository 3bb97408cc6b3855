// A batsman's innings, shown by the banners; the runner is one too.
public class Batsman
{
	public string Name;
	public string outStatus;
	public int BatsmanRuns;
	public int BallsPlayed;
	public int Fours;
	public int Sixes;
}
