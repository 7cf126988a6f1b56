namespace ME.Sheet
{
    /// <summary>
    /// Untyped handle on a SheetData&lt;T&gt;, so one container can hold sheets of every row type.
    /// </summary>
    public interface ISheetData
    {
        int Count { get; }
    }
}
