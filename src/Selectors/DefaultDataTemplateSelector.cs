/*
 * Chooses how a list row is drawn by matching keywords in a MediaList's title, case-insensitively,
 * against an ordered chain of checks. The first match wins, so the order of the checks decides
 * overlapping titles. Templates are set as properties, and any unset one yields null. Items that
 * are not a MediaList, or that match no check, get the movie list template.
 */
using System;
using Microsoft.Maui.Controls;
using Movieverse.Models;

namespace Movieverse.Selectors;

public class DefaultDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate? MovieListTemplate { get; set; }

    public DataTemplate? PeopleListTemplate { get; set; }

    public DataTemplate PeopleFullScreenListTemplate { get; set; }

    public DataTemplate TrendingMoviesTemplate { get; set; }

    public DataTemplate VideoTemplate { get; set; }

    public DataTemplate DiscoverTemplate { get; set; }

    public DataTemplate SeasonEpisodeTemplate { get; set; }
    
    public DataTemplate SeasonTemplate { get; set; }
    
    public DataTemplate ReviewsTemplate { get; set; }

    protected override DataTemplate? OnSelectTemplate(object? item, BindableObject container)
    {
        if (item is not MediaList movieList)
        {
            return MovieListTemplate;
        }

        // Checked first, so a title like "Cast Videos" gets the video template, not the people
        // one.
        if (movieList.Title.Contains("video", StringComparison.InvariantCultureIgnoreCase)
            || movieList.Title.Contains("trailer", StringComparison.InvariantCultureIgnoreCase))
        {
            return VideoTemplate;
        }

        if (movieList.Title.Contains("episode", StringComparison.InvariantCultureIgnoreCase))
        {
            return SeasonEpisodeTemplate;
        }
        
        if (movieList.Title.Contains("review", StringComparison.InvariantCultureIgnoreCase))
        {
            return ReviewsTemplate;
        }

        if (movieList.Title.Contains("discover", StringComparison.InvariantCultureIgnoreCase))
        {
            return DiscoverTemplate;
        }

        // Must come before the people check, which would otherwise capture a title such as "People
        // Full Screen Images".
        if (movieList.Title.Contains("Full Screen Images",StringComparison.InvariantCultureIgnoreCase))
        {
            return PeopleFullScreenListTemplate;
        }

        // Tag is compared exactly and case-sensitively, unlike the title checks.
        if (movieList.Title.Contains("People", StringComparison.InvariantCultureIgnoreCase)
            || movieList.Title.Contains("Cast", StringComparison.InvariantCultureIgnoreCase)
            || movieList.Tag == "People"
            || movieList.Title.Contains("stars",StringComparison.InvariantCultureIgnoreCase))
        {
            return PeopleListTemplate;
        }

        // Comes after the people check, so "Trending People" uses the people template.
        if (movieList.Title.Contains("trending", StringComparison.InvariantCultureIgnoreCase))
        {
            return TrendingMoviesTemplate;
        }

        return MovieListTemplate;
    }
}
