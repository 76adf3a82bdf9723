/*
 * Plain data classes that carry TMDB media between the code that loads it and the pages that show
 * it. An inheritance chain, IdentifiableMedia to VisualMedia to WatchableVisualMedia, adds
 * identity, display fields and episode or series context in turn. The movie, series and person
 * detail classes extend that chain with the fields each page shows. MediaList groups items into a
 * paged row. The only logic here is the IdString fallback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using Movieverse.Common;
using Newtonsoft.Json;
using TMDbLib.Objects.Movies;
using TMDbLib.Objects.Search;
using TMDbLib.Objects.TvShows;

namespace Movieverse.Models
{
    /// <summary>
    /// Describes one paged row of media whose PageNumber starts at 1; Action and Acion2 are
    /// asynchronous delegates that each return a list of items, and nothing in this class calls
    /// them.
    /// </summary>
    public class MediaList
    {
        public int PageNumber { get; set; } = 1;
        public int MediaId { get; set; }
        public List<WatchableVisualMedia> Items { get; set; } = new();
        public string Title { get; set; }
        public string ExtraInfo1 { get; set; }
        public string ExtraInfo2 { get; set; }
        public string Tag { get; set; }
        public string Page { get; set; }
        /// <summary>
        /// Container starts null, unlike Items, so code that adds to it must assign it first.
        /// </summary>
        public ObservableRangeCollection<WatchableVisualMedia> Container { get; set; }
        public Func<Task<List<WatchableVisualMedia>>> Action { get; set; }
        public Func<Task<List<WatchableVisualMedia>>> Acion2 { get; set; }
    }

    public class IdentifiableMedia
    {   
        public int Id { get; set; }
        public MediaType MediaType { get; set; }
        private string idString;
        /// <summary>
        /// Returns the assigned string when one is set and otherwise the numeric Id as text, so Id
        /// 550 with nothing assigned gives "550"; assigning null brings the fallback back.
        /// </summary>
        public string IdString { get => idString ?? Id.ToString(); set => idString = value; }
    }

    public class VisualMedia : IdentifiableMedia
    {
        public string Name { get; set; }
        public string ExtraInfo { get; set; }   
        public string Image { get; set; }
        public string Backdrop { get; set; }
    }

    /// <summary>
    /// Adds a rating, a trailer flag and episode context; SeasonNumber, EpisodeNumber and SeriesId
    /// stay 0 unless set.
    /// </summary>
    public class WatchableVisualMedia : VisualMedia
    {
        public string TmdbRating { get; set; }
        public bool ContainsTrailer { get; set; }
        public int SeasonNumber { get; set; }
        public int EpisodeNumber { get; set; }
        public int SeriesId { get; set; }
        public string SeriesName { get; set; }
        public string SeriesBackdrop { get; set; }
    }

    /// <summary>
    /// Uses TMDbLib types for creators, genres, networks, companies and seasons; NextEpisodeToAir
    /// is typed as object, so readers must cast or inspect it.
    /// </summary>
    public class SeriesDetailPageMedia : WatchableVisualMedia
    {
        public bool Adult { get; set; }
        public List<CreatedBy> CreatedBy { get; set; }
        public List<int> EpisodeRunTime { get; set; }
        public string FirstAirDate { get; set; }
        public List<Genre> Genres { get; set; }
        public string Homepage { get; set; }
        public bool InProduction { get; set; }
        public List<string> Languages { get; set; }
        public string LastAirDate { get; set; }
        public LastEpisodeToAir LastEpisodeToAir { get; set; }
        public object NextEpisodeToAir { get; set; }
        public List<Network> Networks { get; set; }
        public int NumberOfEpisodes { get; set; }
        public int NumberOfSeasons { get; set; }
        public List<string> OriginCountry { get; set; }
        public string OriginalLanguage { get; set; }
        public string OriginalName { get; set; }
        public string Overview { get; set; }
        public double Popularity { get; set; }
        public string PosterPath { get; set; }
        public List<ProductionCompany> ProductionCompanies { get; set; }
        public List<ProductionCountry> ProductionCountries { get; set; }
        public List<Season> Seasons { get; set; }
        public List<SpokenLanguage> SpokenLanguages { get; set; }
        public string Status { get; set; }
        public string Tagline { get; set; }
        public string Type { get; set; }
        public double VoteAverage { get; set; }
        public int VoteCount { get; set; }
        public IEnumerable<VisualMedia> Cast { get; set; }
        public IEnumerable<WatchableVisualMedia> Similar { get; set; }
        public IEnumerable<VisualMedia> Trailers { get; set; }
    }
    
    /// <summary>
    /// Backdrop, Image and ContainsTrailer redeclare inherited properties and hide them, so a value
    /// set through a VisualMedia or WatchableVisualMedia reference is stored apart from one set
    /// through this type; budget, runtime, revenue and year are held as strings.
    /// </summary>
    public class MovieDetailPageMedia : WatchableVisualMedia
    {
        public string OriginalLanguage { get; set; }
        public string Backdrop { get; set; }
        public string ReleaseYear { get; set; }
        public List<Genre> Genres { get; set; }
        public string Tagline { get; set; }
        public string Budget { get; set; }
        public string Runtime { get; set; }
        public string Revenue { get; set; }
        public string ImdbId { get; set; }
        public string ImdbRating { get; set; }
        public string Overview { get; set; }
        public string ReleaseDate { get; set; }
        public string Image { get; set; }
        public string GenreText { get; set; }
        public bool ContainsTrailer { get; set; }
        public IEnumerable<WatchableVisualMedia> Cast { get; set; }
        public IEnumerable<WatchableVisualMedia> Similar { get; set; }
        public IEnumerable<WatchableVisualMedia> Trailers { get; set; }
        public IEnumerable<ReviewResult> Reviews { get; set; }
    }
    

    /// <summary>
    /// Reuses WatchableVisualMedia for the image gallery and for the movie and series credits.
    /// </summary>
    public class PersonDetailPageMedia : VisualMedia
    {
        public string BirthDay { get; set; }
        public string PlaceOfBirth { get; set; }
        public string Bio { get; set; }
        public IEnumerable<WatchableVisualMedia> Images { get; set; }
        public IEnumerable<WatchableVisualMedia> Movies { get; set; }
        public IEnumerable<WatchableVisualMedia> TvShows { get; set; }
    }
}
