// EffectHandler draws TEX_EFFECT_1_RUN + effect: the effects keep the order of the TEX_EFFECT_*
// textures from TEX_EFFECT_1_RUN. NONE and DUCK_ANIMATION come after them, so neither shows
// a texture nor counts among the run effects 0 to 2 that return to the pitch.
public enum EFFECTS
{
	EFFECT_1_RUN,
	EFFECT_2_RUNS,
	EFFECT_3_RUNS,
	EFFECT_4_RUNS,
	EFFECT_6_RUNS,
	EFFECT_50_RUNS,
	EFFECT_100_RUNS,
	EFFECT_FREE_HITS,
	EFFECT_NO_BALL,
	EFFECT_NOT_OUT,
	EFFECT_OUT,
	EFFECT_POWER_PLAY,
	EFFECT_RUN_OUT,
	EFFECT_WIDE,
	NONE,
	DUCK_ANIMATION
}

public enum BANNERS
{
	NONE,
	BANNER_OPENING_BATSMEN,
	BANNER_BATSMAN_DETAILS,
	BANNER_BOWLER_TO_BATSMAN_DETAILS,
	BANNER_BOWLER_DETAILS,
	BANNER_UMPIRE_DETAILS,
	BANNER_QUICKMATCH,
	BANNERS_LIVEMATCH_DETAILS
}

public enum INGAME_STATES
{
	SET,
	SET_EXHIBITION,
	SET_IPL,
	SET_WEEKELY_TOURNAMENT,
	SAVED_DATA,
	SAVEDATA_WEEKELY_TOURNAMENT,
	SHOW_PITCH,
	SET_BOWLING_SPEED,
	SET_SPIN_DIR,
	START_BOWLING,
	BATSMAN_EXIT_GROUND
}

// Each ball of a match, saved in PlayerPrefs by its number (InGamecontroller); no member is named
// by the code.
public enum BALL_TYPE
{
}

// The 54 batsman clips are loaded as "AnimationClips/" + (BATSMAN_STATES)i; with no named member
// each clip is named by its number.
public enum BATSMAN_STATES
{
}

// Indexes into BallIndicatorScript.BallLengthTypes (0 to 4); no member is named by the code.
public enum BALL_LENGTH_TYPES
{
}

public enum BOWLER_TYPE
{
	SPIN_BOWLER,
	FAST_BOWLER
}

public enum SOUND_CLIP
{
	INGAME_CROWD_MUSIC
}
