/*
 * Holds the game's tuning values and shared enums as static members: scores, star and balloon
 * layout tables, coin hop values, per-level jump gauge tables, camera and flight timings, and
 * animation names. The camera, coin and balloon classes read several of them directly, so changing
 * a value here changes their behaviour.
 */
using UnityEngine;

/// <summary>
/// アプリケーション： スキージャンプ.
/// 定義ファイル.
/// </summary>
public class SkiJumpDefine : MonoBehaviour
{
	// 風船定義.
	public static int												BALLOON_SCORE = 2000;						// スコア.
	/// <summary>
	/// Four rows of three integers. FEVER_BALLOON_PATTERN below is a single row of three.
	/// </summary>
	public static readonly int[,]									BALLOON_PATTERN =							// 風船配置のパターン.
																	{{ 0, 0, 3}, { 0, 0, 4}, { 0, 1, 5}, { 0, 2, 6}};
	public static readonly int[]									FEVER_BALLOON_PATTERN =
																	{ 4, 5, 6 };

	// 星定義.
	public enum EStar
	{
		SILVER,	// シルバー.
		GOLD,	// ゴールド.
		RAINBOW,// レインボー.
		/// <summary>
		/// MAX has value 3, the number of star kinds declared before it.
		/// </summary>
		MAX,	// 最大数.
	}
	/// <summary>
	/// Silver 250, gold 500, rainbow 800. These are plain static fields, not readonly, so any code
	/// can change them at runtime.
	/// </summary>
	public static int												STAR_SILVER_SCORE = 250;					// スコア.
	public static int												STAR_GOLD_SCORE = 500;						// スコア.
	public static int												STAR_RAINBOW_SCORE = 800;					// スコア.
	/// <summary>
	/// Indexed [pattern, row, column]: four patterns of 3 rows × 4 stars. Later patterns hold more
	/// high-value stars: rainbow counts per pattern are 1, 2, 4, 6 and silver counts are 6, 4, 2,
	/// 1.
	/// </summary>
	public static readonly EStar[,,]								STAR_ARRANGEMENT_PATTERN =					// 配置パターン.
																	{{{EStar.SILVER,	EStar.SILVER,	EStar.SILVER,	EStar.SILVER},
																		{EStar.SILVER,	EStar.SILVER,	EStar.GOLD,		EStar.GOLD},
																		{EStar.RAINBOW,	EStar.GOLD,		EStar.GOLD,		EStar.GOLD}},
	
																	{{EStar.SILVER,		EStar.SILVER,	EStar.SILVER,	EStar.GOLD},
																		{EStar.SILVER,	EStar.GOLD,		EStar.GOLD,		EStar.GOLD},
																		{EStar.RAINBOW,	EStar.RAINBOW,	EStar.GOLD,	EStar.GOLD}},
															
																	{{EStar.SILVER,		EStar.SILVER,	EStar.GOLD, EStar.GOLD},
																		{EStar.RAINBOW,EStar.GOLD,EStar.GOLD,	EStar.GOLD},
																		{EStar.RAINBOW,	EStar.RAINBOW,	EStar.RAINBOW,	EStar.GOLD}},

																	{{EStar.SILVER, EStar.GOLD, EStar.GOLD, EStar.GOLD},
																		{EStar.RAINBOW,	EStar.RAINBOW,	EStar.GOLD,		EStar.GOLD},
																		{EStar.RAINBOW,	EStar.RAINBOW,	EStar.RAINBOW,	EStar.RAINBOW}}};
	/// <summary>
	/// Same 3 × 4 shape as one pattern above, holding 9 rainbows and no silver.
	/// </summary>
	public static readonly EStar[,]									FEVER_STAR_ARRANGEMENT_PATTERN =			// フィーバー配置パターン.
																	{
																		{EStar.RAINBOW, EStar.RAINBOW, EStar.GOLD, EStar.GOLD},
																		{EStar.RAINBOW, EStar.RAINBOW, EStar.RAINBOW, EStar.GOLD},
																		{EStar.RAINBOW, EStar.RAINBOW, EStar.RAINBOW, EStar.RAINBOW}};

	// コイン定義.
	public readonly static float									COIN_JUMP_MAX = 0.5f;						// ジャンプ最大量.
	/// <summary>
	/// Start speed of the coin hop. SkiJumpCoin rises until its height passes COIN_JUMP_MAX (0.5),
	/// then falls.
	/// </summary>
	public readonly static float									COIN_JUMP_SPEED = 2.5f;						// ジャンプ速度.

