/*
 * Keeps one persistent analytics object per run and turns game events into Firebase Analytics
 * events. Awake registers the first instance as the static Link and destroys any later copy, so
 * callers reach the methods through Analytics.Link. Each method builds a fixed event name and its
 * parameters and sends them in one call. No state is kept between calls.
 */
using UnityEngine;

using Firebase.Analytics;

public class Analytics : MonoBehaviour
{

    public static Analytics Link { get; private set; }

    private void Awake()
    {
        // Any later copy destroys its own game object at once and returns, so Link keeps pointing
        // at the first instance.
        if (Link) { DestroyImmediate(gameObject); return; }
        Link = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SelectGameMode(string gamemode)
    {
        FirebaseAnalytics.LogEvent("GameMode", new Parameter[] {
		new Parameter("PlayInGameMode", gamemode)});
    }

    public void LevelUP(int newLVL, int countDNA, int countLVLPoints, int accumDNA)
    {
        Parameter[] LevelUpParameters = {
        new Parameter(FirebaseAnalytics.ParameterLevel, newLVL),
        new Parameter("ActualDNA", countDNA),
        new Parameter("ActualLVLPoints", countLVLPoints),
        new Parameter("AccumDNAForLevel", accumDNA)
        };
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, LevelUpParameters);
    }

    public void MadeSkinElementPurchases()
    {
        // Reads the bought-element counts for types 0, 1 and 2, passing false as the second
        // argument in every call.
        int[] boughtElementsCount = new int[3];
        boughtElementsCount[0] = MonsterSkin.CountBoughtElementsInType(0, false);
        boughtElementsCount[1] = MonsterSkin.CountBoughtElementsInType(1, false);
        boughtElementsCount[2] = MonsterSkin.CountBoughtElementsInType(2, false);

        int sum = 0;
        for (int i = 0; i < boughtElementsCount.Length; i++)
            sum += boughtElementsCount[i];

        //1. ситуация, когда собрал полный обвес
        if (sum == 10)
        {
            // The event is sent only when the three counts add up to exactly 10. The coefficient
            // is the largest count divided by 10: for example, counts 5, 3 and 2 give 0.5.
            // Dividing by 10.0f makes the result a float.
            float coef = Mathf.Max(boughtElementsCount[0], boughtElementsCount[1], boughtElementsCount[2]) / 10.0f;
            FirebaseAnalytics.LogEvent("Store", new Parameter[] {
            new Parameter("BoughtElementsCoef", coef)});
        }
    }

    public void SelectPerk(int perkLevel, int side)
    {
        //1. выбор слева
        if(side == 0)
        {
            // Side 0 is logged with a SelectLeftSide flag of 1. Every other side value, not only
            // 1, goes to the right-side branch.
            FirebaseAnalytics.LogEvent("Perks", new Parameter[] {
            new Parameter("Level", perkLevel),
            new Parameter("SelectLeftSide", 1)});
        }
        //2. выбор справа
        else
        {
            FirebaseAnalytics.LogEvent("Perks", new Parameter[] {
            new Parameter("Level", perkLevel),
            new Parameter("SelectRightSide", 1)});
        }
    }

    public void ShowOfferWall()
    {
        FirebaseAnalytics.LogEvent("OfferWallShown");
    }

    /// <summary>
    /// Only the value 0 logs a click on the ads option. Every other value is logged as a click on
    /// the buy option.
    /// </summary>
    public void ClickOfferWall(int adsoriap)
    {
        //ads
        if(adsoriap == 0)
        {
            FirebaseAnalytics.LogEvent("OfferWallClickOnGet");
        }
        //iap
        else
        {
            FirebaseAnalytics.LogEvent("OfferWallClickOnBuy");
        }
    }


}
