/*
 * Code-behind for a details page that opens the current media item's pages on external movie sites
 * in the system browser. Each link button builds a URL from _viewModel.Media and passes it to
 * OpenUrlAsync. SafeFireAndForget starts that call without awaiting it, so the click handler
 * returns at once. Media must be set before any link button is clicked.
 */
using AsyncAwaitBestPractices;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Movieverse.ViewModels;
using Application = Microsoft.Maui.Controls.Application;
using CornerRadius = Microsoft.Maui.CornerRadius;

namespace Movieverse.Pages;

public partial class DetailsPage
{
	readonly MonkeyDetailsViewModel _viewModel;

	public DetailsPage(MonkeyDetailsViewModel viewModel)
	{
		InitializeComponent();
		// One instance serves both as the XAML binding source and as the source of Media for the
		// link handlers.
		BindingContext = _viewModel = viewModel;
	}

    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    private void BtnBookmark_OnClicked(object? sender, EventArgs e)
    {

    }

    private void BtnHistory_OnClicked(object? sender, EventArgs e)
    {

    }

    void ShowSnackBar(string message)
    {
        var cts = new CancellationTokenSource();

        var options = new SnackbarOptions
        {
            BackgroundColor = Application.Current.RequestedTheme == AppTheme.Light ? GetResource("LightThemeShade") as Microsoft.Maui.Graphics.Color : GetResource("DarkThemeShade") as Microsoft.Maui.Graphics.Color,
            TextColor = Application.Current.RequestedTheme == AppTheme.Light ? GetResource("LabelText") as Microsoft.Maui.Graphics.Color : GetResource("LabelTextDark") as Microsoft.Maui.Graphics.Color,
            ActionButtonTextColor = Application.Current.RequestedTheme == AppTheme.Light ? GetResource("Primary") as Microsoft.Maui.Graphics.Color : GetResource("PrimaryDark") as Microsoft.Maui.Graphics.Color,
            CornerRadius = new CornerRadius(30)
        };
        Action action = async () => await Shell.Current.GoToAsync("WatchlistPage");
        var actionButtonText = "See List";

        var snackbar = Snackbar.Make(message, action, actionButtonText, visualOptions: options);

        snackbar.Show(cts.Token);
    }

    /// <summary>
    /// TryGetValue leaves resource null when the key is absent, so a missing key yields null rather
    /// than an exception.
    /// </summary>
    protected object GetResource(string v)
    {
        Application.Current.Resources.TryGetValue(v, out var resource);
        return resource;
    }

    private void BtnTmdb_OnClicked(object? sender, EventArgs e)
    {
        OpenUrlAsync($"https://www.themoviedb.org/movie/{_viewModel.Media.Id}").SafeFireAndForget();
    }

    private void BtnImdb_OnClicked(object? sender, EventArgs e)
    {
        // This link needs ImdbId, so a null, empty or whitespace value makes the click do nothing.
        // The TMDB buttons use Id alone.
        if (!string.IsNullOrWhiteSpace(_viewModel.Media.ImdbId))
            OpenUrlAsync("https://www.imdb.com/title/" + _viewModel.Media.ImdbId)
                .SafeFireAndForget();
    }

    /// <summary>
    /// Errors from building the Uri or launching the browser are caught here, so the
    /// fire-and-forget callers receive no exception.
    /// </summary>
    async Task OpenUrlAsync(string url)
    {
        try
        {
            var uri = new Uri(url);
            await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(uri, Microsoft.Maui.ApplicationModel.BrowserLaunchMode.SystemPreferred);
        }
        catch (Exception)
        {
        }
    }

    private void Button_OnClicked(object? sender, EventArgs e)
    {
        // Goes to the same TMDB movie as the TMDB button, but on its watch path, with Globals.Reg
        // as the locale query value.
        OpenUrlAsync($"https://www.themoviedb.org/movie/{_viewModel.Media.Id}/watch?locale={Globals.Reg}")
            .SafeFireAndForget();
    }
}
