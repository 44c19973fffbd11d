/*
 * Lists the three PvP match outcomes: win is 0, lost 1, draw 2.
 */
using UnityEngine;

public enum PVP_RESULT {
	win,
	lost,
	draw
}
