/*
 * Two template selectors for lists: the first keys on a MediaList's title and tag, the second on
 * each item's media type.
 */
using System;
using Microsoft.Maui.Controls;
using Movieverse.Models;

namespace Movieverse.Selectors;

public class MovieListDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate? MovieListTemplate { get; set; }

    public DataTemplate? PeopleListTemplate { get; set; }

    public DataTemplate TrendingMoviesTemplate { get; set; }

    protected override DataTemplate? OnSelectTemplate(object? item, BindableObject container)
    {
        if (item is not MediaList movieList)
        {
            return MovieListTemplate;
        }

        // Checked before trending, so a title like "Trending Cast" gets the people template.
        if (movieList.Title.Contains("People", StringComparison.InvariantCultureIgnoreCase)
            || movieList.Title.Contains("Cast", StringComparison.InvariantCultureIgnoreCase)
            || movieList.Tag == "People")
        {
            return PeopleListTemplate;
        }

        if (movieList.Title.Contains("trending", StringComparison.InvariantCultureIgnoreCase))
        {
            return TrendingMoviesTemplate;
        }

        return MovieListTemplate;
    }
}

/// <summary>
/// Picks by MediaType instead of title: Video and Episode have their own templates, and every other
/// type gets the movie list template.
/// </summary>
public class MovieListDataTemplateSelector1 : DataTemplateSelector
{
    public DataTemplate? MovieListTemplate { get; set; }

    public DataTemplate EpisodeTemplate { get; set; }
    
    public DataTemplate VideoTemplate { get; set; }

    protected override DataTemplate? OnSelectTemplate(object? item, BindableObject container)
    {
        // Precondition: every item must be a WatchableVisualMedia; the null-forgiving cast does
        // not guard, so any other item makes this line throw.
        var mediaType = (item as WatchableVisualMedia)!.MediaType;
        return mediaType switch
        {
            MediaType.Video => VideoTemplate,
            MediaType.Episode => EpisodeTemplate,
            _ => MovieListTemplate,
        };
    }
}
