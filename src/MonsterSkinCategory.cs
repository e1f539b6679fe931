/*
 * Serializable skin catalogue data: a category holds one MonsterSkinTypeElement per skin type, and
 * each of those holds the element arrays of the four parts, which GetElements picks by part.
 */
using System;

[Serializable]
public class MonsterSkinCategory
{
    /// <summary>
    /// Indexed by MonsterSkin.eSkinType.
    /// </summary>
    public MonsterSkinTypeElement[] TypeElement;
}

[Serializable]
public class MonsterSkinTypeElement
{
    public MonsterSkinElement[] Body;
    public MonsterSkinElement[] ForeLimbs;
    public MonsterSkinElement[] HindLimbs;
    public MonsterSkinElement[] Misc;

    public MonsterSkinElement[] GetElements(MonsterSkin.eSkinElement part)
    {
        switch (part)
        {
            case MonsterSkin.eSkinElement.Body:
                return Body;
            case MonsterSkin.eSkinElement.ForeLimbs:
                return ForeLimbs;
            case MonsterSkin.eSkinElement.HindLimbs:
                return HindLimbs;
            // Any part other than the first three, Misc included, maps to Misc.
            default:
                return Misc;
        }
    }
}
