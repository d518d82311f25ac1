/*
 * Declares UI enums for game panels, panel slots, fly-out effects, ranking views and scenes;
 * values are implicit and positional, so reordering members renumbers them.
 */
using UnityEngine;


public enum GamePanelType
{
	Menu,
	Prepare,
	CharacterInfo,
	EquipmentInfo,
	Rank,
	Friend,
	Tournament,
	Ready,
	FirstSelect,
	Leaderboard,
	Chellange,
	ChallengeReady,
	CompetitionList,
	CompetitionReady,
	Shop,
	InGame,
	FriendWar,
}

public enum PanelType
{
	Top = 0,
	Left,
	Right,
	Chest,
	Bottom,
	Background,
	Popup,
	Loading,
	/// <summary>
	/// Count is 8, one past Loading (7), matching the number of slots above it.
	/// </summary>
	Count
}

public enum FlyingType
{
	Out = 0,
	FadeOut,
	MultipleFadeOut,
}

public enum RankingType
{
	GlobalTop,
	Global,
	FriendTop,
	Friend,
	GlobalHof,
	FriendHof,
	Top,
	Self,
	SelfHistoryHof,
}

public enum SceneType
{
	Menu,
	Ingame,
}
