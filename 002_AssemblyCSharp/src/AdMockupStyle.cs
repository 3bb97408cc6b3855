/// <summary>
/// Enumerates two style values, DARK as 0 and LIGHT as 1.
/// </summary>
public enum AdMockupStyle
{
	DARK = 0,
	LIGHT = 1
}
