// The host's part of the game, as the engine does it with the first scene: one GameObject per
// persistent component, frames for a while, then OnApplicationQuit. It calls nothing of the game
// beyond the engine's messages.
using System;
using System.Globalization;
using CyvoTro.Ads;
using CyvoTro.GooglePlayGameServices;
using CyvoTro.InApp;
using UnityEngine;
using UnityEngine.StandIn;

public static class Scene
{
	public static readonly Type[] Components = {
		typeof(GameManager), typeof(IGameLoading), typeof(PhotoPicker), typeof(LoadReward), typeof(CallCustomCode),
		typeof(PushController), typeof(TorlaraAdaptor), typeof(FlurryIntegration), typeof(InAppIntegration),
		typeof(UnibillAdapter), typeof(GoogleIABEventListener), typeof(PokktVideoAdapter), typeof(PokketDemo),
		typeof(ValrotixAdmofiManager), typeof(GPGSAdapter), typeof(GPGSMediator), typeof(LeadBoltAds) };

	// Loads the first scene: Awake and OnEnable now, Start before the first frame's Update.
	public static void Load()
	{
		foreach (Type type in Components)
			new GameObject(type.Name).AddComponent(type);
	}

	// example [seconds]: runs the scene for the given seconds (default 20), then quits.
	public static void Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 20f;
		Load();
		Engine.RunUntil(() => false, seconds);
		Engine.Quit();
		Engine.RunUntil(() => false, 3f);
		Debug.Log("Host: the game has quit");
	}
}
