using UnityEngine;

/// <summary>
/// A team's flag: the URLs of its two pictures and the loaded textures.
/// </summary>
public class TeamFlag
{
	public string urlNormal;
	public string urlActive;
	public Texture2D normalTexture;
	public Texture2D activeTexture;
}
