/*
 * Binds the page to its injected view model, reloads it on appearing only when a global flag
 * requests it, and sends the back button to the first shell tab.
 */
using Movieverse.ViewModels;

namespace Movieverse.Pages;
public partial class WatchlistPage : ContentPage
{
    readonly WatchlistViewModel _viewModel;
    public WatchlistPage(WatchlistViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _viewModel = viewModel;
    }
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        if (!Globals.WatchlistReloadRequired)
            return;

        await _viewModel.InitAsync();
        // Cleared only after InitAsync finishes, so an exception leaves the flag set and the next
        // appearance retries.
        Globals.WatchlistReloadRequired = false;
    }
    protected override bool OnBackButtonPressed()
    {
        ((AppShell)Application.Current.MainPage).SwitchtoTab(0);

        // Returning true stops the default back navigation.
        return true;
    }

    async Task GoToMainPageAsync()
    {
        await Shell.Current.Navigation.PopToRootAsync();
        await Shell.Current.GoToAsync("MainPage");
    }
}
