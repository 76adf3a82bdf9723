/*
 * Builds the app's navigation: a top-level welcome page, a tab bar of six pages, and routes for
 * the pages opened on top of them. Every route is the page type's name. Navigating to a type name,
 * with "//" for the top-level items, opens that page, and each page is built from its type through
 * a DataTemplate.
 */
using Movieverse.ViewModels;

namespace Movieverse;

public class AppShell : Shell
{
    public AppShell()
    {
        Items.Add(Content(typeof(WelcomePage)));
        Items.Add(new TabBar
        {
            Items =
            {
                Content(typeof(MainPage)),
                Content(typeof(DiscoverMoviesPage)),
                Content(typeof(DiscoverTvPage)),
                Content(typeof(WatchlistPage)),
                Content(typeof(HistoryPage)),
                Content(typeof(FavoritePeoplePage))
            }
        });

        foreach (var page in new[]
                 {
                     typeof(DisclaimerPage), typeof(CustomizePreferencesPage), typeof(TestPage), typeof(TrailersPage),
                     typeof(DetailsPage), typeof(SeriesDetailsPage), typeof(SeasonDetailsPage), typeof(EpisodeDetailsPage),
                     typeof(CastDetailsPage), typeof(ItemsPage), typeof(MoviesByGenrePage), typeof(VideoPage),
                     typeof(FullScreenImagesPage), typeof(FullScreenImagePage), typeof(TraktProfilePage)
                 })
            Routing.RegisterRoute(page.Name, page);
    }

    static ShellContent Content(Type page) => new() { Route = page.Name, ContentTemplate = new DataTemplate(page) };

    /// <summary>
    /// The index counts sections of the current top-level item, so it picks a tab only while the
    /// tab bar is current; with six tabs its range is 0 to 5.
    /// </summary>
    public void SwitchtoTab(int index)
    {
        CurrentItem.CurrentItem = CurrentItem.Items[index];
    }
}
