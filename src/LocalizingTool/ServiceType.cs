namespace LocalizingTool
{
    /// <summary>
    /// Ids of the building services (ServiceData id) that BuildingFunItem runs itself instead of
    /// opening the service's screen.
    /// </summary>
    public enum ServiceType
    {
        QuickFinish = 1,
        Relocate = 2,
        Job = 3,
        GoHome = 4,
    }
}
