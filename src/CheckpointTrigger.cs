using UnityEngine;

/// <summary>
/// Destination or drop point. In an endless level (mission 14) each entry of the hero car counts a
/// drop; otherwise reaching it wins the mission.
/// </summary>
public class CheckpointTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (Game.gameState != GameState.Running || !other.transform.root.CompareTag("HeroCar"))
			return;
		if (LevelsMissionManager.instance.currentMission == 14)
		{
			ScoreVelrinorManager.instance.AddCheckpoint();
			AudioManager.instance.checkpointSound.Play();
		}
		else
		{
			GameManager.instance.GameOver(false);
		}
	}
}
