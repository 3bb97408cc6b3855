using System.Collections.Generic;
using UnityEngine;

// The game's textures, loaded once from Resources/TEXTURES/<IMAGE_TYPE name>.
public static class Images {

	static readonly Dictionary<IMAGE_TYPE, Texture2D> textures = new Dictionary<IMAGE_TYPE, Texture2D>();

	public static Texture2D getTexture(IMAGE_TYPE type)
	{
		Texture2D tex;
		// A null cached entry, as after a failed load or a destroyed texture, is loaded again.
		if(!textures.TryGetValue(type, out tex) || tex == null)
		{
			tex = Resources.Load("TEXTURES/" + type) as Texture2D;
			textures[type] = tex;
		}
		return tex;
	}
}
