using System.Collections.Generic;
using System.Linq;

namespace BelmeLor.UI.Common.Helper;

public static class ListHelper
{
    /// <summary>
    /// True when the list is not null and holds at least one item.
    /// </summary>
    public static bool HasItems<T>(IEnumerable<T> list)
    {
        return list != null && list.Any();
    }
}
