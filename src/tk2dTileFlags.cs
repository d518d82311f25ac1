/*
 * Flip and rotate bit flags at bits 24 to 26 of an int, combinable with bitwise OR.
 */
using UnityEngine;

[System.Flags]
public enum tk2dTileFlags {
	None = 0,
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26,
}
