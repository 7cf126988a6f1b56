/*
 * Keeps one SheetData list per element type and creates an empty one the first time a type is
 * requested. Clear drops all lists, so later requests get fresh empty ones.
 */
using System.Collections.Generic;

namespace ME.Sheet
{
    public class SheetContainer
    {
        Dictionary<System.Type, ISheetData> _map = new Dictionary<System.Type, ISheetData>();

        public SheetContainer()
        {
        }

        public SheetData<T> GetSheetData<T>()
        {
            ISheetData data = null;
            if (false == _map.TryGetValue(typeof(T), out data))
            {
                data = new SheetData<T>();
                _map.Add(typeof(T), data);
            }
            return data as SheetData<T>;
        }

        public void Clear()
        {
            _map.Clear();
        }
    }
}
