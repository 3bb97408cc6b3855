using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All state is static, so every instance and GetInstance caller shares the same team, date and
/// winner data.
/// </summary>
public class DailyWinnerDetails
{
    public static string team_1;
    public static string team2;
    public static string realTeam_1;
    public static string realTeam_2;
    public static string date;
    public static int CoinsToDailyWinner;

    public static Dictionary<string, string> PreviousData { get; set; }
    public static ArrayList HitOutWinners { get; set; }
    public DailyWinnerDetails()
    {
        // Creating an instance creates the shared PreviousData and HitOutWinners only when they
        // are missing, so data already stored in them stays.
        PreviousData = PreviousData ?? new Dictionary<string, string>();
        HitOutWinners = HitOutWinners ?? new ArrayList();
    }

    static DailyWinnerDetails()
    {
        // Ensures HitOutWinners is non-null even before any instance exists; PreviousData stays
        // null until an instance or GetInstance creates it.
        HitOutWinners = new ArrayList();
    }

    public static DailyWinnerDetails GetInstance()
    {
        // PreviousData is created on the first call only; later calls keep what is stored in it.
        PreviousData = PreviousData ?? new Dictionary<string, string>();
        return GenerateSingleton<DailyWinnerDetails>.GetInstance();
    }
    public void ClearPreviousData()
    {
        PreviousData.Clear();
    }
}
