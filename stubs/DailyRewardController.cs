// Stand-in of the daily reward timer: the next reward time is kept in PlayerPrefs.
using System;
using UnityEngine;

public class DailyRewardController : MonoBehaviour
{
    public static DailyRewardController Instance { get; private set; }

    public float RewardIntervalHours = 24;

    void Awake()
    {
        Instance = this;
    }

    public TimeSpan TimeUntilReward
    {
        get
        {
            TimeSpan left = new DateTime(long.Parse(PlayerPrefs.GetString("DailyReward_NextTime", "0")), DateTimeKind.Utc) - DateTime.UtcNow;
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }
    }

    public bool CanRewardNow()
    {
        return TimeUntilReward == TimeSpan.Zero;
    }

    public void ResetNextRewardTime()
    {
        PlayerPrefs.SetString("DailyReward_NextTime", DateTime.UtcNow.AddHours(RewardIntervalHours).Ticks.ToString());
    }
}
