namespace LocalizingTool
{
    /// <summary>
    /// Ids of the building services (ServiceData id) that BuildingFunItem runs itself instead of
    /// opening the service's screen; MainUI fixes 13 (place) and 20 (upgrade cooling).
    /// </summary>
    public enum ServiceType
    {
        QuickFinish = 20,
        Relocate = 13,
        Job = 101,
        GoHome = 102,
    }
}
