/*
 * Shows history through a HistoryViewModel, reloads it on appearing only when a global flag asks
 * for it, and turns the back button into a switch to the first tab.
 */
using Movieverse.ViewModels;

namespace Movieverse.Pages;
public partial class HistoryPage
{
    readonly HistoryViewModel _viewModel;
	public HistoryPage(HistoryViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = _viewModel = viewModel;
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        if (Globals.WatchlistReloadRequired)
        {
            await _viewModel.InitAsync();
            // The flag is cleared only after InitAsync completes, so a reload that throws leaves
            // it set for the next appearance.
            Globals.WatchlistReloadRequired = false;
        }
    }


    protected override bool OnBackButtonPressed()
    {
        ((AppShell)Microsoft.Maui.Controls.Application.Current.MainPage).SwitchtoTab(0);
        return true;
    }

    async Task GoToMainPageAsync()
    {
        await Shell.Current.Navigation.PopToRootAsync(true);
        await Shell.Current.GoToAsync($"MainPage", true);
    }
}
