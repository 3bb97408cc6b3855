/// <summary>
/// A memberless class whose only constructor is private, so only its own code can create it.
/// </summary>
public class FetchTimeTable {
    private FetchTimeTable()
    {

    }
}
