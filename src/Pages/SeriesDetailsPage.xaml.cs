/*
 * Shows series details bound to an injected view model, which the constructor also keeps in a
 * field so the click handler can read the series id and region to open a watch page in the
 * browser.
 */
using AsyncAwaitBestPractices;
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class SeriesDetailsPage : ContentPage
{
    readonly SeriesDetailsViewModel _viewModel;

    public SeriesDetailsPage(SeriesDetailsViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _viewModel = viewModel;
    }

    private void BtnBookmark_OnClicked(object sender, EventArgs e)
    {

    }

    private void BtnHistory_OnClicked(object sender, EventArgs e)
    {

    }

    private void Button_OnClicked(object sender, EventArgs e)
    {
        try
        {
            Uri uri = new($"https://www.themoviedb.org/tv/{_viewModel.Media.Id}/watch?locale={Globals.Reg}");
            // The open is not awaited; SafeFireAndForget lets the click handler return at once.
            Browser.Default.OpenAsync(uri, BrowserLaunchMode.SystemPreferred).SafeFireAndForget();
        }
        catch (Exception) { }
    }
}