	public readonly static float									COIN_ADD_JUMP_SPEED = 0.1f;					// ジャンプON速度.
	public readonly static float									COIN_ADD_DROP_SPEED = 0.2f;					// 落下ON速度.

	// スター定義.
	public readonly static float									STAR_MOVE_SPEED = 15f;						// スター移動速度.

	// ノート定義.
	public readonly static float									NOTE_LINE_SCALE_RIVISION = 0.5f;			// ラインスケール修正.

	// ジャンプ定義.
	public readonly static float									JUMP_GAUGE_MAX = 0.64f;						// ジャンプの最大数.	
	/// <summary>
	/// Four entries each, the same count as the members of EJumpGaugeLevel. The perfect size goes
	/// 1, 0.5, 0.25, 0.2, and the good size drops by about 0.133 per entry.
	/// </summary>
	public readonly static float[]									JUMP_GAUGE_PERFACT_SIZE = { 1f, 0.5f, 0.25f, 0.2f };	// ジャンプのパーフェクトゲージサイズ.
	public readonly static float[]									JUMP_GAUGE_GOOD_SIZE = { 1f, 0.866666f, 0.733333f, 0.6f };	// ジャンプのグッドゲージサイズ.
	public readonly static float[]									JUMP_GAUGE_GOOD_POSITION = { 0.245f, 0.2625f, 0.2716f, 0.277f };	// ジャンプのグッドゲージ座標.
	
	public enum EJumpGaugeLevel														// ジャンプレベル.
	{
		LEVEL_1,
		LEVEL_2,
		LEVEL_3,
		LEVEL_MAX
	}

	// カメラ定義.
	public readonly static float									CAMEAR_WIDTH_MOVE_SPEED = 0.5f;				// カメラ横移動速度.
	/// <summary>
	/// Used by the camera's PlayerFollow: once a sideways gap lasts 2 s, the camera steps 0.01 per
	/// frame.
	/// </summary>
	public readonly static float									PLAYER_FOLLOW_TIME = 2f;					// プレイヤー追尾するまでの時間.
	public readonly static float									PLAYER_FOLLOW_SPEED = 0.01f;				// プレイヤー追尾するスピード.
	public readonly static float									WIDTH_SHAKE_SCOPE = 0.003f;					// 横シェイク移動範囲.
	public readonly static float									HEIGHT_SHAKE_SCOPE = 0.003f;				// 高さシェイク移動範囲.
	public readonly static float									WIDTH_SHAKE_SPEED = 0.2f;					// 横シェイク移動速度.
	public readonly static float									HEIGHT_SHAKE_SPEED = 0.4f;					// 高さシェイク移動速度.
	public readonly static float									ADD_FLY_FORCE_Y = 0.15f;					// 上昇時追加force Y.
	public readonly static float									ADD_FLY_FORCE_Z = 1.5f;						// 上昇時追加force Z.
	public readonly static float									RESTORE_CAMERA_POSITION_TIME = 2f;			// カメラ座標定位置に戻るまでの時間.
	public readonly static float									JUMP_GAUGE_TIME = 3f;						// ジャンプゲージ機能時間.
	public readonly static float									JUMP_GAUGE_REVISION = 0.8f;					// ジャンプゲージ修正値.
	public readonly static float									PLAYER_SHAKE_MAX_SPEED = 0.4f;				// プレイヤーのシェイクスピード最大値.
	public readonly static float									PLAYER_SHAKE_SCOPE = 0.003f;				// プレイヤーのシェイク範囲.
	/// <summary>
	/// RNUWAY shake in the camera: the speed ramps to 0.8 over 3 s and y bounces within ±0.003.
	/// </summary>
	public readonly static float									RNUWAY_SHAKE_MAX_SPEED = 0.8f;				// リナンウェイのシェイクスピード最大値.
	public readonly static float									RNUWAY_SHAKE_SCOPE = 0.003f;				// リナンウェイのシェイク範囲.
	public readonly static float									RNUWAY_TIME_REVISION = 0.025f;				// リナンウェイ時間修正値.
	public readonly static float									FLY_TIME_REVISION = 0.166666f;				// 飛行時間修正値.
	public readonly static float									PLANING_UNIT_TIME = 0.166666f;				// プラニングのユニットタイム.
	public readonly static float									DESCENT_MOVE_SPEED = 1f;					// ディセントの移動速度.
	public readonly static float									DESCENT_MOVE_LIMIT = 2f;					// ディセントの移動限界.
	public readonly static float									ROTATION_RIVISION = 70f;					// キー入力時の回転修正値.
	public readonly static float									ROTATION_LIMIT = 25f;						// 回転限界.
	public readonly static float									DESCENT_ADVANCE_SPEED = 2.3f;				// ディセントの前進スピード.
	public readonly static float									DOWN_HILL_SPEED = 0.06f;					// ダウンヒルの移動スピード.
	public readonly static float									DONW_HILL_DEDUCTION_SPEED = 0.15f;			// ダウンヒルの初めの現象スピード.
	public readonly static float									FLY_PALYER_FOLLOW_CAMERA_TIME = 0.1f;		// プレイヤーのフォロー時間.（カメラ）.
	public readonly static float									FLY_ROTATION_DISTURBANCE_MIN = 4f;			// 回転のゆらぎ最小値.
	public readonly static float									FLY_ROTATION_DISTURBANCE_MAX = 8f;			// 回転のゆらぎ最大値.
	public readonly static float									FLY_ROTATION_DISTURBANCE_LIMIT_TIME_MIN = 0.3f;	// 回転ゆらぎの時間最小値.
	public readonly static float									FLY_ROTATION_DISTURBANCE_LIMIT_TIME_MAX = 0.5f;	// 回転ゆらぎの時間最大値.
	public readonly static float									LANDING_ROTATION_GOOD_JUBGMENT = 10f;		// 着陸角度 Good判定.
	public readonly static float									LANDING_ROTATION_PERFECT_JUBGMENT = 2.4f;	// 着陸角度 Perfect判定.

