using UnityEngine;

/// <summary>
/// Draws loot box prizes. The actual prize is the PlayerPrefs pair LootboxPrize_Type and
/// LootboxPrize_Value (-1 once paid), and the skin element of a skin prize is kept beside it, so
/// a prize left unpaid when the game closes is still paid later.
/// </summary>
public class LootboxManager : MonoBehaviour
{
    public static LootboxManager Link { get; private set; }

    public enum eType { Type1, Type2, Type3 }
    public enum ePrizeType { DNA, LVLPoints, SkinElement }

    public Sprite[] sprPrizeIcon;
    public Sprite[] sprPrizeBackground;
    public Mesh[] meshLootbox;

    /// <summary>
    /// By box type, a draw in 0..99 below ChanceDNA gives DNA, below ChanceSkinElement a skin
    /// element, otherwise level points.
    /// </summary>
    private static readonly int[] ChanceDNA = { 70, 60, 50 };
    private static readonly int[] ChanceSkinElement = { 90, 85, 80 };
    /// <summary>
    /// Prize value bounds for Random.Range (upper one excluded), indexed [box type, prize type].
    /// </summary>
    private static readonly int[,,] PrizeRange =
    {
        { { 100, 300 }, { 1, 2 }, { 1, 3 } },
        { { 200, 600 }, { 1, 3 }, { 2, 4 } },
        { { 500, 1000 }, { 1, 4 }, { 3, 6 } }
    };

    void Awake()
    {
        Link = this;
    }

    public void GeneratePrize(eType boxType)
    {
        int type = (int)boxType;
        int chance = Random.Range(0, 100);

        ePrizeType prizeType = ePrizeType.LVLPoints;
        if (chance < ChanceDNA[type])
        {
            prizeType = ePrizeType.DNA;
        }
        else if (chance < ChanceSkinElement[type])
        {
            prizeType = ePrizeType.SkinElement;

            // Falls back to DNA when every skin element is already bought.
            GeneratedSkinElement recievedSkinElement = MonsterSkin.GenerateRandomSkinElement();
            if (recievedSkinElement.element == null)
            {
                prizeType = ePrizeType.DNA;
            }
            else
            {
                SetActualPrizeSkinElement(recievedSkinElement.partType, recievedSkinElement.element);
            }
        }

        PlayerPrefs.SetInt("LootboxPrize_Type", (int)prizeType);
        PlayerPrefs.SetInt("LootboxPrize_Value", Random.Range(PrizeRange[type, (int)prizeType, 0], PrizeRange[type, (int)prizeType, 1]));
    }

    public ePrizeType GetActualPrizeType()
    {
        return (ePrizeType)PlayerPrefs.GetInt("LootboxPrize_Type");
    }

    public int GetActualPrizeValue()
    {
        return PlayerPrefs.GetInt("LootboxPrize_Value");
    }

    public MonsterSkin.eSkinElement GetActualSkinPart()
    {
        return (MonsterSkin.eSkinElement)PlayerPrefs.GetInt("LootboxPrize_SkinPart");
    }

    public ActiveMonsterSkinElement GetActualPrizeSkinElement()
    {
        ActiveMonsterSkinElement element = new ActiveMonsterSkinElement();
        element.SkinCategory = (MonsterSkin.eSkinCategory)PlayerPrefs.GetInt("LootboxPrize_SkinCategory");
        element.SkinType = (MonsterSkin.eSkinType)PlayerPrefs.GetInt("LootboxPrize_SkinType");
        element.SkinIndex = PlayerPrefs.GetInt("LootboxPrize_SkinIndex");
        return element;
    }

    public void SetActualPrizeSkinElement(MonsterSkin.eSkinElement part, ActiveMonsterSkinElement element)
    {
        PlayerPrefs.SetInt("LootboxPrize_SkinPart", (int)part);
        PlayerPrefs.SetInt("LootboxPrize_SkinCategory", (int)element.SkinCategory);
        PlayerPrefs.SetInt("LootboxPrize_SkinType", (int)element.SkinType);
        PlayerPrefs.SetInt("LootboxPrize_SkinIndex", element.SkinIndex);
    }

    public void ResetActualPrizeSkinElement()
    {
        PlayerPrefs.DeleteKey("LootboxPrize_SkinPart");
        PlayerPrefs.DeleteKey("LootboxPrize_SkinCategory");
        PlayerPrefs.DeleteKey("LootboxPrize_SkinType");
        PlayerPrefs.DeleteKey("LootboxPrize_SkinIndex");
    }
}
