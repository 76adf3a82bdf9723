/*
 * Holds the videos response for one item and a predicate that keeps YouTube teasers and trailers.
 */
using System;

namespace Movieverse.Services;

public class VideosWrapper
{
    public int id { get; set; }

    public Video[] results { get; set; }

    /// <summary>
    /// Acts on TMDbLib's Video type; site and type match ignoring case.
    /// </summary>
    public static Func<TMDbLib.Objects.General.Video, bool> FilterTrailerTeasers =>
        v => string.Equals(v.Site, "YouTube", StringComparison.OrdinalIgnoreCase)
             && (v.Type.Equals("Teaser", StringComparison.OrdinalIgnoreCase)
                 || v.Type.Equals("Trailer", StringComparison.OrdinalIgnoreCase));
}
