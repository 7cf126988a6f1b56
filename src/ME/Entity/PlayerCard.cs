/*
 * Card item wrapping CardData: id, icon, quality and item type are read from the data, while guid,
 * index, fresh flag and count live in PlayerItemBase. Every factory returns null when no card data
 * is available.
 */
namespace ME.Entity
{
    public class PlayerCard : PlayerItemBase
    {
        private CardData _data;

        protected PlayerCard(long guid, CardData data, int index, bool fresh, int count) : base(guid, index, fresh, count)
        {
            _data = data;
        }

        public override int id { get { return _data.id; } }

        public override string icon { get { return _data.icon; } }

        public override EQuality quality { get { return _data.quality; } }
        public override EItemType itemType { get { return _data.GetItemType(); } }

        public CardData data { get { return _data; } }

        /// <summary>
        /// Looks the data up by id; an unknown id yields null.
        /// </summary>
        public static PlayerCard Create(long guid, int id, int index, bool fresh, int count)
        {
            var data = GameData.LoadCardData(id);
            return data == null ? null : new PlayerCard(guid, data, index, fresh, count);
        }

        public static PlayerCard Create(long guid, CardData data, int index, bool fresh, int count)
        {
            return data == null ? null : new PlayerCard(guid, data, index, fresh, count);
        }

        /// <summary>
        /// Template card with guid 0, index 1, not fresh and count 1.
        /// </summary>
        public static PlayerCard Create(CardData data)
        {
            return data == null ? null : new PlayerCard(0, data, 1, false, 1);
        }

        public override string ToString()
        {
            // Example: guid 42 and id 7 format as CARD(42,7).
            return string.Format("CARD({0},{1})", guid, id);
        }
    }
}
