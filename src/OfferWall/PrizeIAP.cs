using System;
using UnityEngine;

namespace OfferWall
{
    /// <summary>
    /// A bundle bought for real money; Identifier is an InAppManager product id.
    /// </summary>
    [Serializable]
    public class PrizeIAP
    {
        public enum PrizeType { DNA, LVLPoint, Lootbox }

        public int ID;
        public PrizeType Type;
        public int Count;
        public Sprite Icon;
        public string Identifier;
    }
}
