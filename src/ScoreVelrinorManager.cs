/*
 * Tracks the money earned and checkpoints reached in the current run, and pushes each change to
 * the HUD. Pickups add a flat amount, and checkpoint money grows with both the checkpoint count
 * and the timer.
 */
using UnityEngine;

public class ScoreVelrinorManager : MonoBehaviour
{
    public static ScoreVelrinorManager instance;
    /// <summary>
    /// GameoverScreen reads this to bank the run's pickups and to build the payout label.
    /// </summary>
    public int moneyEarned;
    internal int chkPointCount;
    void Awake()
    {
        instance = this;
    }

    internal void AddScore()
    {
       
    }

    internal void SaveScore()
    {
        Game.SaveGameSettings();
    }

    internal void AddMoney(int mMoney)
    {
        moneyEarned += mMoney;
        HudScreen.instance.UpdateNearMissCashValue(mMoney);
        HudScreen.instance.UpdateCashLabel(moneyEarned);
    }

    internal void AddCheckpoint()
    {
        chkPointCount++;
        HudScreen.instance.UpdateCheckPointLabel(chkPointCount);
        // Checkpoint money is the count times the rounded timer value, so the third checkpoint at
        // 41.6 gives 3 × 42 = 126.
        int moneyFromCheckpoint = chkPointCount * (Mathf.RoundToInt(GameTimer.instance.currentTime));
        AddCheckpointMoney(moneyFromCheckpoint);
    }

    private void AddCheckpointMoney(int moneyFromCheckpoint)
    {
        moneyEarned += moneyFromCheckpoint;
        HudScreen.instance.UpdateAnimatedText(moneyFromCheckpoint);
        HudScreen.instance.UpdateCashLabel(moneyEarned);
    }

    void OnDestroy()
    {
        instance = null;
    }

}
