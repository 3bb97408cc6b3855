/*
 * A serializable pair of strings kept in private fields that Unity saves and that properties read
 * and write.
 */
using UnityEngine;

[System.Serializable]
public class Pair
{
	[SerializeField]
    private string _Value1;
    
	public string Value1{
		get{ return _Value1; }
		set{ _Value1 = value; }
	}
	[SerializeField]
    private string _Value2;
    
	public string Value2{
		get{ return _Value2; }
		set{ _Value2 = value; }
	}
}
