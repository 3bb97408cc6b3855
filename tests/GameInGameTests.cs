using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Job G19: the in-game pieces on the engine's stand-in, with the parts of the stadium scene they use.
// InGamecontroller's own Start needs the stadium scene, which is not written: it stays disabled here.
[Collection("Engine")]
public class GameInGameTests
{
	readonly GameFixture game = new GameFixture();
	readonly InGamecontroller controller;

	public GameInGameTests()
	{
		controller = new GameObject("InGamecontroller").AddComponent<InGamecontroller>();
		controller.enabled = false;
		BatsmanScript batsman = new GameObject("Batsman").AddComponent<BatsmanScript>();
		batsman.BatsmanObject = new Batsman { Name = "Opener" };
		batsman.RunnerObject = new Batsman { Name = "Runner" };
		new GameObject("Bowler").AddComponent<BowlerScript>().BowlerObject = new Bowler { Name = "Quick" };
		Time.timeScale = 10f;
	}

	// The length cursor, five length marks 5 units apart, and the indicator once started.
	static BallIndicatorScript Indicator(int max, int min)
	{
		new GameObject("BallCursor") { tag = "Ball_Cursor" }.AddComponent<BallCursor>();
		BallIndicatorScript indicator = new GameObject("BallIndicator").AddComponent<BallIndicatorScript>();
		indicator.bowlingMaxSpeed = max;
		indicator.bowlingMinSpeed = min;
		indicator.BallLengthTypes = Enumerable.Range(0, 5).Select(i =>
		{
			GameObject mark = new GameObject("Length" + i);
			mark.transform.position = new Vector3(0f, 0f, 5f * i);
			return mark.transform;
		}).ToArray();
		Engine.Frame();
		return indicator;
	}

	static GameObject Part(string name)
	{
		GameObject part = new GameObject(name);
		part.AddComponent<Renderer>().enabled = false;
		return part;
	}

	// The effect camera's objects in the stadium.
	static EffectHandler EffectRig()
	{
		EffectHandler handler = new GameObject("EffectHandler").AddComponent<EffectHandler>();
		handler.glowRight = Part("glowRight");
		handler.glowLeft = Part("glowLeft");
		handler.EffectType = Part("EffectType");
		handler.EffectType.AddComponent<Animation>();
		handler.Yellow_Patch = Part("Yellow_Patch");
		handler.BlurEffect = Part("BlurEffect");
		handler.effectCamera = new GameObject("EffectCamera").AddComponent<Camera>();
		return handler;
	}

	[Fact]
	public void G19_BowlingIndicatorPlacesTheCursorThenSetsSpeedAndSpin()
	{
		BallIndicatorScript indicator = Indicator(150, 90);
		controller.isPlayerBatting = true;
		indicator.setBallCursor();
		Assert.Equal(INGAME_STATES.SET_BOWLING_SPEED, controller.currentState);
		Assert.InRange((int)indicator.ballLenghtType, 0, 4);
		Assert.Equal(indicator.ballLenghtType, indicator.GetBallLengthType());

		Assert.True(game.RunUntil(() =>
		{
			indicator.setBowlingSpeed();
			return controller.currentState == INGAME_STATES.SET_SPIN_DIR;
		}));
		Assert.InRange(indicator.indicatorCurrentValue, 0.4f, 0.92f);
		Assert.Equal(indicator.indicatorCurrentValue >= 0.85f, indicator.isNoBall);

		indicator.SetSpinDirection();
		Assert.Equal(INGAME_STATES.START_BOWLING, controller.currentState);
		Assert.InRange(indicator.getSpinDirection(), (int)indicator.ballLenghtType == 0 ? 0 : -2, (int)indicator.ballLenghtType == 0 ? 0 : 2);
		Assert.Equal((int)(150 - 60 * indicator.indicatorCurrentValue), indicator.GetBowlingspeed());

		// The speed dial of the next ball starts from zero while the pitch is shown.
		controller.setCurrentInGameStateTo(INGAME_STATES.SHOW_PITCH);
		indicator.DisplayIndicator();
		Assert.Equal(0f, indicator.indicatorCurrentValue);

		// The player bowls. The camera, 10 up over z = 5 and looking 45° down, sees the pitch at z = 15
		// (length 3) on the screen's middle row, three quarters across at x = 10√2 · tan 30° · 1.5 / 2.
		GameObject view = new GameObject("Camera") { tag = "MainCamera" };
		view.AddComponent<Camera>();
		view.transform.position = new Vector3(0f, 10f, 5f);
		view.transform.Rotate(new Vector3(45f, 0f, 0f));
		new GameObject("TapControl").AddComponent<TapControl>();
		controller.isPlayerBatting = false;
		Pointer(720, 320, true);
		indicator.setBallCursor();
		Assert.Equal(15f, indicator.BallCursorTrans.position.z, 3);
		Assert.Equal(6.124f, indicator.BallCursorTrans.position.x, 3);
		Assert.Equal(INGAME_STATES.SHOW_PITCH, controller.currentState);
		Pointer(720, 320, false);
		indicator.setBallCursor();
		Assert.Equal(INGAME_STATES.SET_BOWLING_SPEED, controller.currentState);
		Assert.Equal((BALL_LENGTH_TYPES)3, indicator.ballLenghtType);

		// A tap on the dial's button sets the speed; the bowl button (781, 560 from the top left) bowls.
		Pointer(480, 320, true);
		indicator.setBowlingSpeed();
		Assert.Equal(INGAME_STATES.SET_BOWLING_SPEED, controller.currentState);
		Pointer(480, 320, false);
		indicator.setBowlingSpeed();
		Assert.Equal(INGAME_STATES.SET_SPIN_DIR, controller.currentState);
		Pointer(850, 40, true);
		indicator.SetSpinDirection();
		Assert.Equal(INGAME_STATES.START_BOWLING, controller.currentState);
	}

