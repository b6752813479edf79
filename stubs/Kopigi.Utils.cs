// Stand-in for Kopigi.Utils, which no registry here serves: the one extension that RoomControllerUpgrade calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Kopigi.Utils.Extensions
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Appends every item of the sequence, in its order.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
