/*
 * A plain row with a local id, an id and a level.
 */
namespace ME.Sheet
{
    /// 施放
    public class SpellValue
    {
        public int localId;
        public int id;
        public int level;
    }
}