	// The host's pointer (pixels from the bottom left), then a frame.
	static void Pointer(float x, float y, bool pressed)
	{
		Engine.Pointer(x, y, pressed);
		Engine.Frame();
	}

	// As the in-game HUD would: BannersGUI once a frame until the banner is gone (a live-match banner: its own
	// board alone, no hold).
	[Theory]
	[InlineData(BANNERS.BANNER_BATSMAN_DETAILS, 26, 1.4f)]
	[InlineData(BANNERS.BANNER_BOWLER_DETAILS, 26, 1.4f)]
	[InlineData(BANNERS.BANNER_OPENING_BATSMEN, 111, 3f)]
	[InlineData(BANNERS.BANNERS_LIVEMATCH_DETAILS, 15, 0f)]
	public void G19_BannersSlideInHoldThenSlideOutToNone(BANNERS banner, int callsToSlideIn, float hold)
	{
		Banners banners = new GameObject("Banners").AddComponent<Banners>();
		banners.DisplayBanner(banner);
		Assert.True(banners.showBanner);
		int calls = 0, slidIn = 0;
		Stopwatch limit = Stopwatch.StartNew();
		while (banners.currentBanner != BANNERS.NONE && limit.Elapsed.TotalSeconds < 10)
		{
			Engine.Frame();
			banners.BannersGUI();
			calls++;
			if (slidIn == 0 && banners.reverse) slidIn = calls;
			Thread.Sleep(2);
		}
		Assert.Equal(BANNERS.NONE, banners.currentBanner);
		Assert.False(banners.showBanner);
		Assert.Equal(callsToSlideIn, slidIn);
		Assert.True(Time.time - banners.StartTime >= hold);
	}

	[Theory]
	[InlineData(EFFECTS.EFFECT_2_RUNS, INGAME_STATES.SHOW_PITCH)]
	[InlineData(EFFECTS.EFFECT_WIDE, INGAME_STATES.START_BOWLING)]
	public void G19_EffectHandlerShowsTheEffectsTextureForOnePointFourSeconds(EFFECTS effect, INGAME_STATES after)
	{
		EffectHandler handler = EffectRig();
		controller.setCurrentInGameStateTo(INGAME_STATES.START_BOWLING);
		handler.StartEffect(effect);
		Renderer shown = handler.EffectType.GetComponent<Renderer>();
		Assert.True(shown.enabled && handler.effectCamera.enabled && handler.showEffect);
		Assert.Same(Images.getTexture((IMAGE_TYPE)Enum.Parse(typeof(IMAGE_TYPE), "TEX_" + effect)), shown.material.mainTexture);
		Assert.Same(Images.getTexture(IMAGE_TYPE.TEX_ROUND_GLOW_PATCH), handler.glowLeft.GetComponent<Renderer>().material.mainTexture);

		Assert.True(game.RunUntil(() => !handler.showEffect));
		Assert.True(Time.time >= 1.4f);
		Assert.False(shown.enabled || handler.effectCamera.enabled);
		Assert.Null(shown.material.mainTexture);
		Assert.Equal(EFFECTS.NONE, handler.curentEffet);
		Assert.Equal(after, controller.currentState);
	}

