/*
 * Holds app-wide static settings: image URL prefixes, name and code maps for languages, countries
 * and genres, page reload flags, and three saved preferences. Language, Region and ImageQuality
 * each load lazily: the getter returns the in-memory field if set, otherwise reads LocalCache,
 * otherwise derives a default and writes it back. Each setter updates memory and cache at once.
 * Lang and Reg turn the stored display names into codes through the maps. GetImagePrefix picks a
 * prefix by ImageQuality, and GetImageSource joins it with a file path or returns a placeholder
 * name.
 */
using Movieverse.Caching;

namespace Movieverse;

public class Globals
{
    /// <summary>
    /// GetImagePrefix returns the three unsuffixed prefixes whenever ImageQuality is neither "High"
    /// nor "Low".
    /// </summary>
    public static string TmdbImageBackdropPrefix = "https://image.tmdb.org/t/p/w780/";
    public static string TmdbImagePosterPrefix = "https://image.tmdb.org/t/p/w342/";
    public static string TmdbImageProfilePrefix = "https://image.tmdb.org/t/p/h632/";
    public static string TmdbImageBackdropPrefixHigh = "https://image.tmdb.org/t/p/original/";
    public static string TmdbImagePosterPrefixHigh = "https://image.tmdb.org/t/p/original/";
    public static string TmdbImageProfilePrefixHigh = "https://image.tmdb.org/t/p/original/";
    public static string TmdbImageBackdropPrefixLow = "https://image.tmdb.org/t/p/w300/";
    public static string TmdbImagePosterPrefixLow = "https://image.tmdb.org/t/p/w154/";
    public static string TmdbImageProfilePrefixLow = "https://image.tmdb.org/t/p/w185/";

    /// <summary>
    /// Keys are the display names stored in Language. "All" maps to null, so Lang is null and
    /// GetMoviesByUrl appends an empty with_original_language value.
    /// </summary>
    public static Dictionary<string, string> LanguageMap = new()
    {
        { "All", null },
        { "Arabic", "ar" },
        { "Bengali", "bn" },
        { "English", "en" },
        { "French", "fr" },
        { "German", "de" },
        { "Hindi", "hi" },
        { "Italian", "it" },
        { "Japanese", "ja" },
        { "Kannada", "kn" },
        { "Korean", "ko" },
        { "Malayalam", "ml" },
        { "Nepali", "ne" },
        { "Portuguese", "pt" },
        { "Russian", "ru" },
        { "Spanish", "es" },
        { "Tamil", "ta" },
        { "Telugu", "te" },
        { "Turkish", "tr" },
        { "Urdu", "ur" },
        { "Gujarati", "gu" },
        { "Polish", "pl" }
    };

    /// <summary>
    /// Keys are the display names stored in Region, and Reg indexes this map by them.
    /// </summary>
    public static Dictionary<string, string> CountryMap = new()
    {
        { "Saudi Arabia", "SA" },
        { "United Kingdom", "GB" },
        { "United States", "US" },
        { "France", "FR" },
        { "Germany", "DE" },
        { "India", "IN" },
        { "Japan", "JP" },
        { "China", "CN" },
        { "Brazil", "BR" },
        { "Korea", "KR" },
        { "Malaysia", "MY" },
        { "Nepal", "NP" },
        { "Pakistan", "PK" },
        { "Russia", "RU" },
        { "Spain", "ES" },
        { "Turkey", "TR" },
        { "Austria", "AT" },
        { "Australia", "AU" }
    };

    /// <summary>
    /// Reverse of CountryMap, used by the Region getter to turn the system region code into a
    /// display name. Any name added here must also be a key in CountryMap, or Reg throws
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<string, string> CountryNameByCode = new()
    {
        { "SA", "Saudi Arabia" },
        { "GB", "United Kingdom" },
        { "US", "United States" },
        { "FR", "France" },
        { "DE", "Germany" },
        { "IN", "India" },
        { "JP", "Japan" },
        { "CN", "China" },
        { "BR", "Brazil" },
        { "KR", "Korea" },
        { "MY", "Malaysia" },
        { "NP", "Nepal" },
        { "PK", "Pakistan" },
        { "RU", "Russia" },
        { "ES", "Spain" },
        { "TR", "Turkey" },
        { "AT", "Austria" },
        { "AU", "Australia" }
    };

