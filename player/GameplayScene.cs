// Scene builders of the game side: Gameplay (index 2) and Stage1..Stage3 (3..5).
using UnityEngine;
using static Builder;

public partial class Player
{
	static void RegisterGameplayPrefabs()
	{
	}

	static void BuildGameplay()
	{
	}

	static void BuildStage(int stage)
	{
	}
}
