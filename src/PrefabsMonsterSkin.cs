using UnityEngine;

/// <summary>
/// The catalogue of skin elements, filled in the scene.
/// </summary>
public class PrefabsMonsterSkin : MonoBehaviour
{
    public static PrefabsMonsterSkin Link { get; private set; }

    /// <summary>
    /// Indexed by MonsterSkin.eSkinCategory.
    /// </summary>
    public MonsterSkinCategory[] Skin;

    void Awake()
    {
        Link = this;
    }

    public MonsterSkinElement GetStartKitElement(MonsterSkin.eSkinElement part)
    {
        return Skin[0].TypeElement[0].GetElements(part)[0];
    }
}
