/*
 * Inspector data for one skin element: where it belongs, its icon, and the bought status that
 * GiveSkinElement sets.
 */
using System;
using UnityEngine;

[Serializable]
public class MonsterSkinElement
{
    public enum eElementStatus
    {
        NotBought,
        Bought
    }

    public MonsterSkin.eSkinCategory Category;
    public MonsterSkin.eSkinElement PartType;
    public MonsterSkin.eSkinType Type;
    public string Identifier;
    public Sprite Icon;
    public eElementStatus Status;
}
