/*
 * Lists the people saved as favorites in local storage, with no network request. LoadData empties
 * the collection and refills it in one range add. ResetLists clears it as well, after clearing the
 * base lists.
 */
using System.Net.Http.Json;
using System.Text.Json;
using AsyncAwaitBestPractices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Networking;
using Movieverse.Caching;
using Movieverse.Services;
using Movieverse.Models;

namespace Movieverse.ViewModels;

public partial class FavoritePeopleViewModel(TmdbService tmdbService, IConnectivity connectivity, OClient oClient, StorageService storageService)
    : BaseViewModel(tmdbService, connectivity, oClient, storageService)
{
    public ObservableRangeCollection<WatchableVisualMedia> FavoritePeople { get; } = [];

    protected override void ResetLists()
    {
        base.ResetLists();
        FavoritePeople.Clear();
    }

    protected override async Task LoadData()
    {
        // Clearing first makes a repeated load replace the list instead of appending to it.
        FavoritePeople.Clear();
        var favoritePeopleList = _storageService.GetFavoritePersonList().ToList();
        FavoritePeople.AddRange(favoritePeopleList, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
    }

    [ObservableProperty]
    private bool _isRefreshing;
}
