/*
 * Binds a view model to the page and reloads it on each appearance only while the shared
 * Globals.WatchlistReloadRequired flag is set, clearing the flag afterward.
 */
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class FavoritePeoplePage : ContentPage
{
    private readonly FavoritePeopleViewModel _viewModel;

    public FavoritePeoplePage(FavoritePeopleViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _viewModel = viewModel;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (!Globals.WatchlistReloadRequired)
        {
            return;
        }

        await _viewModel.InitAsync();
        // Cleared only after InitAsync completes without throwing.
        Globals.WatchlistReloadRequired = false;
    }

    /// <summary>
    /// Returning true consumes the back press; the shell switches to its first tab instead.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        ((AppShell)Application.Current!.MainPage!).SwitchtoTab(0);
        return true;
    }

    async Task GoToMainPageAsync()
    {
        await Shell.Current.Navigation.PopToRootAsync(true);
        await Shell.Current.GoToAsync("MainPage", true);
    }
}
