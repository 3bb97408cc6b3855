using System;
using com.shephertz.app42.paas.sdk.csharp.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Every test touching the engine's stand-in or the game's static state runs in this collection, one at a time.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

// A fresh engine, server (App42), Facebook account and PlayerPrefs, with the game's persistent scene pieces that
// the server callbacks dereference, built as the engine builds them (GameManager's Awake makes GameManager.sp).
// Make one at the start of each test (or in the test class's constructor).
public class GameFixture
{
	public readonly GameManager Manager;
	public readonly PhotoPicker Picker;
	public readonly IGameLoading Loading;
	public readonly LoadReward Reward;

	public GameFixture()
	{
		Engine.Reset();
		App42StandIn.Reset();
		Facebook.StandIn.Reset();
		// Downloads the game starts (Facebook pictures and the like) fail at once instead of leaving the machine.
		TorlaraTestBase.Offline();
		GameManager.currentPopUp = POP_TYPE.NONE;
		GameManager.isTryToConnectServer = GameManager.issavedata = false;
		Manager = new GameObject("GameManager").AddComponent<GameManager>();
		Picker = new GameObject("PhotoPicker").AddComponent<PhotoPicker>();
		Loading = new GameObject("IGameLoading").AddComponent<IGameLoading>();
		Reward = new GameObject("LoadReward").AddComponent<LoadReward>();
	}

	// Frames until done() holds or the seconds (real time) pass; returns done().
	public bool RunUntil(Func<bool> done, float seconds = 5f)
	{
		return Engine.RunUntil(done, seconds);
	}
}
