#region Header
/**
 * Condition.cs
 *   Simple enum for specifying a parser state
 **/
#endregion




namespace LitJson
{
	/// <summary>
	/// Declared without an access modifier, so it is internal to this assembly.
	/// </summary>
	enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
