/*
 * A plain row with a local id, an id, a level and a range.
 */
namespace ME.Sheet
{
    public class SpawnValue
    {
        public int localId;
        public int id;
        public int level;
        public float range;
    }
}
