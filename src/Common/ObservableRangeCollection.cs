/*
 * Adds many items with one change event instead of one per item. AddRange copies the input, writes
 * straight to the inner list, then raises Count, the indexer and a single collection event.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Movieverse.Common;

public class ObservableRangeCollection<T> : ObservableCollection<T>
{
    public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
    {
        var items = collection.ToList();
        if (items.Count == 0)
            return;

        CheckReentrancy();
        foreach (var item in items)
            Items.Add(item);

        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        // Add reports where the new items start: adding three items to five gives index 5, that is
        // 8 minus 3.
        OnCollectionChanged(notificationMode == NotifyCollectionChangedAction.Reset
            ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)
            : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, Count - items.Count));
    }
}
