#region Header
/**
 * PropertyMetadata.cs
 *   Stores information about a property
 **/
#endregion


using System;
using System.Reflection;


namespace LitJson
{
	/// <summary>
	/// A struct, so a copy taken from a collection does not update the stored entry.
	/// </summary>
	struct PropertyMetadata
	{
		public MemberInfo Info;
		public bool       IsField;
		public Type       Type;
	}
}