	[Fact]
	public void G19_EffectsShowNowOrLaterAndRunEffectsCloseThemselvesInFunMode()
	{
		EffectRig();
		Effects effects = new GameObject("Effects").AddComponent<Effects>();
		effects.DisplayEffect(EFFECTS.EFFECT_4_RUNS);
		effects.EffectsGUI();
		Assert.False(game.RunUntil(() => !effects.showEffect, 0.3f));

		float asked = Time.time;
		effects.DisplayEffectAfter(EFFECTS.EFFECT_OUT, 0.5f);
		Assert.True(game.RunUntil(() => effects.currentEffect == EFFECTS.EFFECT_OUT));
		Assert.True(Time.time - asked >= 0.5f);

		// NONE cancels a delayed effect still waiting.
		effects.DisplayEffectAfter(EFFECTS.EFFECT_WIDE, 0.5f);
		effects.DisplayEffect(EFFECTS.NONE);
		Assert.False(game.RunUntil(() => effects.currentEffect == EFFECTS.EFFECT_WIDE, 0.3f));

		game.Manager.isFunMode = true;
		controller.setCurrentInGameStateTo(INGAME_STATES.START_BOWLING);
		effects.DisplayEffect(EFFECTS.EFFECT_1_RUN);
		Assert.True(game.RunUntil(() => !effects.showEffect));
		Assert.Equal(EFFECTS.NONE, effects.currentEffect);
		Assert.Equal(INGAME_STATES.SHOW_PITCH, controller.currentState);
	}

	[Fact]
	public void G19_DuckAnimationEndsTheBatsmansExitWithAStatusCheck()
	{
		EffectHandler handler = EffectRig();
		Effects effects = new GameObject("Effects").AddComponent<Effects>();
		controller.setCurrentInGameStateTo(INGAME_STATES.BATSMAN_EXIT_GROUND);
		controller.isBattingBowling = controller.isPlayerBatting = true;
		controller.TotalOversToPlay = controller.NoOfOversDone = 2;
		controller.CurrentMatchRuns = 50;
		effects.DisplayEffect(EFFECTS.DUCK_ANIMATION);
		int calls = 0;
		while (effects.showEffect && calls < 1000)
		{
			effects.EffectsGUI();
			calls++;
		}
		Assert.Equal(Screen.width / 5, calls);
		Assert.Equal(EFFECTS.NONE, effects.currentEffect);
		Assert.False(handler.showEffect);
		// The first innings is over: the other side needs one run more.
		Assert.True(controller.inningChange);
		Assert.Equal(51, controller.TargetRuns);
		Assert.False(controller.isPlayerBatting);
		Assert.Equal(0, controller.NoOfOversDone);
	}

	[Fact]
	public void G19_FadeInRaisesTheAlphaPastTheMarkThenStops()
	{
		Renderer plane = new GameObject("FadePlane").AddComponent<Renderer>();
		Color clear = plane.material.color;
		clear.a = 0f;
		plane.material.color = clear;
		// At the real frame rate (frames about 10 ms apart) the plane fades in over frames, and stays a colour.
		Time.timeScale = 1f;
		Engine.Frame();
		plane.gameObject.AddComponent<FadeIN>();
		int frames = 0;
		for (; plane.material.color.a < 0.56f && frames < 500; frames++)
		{
			Engine.Frame();
			Thread.Sleep(10);
		}
		Assert.InRange(frames, 3, 499);
		float alpha = plane.material.color.a;
		Assert.InRange(alpha, 0.56f, 1f);
		Engine.RunFrames(5);
		Assert.Equal(alpha, plane.material.color.a);
	}
}
