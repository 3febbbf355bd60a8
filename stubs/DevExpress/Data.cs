// Stand-in for the DevExpress library built on WinForms: data helpers (DevExpress.Data.*).
using System.Collections.Generic;

namespace DevExpress.Data.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// True when index points at an item of the list.
        /// </summary>
        public static bool IsValidIndex<T>(this IList<T> list, int index)
        {
            return index >= 0 && index < list.Count;
        }
    }
}