	// プレイヤー定義.
	public enum EPlayerState
	{
		/// <summary>
		/// The camera handles each member in LateUpdate and detects entry by comparing with the
		/// previous frame's value.
		/// </summary>
		NONE,			// なし.
		READY,
		RNUWAY,
		PLANING,
		DESCENT,
		LANDING,
	}

	/// <summary>
	/// The camera copies the player's value into its own field on DESCENT entry.
	/// </summary>
	public enum EDescentState
	{
		NONE,
		DOWN_HILL,
		AIR_RIDEING,
		RASH,
	}

	public enum EAccuracy
	{
		MISS,
		GOOD,
		PERFECT,
		MAX,
	}

	/// <summary>
	/// Three angles in descending order: 15, 8, 0.
	/// </summary>
	public static readonly float[]									StartFlyRotation = { 15f, 8f, 0f };				// 飛ぶ姿勢の回転角度.
	/// <summary>
	/// Indexed [row, column]; the three columns match EJumpGaugeScope START, CHANGE, END. Every row
	/// ends at 0.9 while its first two values rise, e.g. row 0 is 0.7, 0.85, 0.9 and row 3 is 0.8,
	/// 0.89, 0.9.
	/// </summary>
	public static readonly float[,]									JUMP_GAUGE_SCOPE =									// ジャンプゲージの実数値.
																	{ { 0.7f, 0.85f, 0.9f },
																		{ 0.745f, 0.875f, 0.9f },
																		{ 0.7775f, 0.8875f, 0.9f },
																		{ 0.8f, 0.89f, 0.9f } };

	/// <summary>
	/// Rows rise by 5 and columns by 10, e.g. [0,0] = 210 and [3,2] = 245.
	/// </summary>
	public static readonly float[,]									GLIDE_DISTANCE_MIN =								// 滑空距離の最小値.
																	{ { 210f, 220f, 230f },
																		{ 215f, 225f, 235f },
																		{ 220f, 230f, 240f },
																		{ 225f, 235f, 245f } };

	public enum EJumpGaugeScope // ジャンプゲージスコープ.
	{
		START,
		CHANGE,
		END
	}
	/// <summary>
	/// Same values as row 0 of JUMP_GAUGE_SCOPE.
	/// </summary>
	public static readonly float[]													FEVER_JUMP_GAUGE_SCOPE =	// フィーバーオンの時.
																						{ 0.7f, 0.85f, 0.9f };

