/*
 * Bundles a TMDB season or episode with its series' id and name and one image path: the series
 * backdrop for seasons, the season poster for episodes.
 */
using TMDbLib.Objects.Search;
using TMDbLib.Objects.TvShows;

namespace Movieverse.Models;

public class PageParams
{
    public TvSeason Season { get; set; }
    public int SeriesId { get; set; }
    public string SeriesName { get; set; }
    public string SeriesBackdrop { get; set; }
}

public class EpPageParams
{
    public TvSeasonEpisode Episode { get; set; }
    public int SeriesId { get; set; }
    public string SeriesName { get; set; }
    public string SeasonPosterPath { get; set; }
}
