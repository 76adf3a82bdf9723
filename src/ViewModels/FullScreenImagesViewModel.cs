/*
 * Prepares a swipeable set of images for full-screen viewing. Navigation supplies Media: its first
 * item is the media, the second is the tapped image source and the third is the media type.
 * InitAsync loads person images or movie posters, appends them to CastImages and sets Index to the
 * position of the tapped image.
 */
using System.Net.Http.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Movieverse.Models;
using Movieverse.Services;
using TMDbLib.Objects.General;
using TMDbLib.Objects.Movies;
using TMDbLib.Objects.Search;
using Movieverse.Caching;

namespace Movieverse.ViewModels;

[QueryProperty(nameof(Media), nameof(Media))]
public partial class FullScreenImagesViewModel : ObservableObject
{
    TmdbService tmdbService;

    public FullScreenImagesViewModel(TmdbService tmdbService)
    {
        this.tmdbService = tmdbService;
        // These placeholder values keep bindings non-null until navigation supplies Media.
        _imagePath = string.Empty;
        _media = new(new VisualMedia(), string.Empty, Models.MediaType.Movie);
        CastImages = [];
    }

    public ObservableRangeCollection<VisualMedia> CastImages { get; }

    [ObservableProperty]
    string _imagePath;

    [ObservableProperty]
    int _index;

    [ObservableProperty]
    Tuple<VisualMedia, string, Models.MediaType> _media;

    public async Task InitAsync()
    {
        IEnumerable<WatchableVisualMedia> images;
        if (Media.Item3 == Models.MediaType.People)
        {
            images = await tmdbService.GetCastImages(Media.Item1.Id);
        }
        else
        {
            var res = await this.tmdbService.GetMovieAsync(Media.Item1.Id);
            images = res.Images.Posters.Select(x => new WatchableVisualMedia
            {
                Id = Media.Item1.Id,
                Image = Globals.GetImageSource(Globals.GetImagePrefix(ImageType.Poster), x.FilePath)
            });
        }
        CastImages.AddRange(images, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

        ImagePath = Media.Item2;
        // Images are matched by their source string. For example, with three images and Item2
        // equal to the second image's source, Index is 1. With no match the lookup falls back, and
        // any result below 0 becomes 0.
        var index = this.CastImages.IndexOf(this.CastImages.FirstOrDefault(x => x.Image == Media.Item2) ?? new VisualMedia());
        Index = index >= 0 ? index : 0;
    }
}
