/*
 * Code-behind for the season details page that binds its view model and opens the series' watch
 * page in the system browser.
 */
using AsyncAwaitBestPractices;
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class SeasonDetailsPage
{
    private readonly SeasonDetailsViewModel _viewModel;
    public SeasonDetailsPage(SeasonDetailsViewModel viewModel)
    {
        InitializeComponent();
        // The field copy lets the click handler read the series id from the page parameters.
        BindingContext = _viewModel = viewModel;
    }

    private void BtnBookmark_OnClicked(object sender, EventArgs e)
    {
    }

    private void BtnHistory_OnClicked(object sender, EventArgs e)
    {
    }
    
    void Button_OnClicked(object? sender, EventArgs e)
    {
        try
        {
            var uri = new Uri($"https://www.themoviedb.org/tv/{_viewModel.PageParams.SeriesId}/watch?locale={Globals.Reg}");
            // The open is not awaited, so async failures do not reach the catch below.
            Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred).SafeFireAndForget();
        }
        catch (Exception exception)
        {
            // An unexpected error occurred. No browser may be installed on the device.
        }
    }
}
