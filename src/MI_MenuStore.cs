/*
 * A store menu that shows and hides itself, switches skin panel tabs and shows or hides the store
 * monster. Its nested InAppPurchases hands out purchased goods: a whole skin set, or a starter
 * pack of currency plus loot boxes. Both work through MI_Menu.Link.player, so MI_Menu must have
 * woken first.
 */
using System;
using UnityEngine;

public class MI_MenuStore : MonoBehaviour, IMenu
{
    public GameObject[] SkinPanelTabs;
    public GameObject objStoreMonster;
    public InAppPurchases subInAppPurchases;

    /// <summary>
    /// Gives the goods of the skin set and starter pack purchases of InAppManager.
    /// </summary>
    [Serializable]
    public class InAppPurchases
    {
        /// <summary>
        /// Starter pack contents, one entry per row of InAppManager.pStarterPack.
        /// </summary>
        private static readonly int[] StarterPackDNA = { 5000 };
        private static readonly int[] StarterPackLVLPoints = { 5 };

        /// <summary>
        /// set is an eSkinType index; every element of that type in every category and all four
        /// parts is given, with one save per element.
        /// </summary>
        public void GiveIAPSet(int set)
        {
            foreach (MonsterSkinCategory skinCategory in PrefabsMonsterSkin.Link.Skin)
            {
                MonsterSkinTypeElement skinType = skinCategory.TypeElement[set];
                foreach (MonsterSkinElement[] part in new MonsterSkinElement[][] { skinType.Body, skinType.ForeLimbs, skinType.HindLimbs, skinType.Misc })
                {
                    foreach (MonsterSkinElement element in part)
                    {
                        MI_Menu.Link.player.Skin.GiveSkinElement(element);
                    }
                }
            }
        }

        /// <summary>
        /// pack indexes both starter arrays, so only pack 0 is valid while each holds one entry;
        /// besides DNA and level points it gives one box of every loot box type.
        /// </summary>
        public void GiveIAPStarterPack(int pack)
        {
            Player player = MI_Menu.Link.player;
            player.PlayerData.AddPlayerDNA(StarterPackDNA[pack]);
            player.PlayerData.AddLVLPoints(StarterPackLVLPoints[pack]);
            for (int i = 0; i < Helper.EnumUtil.GetCountEnumElements<LootboxManager.eType>(); i++)
            {
                player.LootboxData.Give((LootboxManager.eType)i);
            }
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowSkinPanelTab(int tab)
    {
        // Only the tab at index tab stays active; an out-of-range tab hides them all.
        for (int i = 0; i < SkinPanelTabs.Length; i++)
        {
            SkinPanelTabs[i].SetActive(i == tab);
        }
    }

    public void HideStoreMonster()
    {
        objStoreMonster.SetActive(false);
    }

    public void ShowStoreMonster()
    {
        objStoreMonster.SetActive(true);
    }
}
