/*
 * Lists the game's possible states, from Ready through GameLoading, plus None.
 */
using UnityEngine;

public enum GameState{
	Ready,
	Running,
	Paused,
	GameOver,
	GameLoading,
	None
}