	public readonly static float												AIR_Z_SIZE = 1.5f;							// 空中に行った時の奥行きサイズ.
	public readonly static float												AIR_RIDEING_MOVE_SPEED = 0.1f;				// エアライディングの移動速度.
	public readonly static float												AIR_RIDEING_SPEED_Z = 1f;					// エアライディングのz軸速度.
	public readonly static float												AIR_RIDEING_SPEED_Y = 0.02f;				// エアライディングのy軸速度.
	public readonly static float												AIR_RIDEING_TIME = 3f;						// エアーライディングの時間.
	public readonly static float												RASH_DISTANCE = 1f;							// ラッシュの移動距離.
	public readonly static float												LANDING_MOVE_SPEED = 3.5f;					// 着陸時の移動速度.

	/// <summary>
	/// Public static but not readonly, so any code can reassign these names at runtime.
	/// </summary>
	public static string														PLAYER_ANIMATION_IDLE = "Idle";				// プレイヤーアニメーション アイドル.
	public static string														PLAYER_ANIMATION_RNUWAY = "Rnuway";			// プレイヤーアニメーション リナンウェイ.
	public static string														PLAYER_ANIMATION_PLANING = "Planing";		// プレイヤーアニメーション プラニング.
	public static string														PLAYER_ANIMATION_DESCENT = "Descent";		// プレイヤーアニメーション ディセント.
	public static string														PLAYER_ANIMATION_LANDING = "Landing";		// プレイヤーアニメーション ランディング.
	public static string														PLAYER_ANIMATION_FINISH = "Finish";			// プレイヤーアニメーション フィニッシュ.

	/// <summary>
	/// READY_TIME (0.2) and RNUWAY_TIME (3) equal the literals the camera uses for its READY blend
	/// and RNUWAY phases.
	/// </summary>
	public readonly static float												READY_TIME = 0.2f;							// 助走時間.
	public readonly static float												RNUWAY_TIME = 3f;							// リナンウェイ時間.
	public readonly static float												SPEED_UP_TIME = 4f;							// スピードアップ時間.
	public readonly static float												JUMP_TIME = 4f;								// ジャンプの時間.
	public readonly static float												FLY_POSTURE_JUDGMENT_TIME = 0.3f;			// 空中姿勢の判定時間.
	public readonly static float												PLANING_SECOND_TIME = 0.5f;					// プラニング２の時間.
	public readonly static float												PLANING_TIME = 2f;							// プラニングの時間.
	public readonly static float												DESCENT_TIME = 1.5f;						// ディセント時間
	/// <summary>
	/// The camera divides (Timer - 0.1) by this to get its DESCENT fly-path parameter. PLANING uses
	/// the same value as a literal 3.5.
	/// </summary>
	public readonly static float												FLY_TIME = 3.5f;							// フライトの時間.
	public readonly static float												RIDEING_TIME = 2f;							// ライディングの時間.
	public readonly static float												RASH_TIME = 1f;								// ラッシュの時間.
	public readonly static float												RASH_SECOND_TIME = 0.5f;					// ラッシュ２の時間.
	public readonly static float												LANDING_TIME = 2f;							// 着陸の時間.

	/// <summary>
	/// Ascending powers of ten, from 10^4 to 10^7.
	/// </summary>
	public static readonly int[]												SCORE_ANIMATION_LIMIT =
																					{ 10000, 100000, 1000000, 10000000 };
																				// スコアアニメーションの閾値.

	
	// スコア加算.
	public static int															LANDING_PERFECT_SCOER = 36000;				// 総合判定P.
	/// <summary>
	/// From perfect down to miss, the landing grade scores are 36000, 16000 and 6000.
	/// </summary>
	public static int															LANDING_GOOD_SCOER = 16000;						// 総合判定G.
	public static int															LANDING_MISS_SCOER = 6000;						// 総合判定M.
	
	private const int															value_enc = 101;
	private const int															balloon_score = 1973;
	private const int															star_silver_score = 159;
	private const int															star_gold_score = 401;
	private const int															star_rainbow_score = 837;
	private const int															landing_perfect_scoer = 36037;
	private const int															landing_good_scoer = 16101;
	private const int															landing_miss_scoer = 5909;

	// ジャンプ定義.
	public static readonly int[,]												JUMP_SCORE =								// ジャンプスコア.
																				{{ 2200, 3500, 8500 }, { 2800, 5000, 10000 }, { 3000, 6000, 11000 }, { 3500, 7000, 13000} };
}
