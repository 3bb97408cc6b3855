/// <summary>
/// Contract with one parameterless method, GetIPlLeaderBoard, that returns nothing.
/// </summary>
public interface IPLLeaderBoard
{
	void GetIPlLeaderBoard();

}
