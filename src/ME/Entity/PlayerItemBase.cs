/*
 * Abstract base for one item a player holds: the constructor sets guid, index, fresh flag and
 * count, and subclasses supply id, icon, item type and, if they wish, quality. IsSellable looks
 * the item's id up in game data.
 */
using pelvavio;

namespace ME.Entity
{
    //玩家物品实例
    public abstract class PlayerItemBase
    {
        private long _guid;
        private int _index;
        private bool _fresh;
        private int _count;

        protected PlayerItemBase(long guid, int index, bool fresh, int count)
        {
            _guid = guid;
            _index = index;
            _fresh = fresh;
            _count = count;
        }

        public long guid
        {
            get { return _guid; }
        }

        public int index
        {
            get { return _index; }
        }

        public bool fresh
        {
            get { return _fresh; }
        }

        public int count
        {
            get { return _count; }
        }

        public abstract int id { get; }
        public abstract string icon { get; }
        public abstract EItemType itemType { get; }
        /// <summary>
        /// Items that do not override quality report Poor.
        /// </summary>
        public virtual EQuality quality { get { return  EQuality.Poor; } }
        public virtual bool IsSellable()
        {
            // An id with no item data counts as sellable.
            ItemBaseData data = GameData.LoadItemBaseData(id);
            if (data != null)
                return data.canSell;
            return true;
        }

        /// <summary>
        /// Clears the new-item flag; calling it again does nothing.
        /// </summary>
        public void SetUnfresh()
        {
            if (_fresh)
            {
                _fresh = false;
                if (!GameConnection.IsOffline())
                { }
            }
        }
        /// <summary>
        /// The argument replaces the count rather than adding to it: ChangeCount(3) on a count of 5
        /// leaves 3.
        /// </summary>
        public void ChangeCount(int change)
        {
            _count = change;
        }
    }
}
