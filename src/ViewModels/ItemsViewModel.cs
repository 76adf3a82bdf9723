/*
 * Shows a list handed over by navigation: Items arrives as a query property, and InitAsync appends
 * it to DataCollection in one range add. DataCollection is not cleared first, so each call appends
 * Items again.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Movieverse.Models;
using Movieverse.Services;

namespace Movieverse.ViewModels;

[QueryProperty(nameof(Items), nameof(Items))]
public partial class ItemsViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
    : BaseViewModel(tmdbService, connectivity, oClient, storageService)
{
    public ObservableRangeCollection<WatchableVisualMedia> DataCollection { get; set; } = [];

    [ObservableProperty]
    private ObservableRangeCollection<WatchableVisualMedia> _items = [];

    public override Task InitAsync()
    {
        DataCollection.AddRange(Items, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        return Task.CompletedTask;
    }
}
