/// <summary>
/// The screen the game is on; the screens read it.
/// </summary>
public class GameStates
{
	public static GAME_STATE currentState;

	public static void SetCurrent_State_TO(GAME_STATE state)
	{
		currentState = state;
	}
}

public enum GAME_STATE
{
	MAIN_MENU,
	MAINMENU_FBLOGIN,
	STORE,
	T20_FIXTURE_SCREEN,
	INGAME
}
