/*
 * Each frame, shows the daily-reward state on the main-menu chest: a claimable reward clears the
 * animator's IsOpened flag and hides the timer, otherwise the flag is set and the time left is
 * shown.
 */
using System;
using UnityEngine;

public class BonusChestManager : MonoBehaviour
{
    public static BonusChestManager Link { get; private set; }

    public Animator animatorMainMenu;
    public TMPro.TextMeshPro textChestTimer;

    private void Awake()
    {
        Link = this;
    }
    public void SetVisualChestStatus(bool isOpened)
    {
        animatorMainMenu.SetBool("IsOpened", isOpened);
    }

    void Update()
    {
        if (DailyRewardController.Instance != null)
        {
            if (DailyRewardController.Instance.CanRewardNow())
            {
                SetVisualChestStatus(false);
                textChestTimer.gameObject.SetActive(false);
                return;
            }
            SetVisualChestStatus(true);
            TimeSpan t = DailyRewardController.Instance.TimeUntilReward;
            textChestTimer.gameObject.SetActive(true);
            // Two-digit hours, minutes and seconds; 1 h 5 min 9 s shows 01:05:09.
            textChestTimer.text = string.Format("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
        }
    }
}
