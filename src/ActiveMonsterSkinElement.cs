/// <summary>
/// The place of an element in PrefabsMonsterSkin.Skin: Skin[SkinCategory].TypeElement[SkinType],
/// then the part's array at SkinIndex. The default is the start kit (0, 0, 0).
/// </summary>
public class ActiveMonsterSkinElement
{
    public MonsterSkin.eSkinCategory SkinCategory;
    public MonsterSkin.eSkinType SkinType;
    public int SkinIndex;
}

/// <summary>
/// element is null when there was nothing left to generate.
/// </summary>
public class GeneratedSkinElement
{
    public ActiveMonsterSkinElement element;
    public MonsterSkin.eSkinElement partType;
}
