using System;

namespace OfferWall
{
    /// <summary>
    /// A prize for watching a rewarded video.
    /// </summary>
    [Serializable]
    public class PrizeForAds
    {
        public enum PrizeType { DNA, LVLPoint, Lootbox2 }

        public int ID;
        public PrizeType Type;
        public int Count;
    }
}
