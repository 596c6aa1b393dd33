/*
 * Models the daily checklist: a bonus-game-unlocked flag, the checklist items, and the bonus game
 * path. Every assignment to BonusGameUnlocked or to an item's Redeemed issues
 * "DAILY_CHECKLIST_UPDATED" through the shared Subscriber, including the assignments made during
 * deserialization. Reading one checklist with N items therefore issues the event N+1 times.
 */
using UnityEngine;
using System.Collections.Generic;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data {
	public class UserDailyChecklistDataVO : KAbstractDataVO
	{
        private bool m_bBonusGameUnlocked;
        public bool BonusGameUnlocked {
            get { return m_bBonusGameUnlocked; }
            set
            {
                m_bBonusGameUnlocked = value;
                Altetia.EventDispatch.Subscriber.Instance.Issue("DAILY_CHECKLIST_UPDATED");
            }
        }
        public List<DailyChecklistItemDataVO> DailyChecklistItems;
        public BonusGamePathDataVO BonusGamePath;


		public UserDailyChecklistDataVO() 
		{
			OptInSerialization();
		}


		public override void DeserializeProperties() 
		{
			// This assignment issues the update event before the items and path below are read, so
			// a listener reacting to that first event still sees the previous item list.
			BonusGameUnlocked = Serialization.DeserializeElement<bool>("bonusGameUnlocked");
            DailyChecklistItems = Serialization.DeserializeListVO<DailyChecklistItemDataVO>("items");
            BonusGamePath = Serialization.DeserializeElementVO<BonusGamePathDataVO>("bonusGamePath");
		}
	}

    public class DailyChecklistItemDataVO : KAbstractDataVO
    {
        /// <summary>
        /// Item type codes to compare with ItemType. They are static readonly rather than const, so
        /// they cannot be used as switch case labels.
        /// </summary>
        public static readonly int TYPE_SEARCH = 1;
        public static readonly int TYPE_CLAIM_ANYTHING = 2;
        public static readonly int TYPE_READ_ARTICLE = 3;
        public static readonly int TYPE_WATCH_VIDEO = 4;
        public static readonly int TYPE_CHECK_LOTTERY = 5;
        public static readonly int TYPE_READ_HOROSCOPE = 6;
        public static readonly int TYPE_CHECK_WEATHER = 7;
        public static readonly int TYPE_CHECK_ACCOUNT = 8;
        public static readonly int TYPE_READABLE_CONTENT = 9;

        public string Title;
        public string RedeemAction;
        /// <summary>
        /// Position and ItemType are stored as read; nothing here sorts the items by Position.
        /// </summary>
        public int Position;
        public int ItemType;

        private bool m_bRedeemed;
        /// <summary>
        /// The event fires on every set, even when the new value equals the old one.
        /// </summary>
        public bool Redeemed 
        {
            get { return m_bRedeemed; }
            set
            {
                m_bRedeemed = value;
                Altetia.EventDispatch.Subscriber.Instance.Issue("DAILY_CHECKLIST_UPDATED");
            }
        }


        public DailyChecklistItemDataVO()
        {
            OptInSerialization();
        }
        public override void DeserializeProperties()
        {
            Title = Serialization.DeserializeElement<string>("title");
            RedeemAction = Serialization.DeserializeElement<string>("redeemAction");
            Position = Serialization.DeserializeElement<int>("position");
            ItemType = Serialization.DeserializeElement<int>("itemType");
            Redeemed = Serialization.DeserializeElement<bool>("redeemed");
        }
    }

    /// <summary>
    /// Bonus game path entry; ImageUrl is read from the "imagePath" key.
    /// </summary>
    public class BonusGamePathDataVO : KAbstractDataVO
    {
        public int Id;
        public string Title;
        public string ImageUrl;
        public int SortOrder;

        public BonusGamePathDataVO()
        {
            OptInSerialization();
        }
        public override void DeserializeProperties()
        {
            Id = Serialization.DeserializeElement<int>("id");
            Title = Serialization.DeserializeElement<string>("title");
            ImageUrl = Serialization.DeserializeElement<string>("imagePath");
            SortOrder = Serialization.DeserializeElement<int>("sortOrder");
        }
    }
}
