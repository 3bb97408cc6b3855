#region Header
/**
 * WrapperFactory.cs
 *   Delegate for customizing JsonData object instantiation behavior.
 **/
#endregion


using System; 


namespace LitJson
{
    /// <summary>
    /// Takes no arguments, so the factory alone decides which wrapper it returns.
    /// </summary>
    public delegate IJsonWrapper WrapperFactory ();
}
