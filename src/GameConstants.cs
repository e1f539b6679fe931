using UnityEngine;

/// <summary>
/// Tuning values are static fields and can be changed at runtime. Only cameraStandartSpeed is a
/// compile-time const.
/// </summary>
public class GameConstants : MonoBehaviour
{

    //ширина поля
    public static int fieldWidth = 95;
    public static int fieldHeight = 95;

    public const int cameraStandartSpeed = 5;

    //частота поиска врагов у ботов (в секундах)
    public static float FreqEnemyFindEnemy = 0.5f;

    //дистанция на которой бот атакует или убегает
    public static int DistanceToEnemyAttackOrEscape = 6;
    public static float DistanceToEnemyAttackOrEscape_LevelCoef = 0.08f;
    public static float DistanceToEnemyFindFood = 8;
    public static float DistanceToEnemyPursuitEnemy_LevelCoef = 0.15f;

    public static int DistanceEnemySpawnRegardingPlayer = 7;

    //параметры бафов
    public static float defaultReloadBuffDuration = 30.0f;
    public static int defaultBuffBonusDNA = 50;
    public static bool VisibleParamsAboveMonsters = false;

    //количество ботов по дефолту
    public static int GameMode_CountBot(GameMode.eGameMode gMode)
    {
        // Survive gets 15 bots, and every other mode gets 10.
        if (gMode == GameMode.eGameMode.Survive)
            return 15;

        return 10;
    }

    //количество червей на арене
    public static int GameMode_CountWorms(GameMode.eGameMode gMode)
    {
        // Survive gets 4 worms, and Deathmatch like every other mode gets 2.
        if (gMode == GameMode.eGameMode.Deathmatch)
            return 2;

        if (gMode == GameMode.eGameMode.Survive)
            return 4;

        return 2;
    }

    //формула, по которой определяем, скоько пользователь получит опыта, 
    //за убийство бота
    public static int ExpForKillEnemy(int botLevel, int playerLevel)
    {
        int r = 1;

        // At a player lead of 5 or more the reward is just the bot level, for example bot 5 and
        // player 10 give 5.
        if (playerLevel - botLevel >= 5) r = botLevel;
        else
        {
            float difference = botLevel - playerLevel; //равен < 0 - если бот слабее игрока
            // Otherwise the reward is 2 times the bot level, scaled by 10% per level of difference
            // and truncated. Bot 10 and player 8 give 24, and bot 8 and player 10 give 12.
            r = (int)((2 * botLevel) * (1 + (difference / 10.0f)));
        }

        return r;
    }

    //начальная конф. формы монстра у игрока
    public static int FORM_COUNT_CATEGORIES = 2; //кол-во категорий мобов
    public static int FORM_COUNT_TYPES_IN_CATEGORY = 3; //кол-во типов в категории мобов
    public static int FORM_COUNT_ELEMENTS_IN_TYPE = 3; // кол-во форм мобов с типом и категорией

    public static int MAX_COUNT_MONSTER_FORM = 3; //кол-во форм объекта
    public static int MAX_COUNT_MONSTER_TYPE_FORM = 6; //кол-во типов форм
    
    //типы месива, и количество банч-сетов в месиве
    public static int MAX_COUNT_ORG_MONSTER_MISC = 3;
    public static int MAX_COUNT_MEC_MONSTER_MISC = 3;
    
    public static int MAX_COUNT_ABILITIES = 3; //кол-во скиллов у объекта  

    public static int DurationSurviveMode = 60;
    public static int DurationScavengerMode = 60;
    public static int ScavengerRecoverTime = 5;

    public static int AddMoneyForQuest = 50;
    public static int RewardForFinishQuest = 200;
    public static int DelayPlayerQuest = 120;
    
    public static int AdsRewardLimitTime = 60;
    public static int MaxRewardDNAForAds = 1000;
    public static int MaxRewardLVLPointsForAds = 10;
    public static int TimeToHideEndRoundAdsButton = 10;
    public static int OneMileInUnits = 100;
    public static int AppleIDMark = 0;
    public static int CurrencyExchangeLVLToDNA = 1000;
    public static int CurrencyExchangeDNAToLVL = 1500;
}