    /// <summary>
    /// Reverse of LanguageMap, used by the Language getter on the UI culture's two-letter code. It
    /// has no entry for "All".
    /// </summary>
    public static Dictionary<string, string> LanguageNameByCode = new()
    {
        { "ar", "Arabic" },
        { "bn", "Bengali" },
        { "en", "English" },
        { "fr", "French" },
        { "de", "German" },
        { "hi", "Hindi" },
        { "it", "Italian" },
        { "ja", "Japanese" },
        { "kn", "Kannada" },
        { "ko", "Korean" },
        { "ml", "Malayalam" },
        { "ne", "Nepali" },
        { "pt", "Portuguese" },
        { "ru", "Russian" },
        { "es", "Spanish" },
        { "ta", "Tamil" },
        { "te", "Telugu" },
        { "tr", "Turkish" },
        { "ur", "Urdu" },
        { "gu", "Gujarati" },
        { "pl", "Polish" }
    };

    /// <summary>
    /// Movie and TV genre ids share this one id-to-name map.
    /// </summary>
    public static Dictionary<int, string> GenreMap = new()
    {
        { 28, "Action" },
        { 12, "Adventure" },
        { 16, "Animation" },
        { 35, "Comedy" },
        { 80, "Crime" },
        { 99, "Documentary" },
        { 18, "Drama" },
        { 10751, "Family" },
        { 14, "Fantasy" },
        { 36, "History" },
        { 27, "Horror" },
        { 10402, "Music" },
        { 9648, "Mystery" },
        { 10749, "Romance" },
        { 878, "Science Fiction" },
        { 10770, "TV Movie" },
        { 53, "Thriller" },
        { 10752, "War" },
        { 37, "Western" },
        { 10759, "Action & Adventure" },
        { 10768, "War & Politics" },
        { 10765, "Sci-Fi & Fantasy" },
        { 10762, "Kids" },
        { 10764, "Reality" },
        { 10763, "News" },
        { 10766, "Soap" },
        { 10767, "Talk" }
    };

    /// <summary>
    /// The Language and Region setters set MainPageReloadRequired to true.
    /// </summary>
    public static bool MainPageReloadRequired { get; set; }
    public static bool DiscoverPageReloadRequired { get; set; }
    public static bool WatchlistReloadRequired { get; set; }

    /// <summary>
    /// Lang and Reg throw KeyNotFoundException if Language or Region holds a name that is not a key
    /// in the map, for example an unexpected cached string.
    /// </summary>
    public static string Lang => LanguageMap[Language];
    public static string Reg => CountryMap[Region];

    /// <summary>
    /// Null means not yet loaded. After the first get, the value is kept for the rest of the
    /// process.
    /// </summary>
    private static string _selectedLanguage;

    public static string Language
    {
        get
        {
            if (_selectedLanguage != null)
                return _selectedLanguage;

            string language;

            try
            {
                // A null result from the cache is treated as no saved choice.
                language = LocalCache.Instance.Get("MovieLanguage");

                if (language == null)
                {
                    var cultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
                    var languageCode = cultureInfo.TwoLetterISOLanguageName;
                    // UI language "en" with current region India gives "Hindi", and "en" elsewhere
                    // gives "English". A code missing from LanguageNameByCode gives "All". The
                    // India override applies only when the UI language is in the map.
                    if (LanguageNameByCode.TryGetValue(languageCode, out var value))
                        language = System.Globalization.RegionInfo.CurrentRegion.EnglishName == "India"
                            ? "Hindi"
                            : value;
                    else
                        language = "All";

                    // Saving the derived default means later launches skip culture detection.
                    LocalCache.Instance.Set("MovieLanguage", language);
                }
            }
            catch (Exception)
            {
                // Any failure in the cache or culture lookup falls back to "All". This fallback is
                // kept in memory but not written to the cache.
                language = "All";
            }

            _selectedLanguage = language;
            return _selectedLanguage;
        }
        set
        {
            // The value is not checked against LanguageMap, so a name outside it makes Lang throw.
            _selectedLanguage = value;
            MainPageReloadRequired = true;
            LocalCache.Instance.Set("MovieLanguage", _selectedLanguage);
        }
    }


