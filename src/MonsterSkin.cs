using System.Collections.Generic;

/// <summary>
/// The player's skin: which element is worn on each part, and which elements are bought.
/// </summary>
public class MonsterSkin
{
    public enum eSkinElement
    {
        Body,
        ForeLimbs,
        HindLimbs,
        Misc
    }

    public enum eSkinCategory
    {
        Organic,
        Mechanic
    }

    public enum eSkinType
    {
        Type1,
        Type2,
        Type3
    }

    /// <summary>
    /// Indexed by eSkinElement; every part starts with the start kit element.
    /// </summary>
    public ActiveMonsterSkinElement[] ActiveSkinElement;

    private Player _player;

    public MonsterSkin(Player player)
    {
        _player = player;
        ActiveSkinElement = new ActiveMonsterSkinElement[Helper.EnumUtil.GetCountEnumElements<eSkinElement>()];
        for (int i = 0; i < ActiveSkinElement.Length; i++)
        {
            ActiveSkinElement[i] = new ActiveMonsterSkinElement();
        }
    }

    public ActiveMonsterSkinElement GetBodyIndex()
    {
        return ActiveSkinElement[(int)eSkinElement.Body];
    }

    public ActiveMonsterSkinElement GetForeLimbsIndex()
    {
        return ActiveSkinElement[(int)eSkinElement.ForeLimbs];
    }

    public ActiveMonsterSkinElement GetHindLimbsIndex()
    {
        return ActiveSkinElement[(int)eSkinElement.HindLimbs];
    }

    public ActiveMonsterSkinElement GetMiscIndex()
    {
        return ActiveSkinElement[(int)eSkinElement.Misc];
    }

    /// <summary>
    /// False when the element is not in the catalogue.
    /// </summary>
    public bool IsElementBought(eSkinElement part, eSkinCategory category, eSkinType type, int index)
    {
        MonsterSkinCategory[] skin = PrefabsMonsterSkin.Link.Skin;
        if (category < 0 || (int)category >= skin.Length)
        {
            return false;
        }

        MonsterSkinTypeElement[] types = skin[(int)category].TypeElement;
        if (type < 0 || (int)type >= types.Length)
        {
            return false;
        }

        MonsterSkinElement[] elements = types[(int)type].GetElements(part);
        return index >= 0 && index < elements.Length && elements[index].Status == MonsterSkinElement.eElementStatus.Bought;
    }

    public void GiveSkinElement(MonsterSkinElement element)
    {
        element.Status = MonsterSkinElement.eElementStatus.Bought;
        _player.PlayerData.SaveSkinElement(element);
    }

    /// <summary>
    /// There is no model to dress here, so this only stores ActiveSkinElement, and only when save is
    /// true (PlayerData passes false while it loads).
    /// </summary>
    public void UpdateSkin(bool save)
    {
        if (!save)
        {
            return;
        }

        for (int part = 0; part < ActiveSkinElement.Length; part++)
        {
            _player.PlayerData.SaveActualSkinElement((eSkinElement)part, ActiveSkinElement[part]);
        }
    }

    /// <summary>
    /// Counts the bought elements of the skin type in every category and part; Misc elements only
    /// when withMisc is true.
    /// </summary>
    public static int CountBoughtElementsInType(int type, bool withMisc)
    {
        int count = 0;
        foreach (MonsterSkinCategory category in PrefabsMonsterSkin.Link.Skin)
        {
            for (int part = 0; part < Helper.EnumUtil.GetCountEnumElements<eSkinElement>(); part++)
            {
                if ((eSkinElement)part == eSkinElement.Misc && !withMisc)
                {
                    continue;
                }

                foreach (MonsterSkinElement element in category.TypeElement[type].GetElements((eSkinElement)part))
                {
                    if (element.Status == MonsterSkinElement.eElementStatus.Bought)
                    {
                        count++;
                    }
                }
            }
        }

        return count;
    }

    /// <summary>
    /// Picks a random element of any part that is not bought yet. Its element is null when every
    /// element is bought.
    /// </summary>
    public static GeneratedSkinElement GenerateRandomSkinElement()
    {
        List<GeneratedSkinElement> notBought = new List<GeneratedSkinElement>();
        MonsterSkinCategory[] skin = PrefabsMonsterSkin.Link.Skin;
        for (int category = 0; category < skin.Length; category++)
        {
            for (int type = 0; type < skin[category].TypeElement.Length; type++)
            {
                for (int part = 0; part < Helper.EnumUtil.GetCountEnumElements<eSkinElement>(); part++)
                {
                    MonsterSkinElement[] elements = skin[category].TypeElement[type].GetElements((eSkinElement)part);
                    for (int index = 0; index < elements.Length; index++)
                    {
                        if (elements[index].Status == MonsterSkinElement.eElementStatus.Bought)
                        {
                            continue;
                        }

                        GeneratedSkinElement generated = new GeneratedSkinElement();
                        generated.element = new ActiveMonsterSkinElement();
                        generated.element.SkinCategory = (eSkinCategory)category;
                        generated.element.SkinType = (eSkinType)type;
                        generated.element.SkinIndex = index;
                        generated.partType = (eSkinElement)part;
                        notBought.Add(generated);
                    }
                }
            }
        }

        if (notBought.Count == 0)
        {
            return new GeneratedSkinElement();
        }

        return notBought[UnityEngine.Random.Range(0, notBought.Count)];
    }
}
