using System.Collections.Generic;
using UnityEngine;

// The game's sounds: a clip plays from playSound until stopSound, at the object that started it.
public static class MySound {

	internal static readonly Dictionary<SOUND_CLIP, Transform> playing = new Dictionary<SOUND_CLIP, Transform>();

	public static void playSound(SOUND_CLIP clip, Transform at, bool loop)
	{
		// Called every frame of a bowling state: a clip that is already playing goes on.
		if(!playing.ContainsKey(clip))
			playing[clip] = at;
	}

	public static void stopSound(SOUND_CLIP clip)
	{
		playing.Remove(clip);
	}
}
