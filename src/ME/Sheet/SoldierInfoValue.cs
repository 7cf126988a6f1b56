/*
 * A plain row with a local id, a main flag and a dynamic tag.
 */
using ME.Entity;

namespace ME.Sheet
{
    public class SoldierInfoValue
    {
        public int localId;
        public bool asMain;
        public ESoldierDynamicTags dynamicTag;
    }
}
