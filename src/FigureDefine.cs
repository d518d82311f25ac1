/*
 * Holds the figure-skating mode's shared constants: note counts, sample positions compared with
 * the background track's playback, scores per hit timing, animation clip names and note sprite
 * names. All members are static, so callers read them without an instance, and IsJump classifies
 * an animation name against a fixed list.
 */
using UnityEngine;

public class FigureDefine
{
	private const	int		_score_enc								= 55;
	public	const	int		MAX_COMMAND_NOTE							= 5;
	public	const	int		MAX_PCM_NOTE								= 9;
	public	const	int		STANDARD_PCM								= 39690;
	public	const	int		STANDARD_PCM_UNIT							= 13230;
	/// <summary>
	/// Sample position that FigureIngameBga seeks both the main and the fever track to when it
	/// restarts them for recycled notes.
	/// </summary>
	public	const	int		TIME_OVER_PCM								= 2421090;
	/// <summary>
	/// FigureIngameBga compares the main track's timeSamples against this each frame, together with
	/// the limit-time check, to decide when to recycle notes.
	/// </summary>
	public	const	int		ONE_MINUTE_PCM								= 2646000;
	public	const	float	EASY_NOTE_SCORE								= 100000f;
	public	const	float	PCM_MAX_SCALE								= 2.0f;
	public	const	float	PCM_NORMAL_SCALE							= 1.0f;
	public	const	float	NOTE_BONUS_CHECK_TIME						= 1.0f;
	public	const	float	STANDARD_BIT_TIME							= 0.923f;

	private	const	int		score_early									= 991;
	private	const	int		score_just									= 1515;
	private	const	int		score_late									= 1147;
	private	const	int		score_fever									= 651;
	/// <summary>
	/// Fixed scores per hit timing; SCORE_FEVER is what FigureGameSystem.AddFeverSkillPoint adds
	/// each time its point threshold is crossed.
	/// </summary>
	public	static	float	SCORE_EARLY									{ get{ return 10000f;		} }
	public	static	float	SCORE_JUST									{ get{ return 15000f;		} }
	public	static	float	SCORE_LATE									{ get{ return 11000f;		} }
	public	static	float	SCORE_FEVER									{ get{ return 20000f;		} }

	public	const	int		MAX_FEVER_SPIN_COUNT						= 7;

	public	enum	eCommandDifficulty	{
		VERY_EASY,
		EASY,
		NORMAL,
		HARD,
		VERY_HARD,
		TOTAL
	}
	/// <summary>
	/// Animation names for command-note success; the five names IsJump accepts all appear in this
	/// set.
	/// </summary>
	public	static readonly string[] STR_SUCCESS_ANIM_SET	= new string[]{
		"jump_3",
		"jump_2",
		"spiral_1",
		"spiral_2",
		"jump_1",
		"spin_forward",
		"back_dash",
		"jump_3_jump",
		"back_forward",
		"forward_back_jump",
		"hands_behind",
		"arm_forward",
		"turn_forward",
		"long_spiral_1",
		"long_spiral_2"
	};
	public	static readonly string[] FEVER_END_ANIMS	= new string[]{
		"spin_2",
		"spin_3",
		"spin_4",
		"spin_5",
	};

	public	static readonly string[] STR_COMMAND_NOTE_SPRITE_NAME	= new string[]{
		"FigureNoteT",
		"FigureNoteL",
		"FigureNoteR",
		"FigureNoteU",
		"FigureNoteD",
	};
	public	static readonly Color ICE_LINK_FEVER			= new Color( 150.0f/255.0f, 150.0f/255.0f, 150.0f/255.0f );
	public	static readonly Color ICE_LINK_NORMAL		= new Color( 150.0f/255.0f, 150.0f/255.0f, 150.0f/255.0f );

	public const	string	STR_ANIM_IDLE					= "move_nor";
	public const	string	STR_ANIM_IDLE_FAST					= "move_fast";
	public const	string	STR_ANIM_FEVER					= "fever_spin_";
	public const	string	STR_ANIM_FALL					= "move_back";

	public const	string	STR_ANIM_JUMP_SHORT				= "spiral_0";
	public const	string	STR_ANIM_JUMP_MID				= "spin_2";
	public const	string	STR_ANIM_JUMP_LONG				= "spin_3";
	public const	string	FEVER_START_ANIM				= "spin_1";

	/// <summary>
	/// Matches exact, case-sensitive names only; any other string, including every name in
	/// FEVER_END_ANIMS, returns false, and a null string falls to default.
	/// </summary>
	public	static	bool IsJump( string strAnim )
	{
		switch( strAnim )
		{
			case "jump_3":
			case "jump_2":
			case "jump_1":
			case "jump_3_jump":
			case "forward_back_jump":
				return true;

			default:
				return false;
		}
	}

	public	const	float	COMMAND_NOTE_SPRITE_WIDTH		= 92.0f;
	public	const	float	COMMAND_NOTE_SPRITE_WIDTH_HALF	= 46.0f;
}
