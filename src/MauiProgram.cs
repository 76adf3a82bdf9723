/*
 * Builds the app host: MAUI with App as the root, the community toolkit and popups, then the
 * services and pages the container hands out. The connectivity state, OClient, StorageService and
 * TmdbService are single shared instances. Every page and view model is transient, so each resolve
 * creates a fresh object and no screen keeps state from an earlier visit. A page whose constructor
 * takes one of the listed view models can have it built from these registrations.
 */
using CommunityToolkit.Maui;
using Mopups.Hosting;
using Movieverse.ViewModels;

namespace Movieverse;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureMopups();

        // Registers the current connectivity object itself, so every consumer gets that same
        // instance.
        builder.Services.AddSingleton(Connectivity.Current);
        builder.Services.AddSingleton<OClient>();
        builder.Services.AddSingleton<StorageService>();
        builder.Services.AddSingleton<TmdbService>();

        builder.Services.AddTransient<WelcomePage>().AddTransient<IntroScreenViewModel>();
        builder.Services.AddTransient<DisclaimerPage>();
        builder.Services.AddTransient<CustomizePreferencesPage>().AddTransient<PreferencesViewModel>();
        builder.Services.AddTransient<MainPage>().AddTransient<MoviesViewModel>();
        builder.Services.AddTransient<DiscoverMoviesPage>().AddTransient<DiscoverMoviesViewModel>();
        builder.Services.AddTransient<DiscoverTvPage>().AddTransient<DiscoverTvViewModel>();
        builder.Services.AddTransient<WatchlistPage>().AddTransient<WatchlistViewModel>();
        builder.Services.AddTransient<HistoryPage>().AddTransient<HistoryViewModel>();
        builder.Services.AddTransient<FavoritePeoplePage>().AddTransient<FavoritePeopleViewModel>();
        builder.Services.AddTransient<TestPage>().AddTransient<SearchViewModel>();
        builder.Services.AddTransient<TrailersPage>().AddTransient<TrailersViewModel1>();
        builder.Services.AddTransient<DetailsPage>().AddTransient<MonkeyDetailsViewModel>();
        builder.Services.AddTransient<SeriesDetailsPage>().AddTransient<SeriesDetailsViewModel>();
        builder.Services.AddTransient<SeasonDetailsPage>().AddTransient<SeasonDetailsViewModel>();
        builder.Services.AddTransient<EpisodeDetailsPage>().AddTransient<EpisodeDetailsViewModel>();
        builder.Services.AddTransient<CastDetailsPage>().AddTransient<CastDetailsViewModel>();
        builder.Services.AddTransient<ItemsPage>().AddTransient<ItemsViewModel>();
        builder.Services.AddTransient<MoviesByGenrePage>().AddTransient<MoviesByGenreViewModel>();
        builder.Services.AddTransient<VideoPage>().AddTransient<FullScreenImageViewModel>();
        // Two pages share this line; FullScreenImagesViewModel is registered once, as transient.
        builder.Services.AddTransient<FullScreenImagesPage>().AddTransient<FullScreenImagePage>().AddTransient<FullScreenImagesViewModel>();
        builder.Services.AddTransient<TraktProfilePage>().AddTransient<SettingsViewModel>();

        return builder.Build();
    }
}
