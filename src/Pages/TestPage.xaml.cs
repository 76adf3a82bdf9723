#if ANDROID
using Microsoft.Maui.Platform;
#endif
using Movieverse.Services;
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class TestPage
{
    public TestPage(SearchViewModel viewModel)
	{
		InitializeComponent();

		BindingContext = viewModel;

		BtnSearchistory.IsVisible = StorageService.SearchHistoryExists();
	}

	protected override async void OnAppearing()
	{
		base.OnAppearing();

		// Force redraw the page so when we swap back tabs the header is correct.
		txtSearch.IsEnabled = false;

		await Task.Delay(50);

		txtSearch.IsEnabled = true;
		txtSearch.Focus();

		// We need to wait a very short amount of time for the xaml pane to propagate properly.
		await Task.Delay(50);

#if ANDROID
		if (Platform.CurrentActivity?.CurrentFocus != null)
		{
			Platform.CurrentActivity.ShowKeyboard(Platform.CurrentActivity.CurrentFocus);
		}
#endif
	}

	private void SearchBar_OnTextChanged(object? sender, TextChangedEventArgs e)
	{
		if (string.IsNullOrWhiteSpace(txtSearch.Text))
		{
			CvSearchHistory.IsVisible = true;
			lblRecent.IsVisible = true;
			BtnSearchistory.IsVisible = true;
			CvSearchedData.IsVisible = false;
		}
		else
		{
			CvSearchHistory.IsVisible = false;
			lblRecent.IsVisible = false;
			BtnSearchistory.IsVisible = false;
			CvSearchedData.IsVisible = true;
		}
	}

	private void Button_OnClicked(object? sender, EventArgs e)
	{
		StorageService.ClearSearchHistory();
		((SearchViewModel)BindingContext).SearchHistory.Clear();
	}
}
