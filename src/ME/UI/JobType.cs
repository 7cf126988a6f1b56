using pelvavio;

namespace ME.UI
{
    /// <summary>
    /// The class an equipment asks for (EquipData.reqClass); None means any class.
    /// </summary>
    public static class JobType
    {
        public const Profession None = Profession.enmProfession_None;
    }
}