    private static string _selectedRegion;

    public static string Region
    {
        get
        {
            if (_selectedRegion != null)
                return _selectedRegion;

            string region;
            try
            {
                region = LocalCache.Instance.Get("Region");
                // A cached "United States of America" is mapped to "United States", the key
                // CountryMap uses. The mapped value is not written back to the cache.
                if (region == "United States of America")
                    region = "United States";
                if (region == null)
                {
                    var regionInfo = System.Globalization.RegionInfo.CurrentRegion;
                    var regionCode = regionInfo.TwoLetterISORegionName;
                    // A region code not in CountryNameByCode, such as "NZ", falls back to "India".
                    region = CountryNameByCode.TryGetValue(regionCode, out var value) ? value : "India";

                    LocalCache.Instance.Set("Region", region);
                }
            }
            catch (Exception)
            {
                // On any exception the region becomes "India" for this run without being cached.
                region = "India";
            }

            _selectedRegion = region;
            return _selectedRegion;
        }
        set
        {
            _selectedRegion = value;
            MainPageReloadRequired = true;
            LocalCache.Instance.Set("Region", _selectedRegion);
        }
    }

    /// <summary>
    /// Defaults to "Medium". GetImagePrefix treats every value other than "High" or "Low" as the
    /// medium size.
    /// </summary>
    private static string _selectedImageQuality;

    public static string ImageQuality
    {
        get
        {
            if (_selectedImageQuality != null)
                return _selectedImageQuality;

            string quality;
            try
            {
                quality = LocalCache.Instance.Get("ImageQuality");
                if (quality == null)
                {
                    quality = "Medium";

                    LocalCache.Instance.Set("ImageQuality", quality);
                }
            }
            catch (Exception)
            {
                quality = "Medium";
            }

            _selectedImageQuality = quality;
            return _selectedImageQuality;
        }
        set
        {
            _selectedImageQuality = value;
            LocalCache.Instance.Set("ImageQuality", _selectedImageQuality);
        }
    }

    /// <summary>
    /// ImageType.Poster and ImageType.Backdrop get their own prefixes, and every other ImageType
    /// falls to the default branch and gets the profile prefixes.
    /// </summary>
    public static string GetImagePrefix(ImageType type)
    {
        switch (type)
        {
            case ImageType.Poster:
                if (ImageQuality == "High")
                    return TmdbImagePosterPrefixHigh;
                if (ImageQuality == "Low")
                    return TmdbImagePosterPrefixLow;
                return TmdbImagePosterPrefix;
            case ImageType.Backdrop:
                if (ImageQuality == "High")
                    return TmdbImageBackdropPrefixHigh;
                if (ImageQuality == "Low")
                    return TmdbImageBackdropPrefixLow;
                return TmdbImageBackdropPrefix;
            default:
                if (ImageQuality == "High")
                    return TmdbImageProfilePrefixHigh;
                if (ImageQuality == "Low")
                    return TmdbImageProfilePrefixLow;
                return TmdbImageProfilePrefix;
        }
    }

    /// <summary>
    /// Returns prefix plus path, so "abc.jpg" with the poster prefix gives that prefix followed by
    /// "abc.jpg". A null or whitespace path returns "noposter" when the prefix equals the medium or
    /// low poster or backdrop prefix by string value, and "nocast" otherwise.
    /// </summary>
    public static string GetImageSource(string prefix, string filePath)
    {
        if (String.IsNullOrWhiteSpace(filePath))
            if (prefix == Globals.TmdbImageBackdropPrefix || prefix == Globals.TmdbImagePosterPrefix
                || prefix == Globals.TmdbImageBackdropPrefixLow || prefix == Globals.TmdbImagePosterPrefixLow)
                return "noposter";
            else
                return "nocast";
        return prefix + filePath;
    }
}
