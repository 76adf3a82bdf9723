/*
 * Binds the injected preferences view model to the page, and on button click records that the
 * welcome page was seen, then returns to the main page.
 */
using Movieverse.Caching;
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class CustomizePreferencesPage : ContentPage
{
	public CustomizePreferencesPage(PreferencesViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}

	private async void Button_OnClicked(object sender, EventArgs e)
	{
		LocalCache.Instance.Set("welcomePageSeen", "true");
		// Popping to root first clears pushed pages before switching to the main page route.
		await Shell.Current.Navigation.PopToRootAsync(true);
		await Shell.Current.GoToAsync("//MainPage", true);
	}
}
