// Stand-in for the TMDB v3 web API (api.themoviedb.org/3) and the OMDb API (www.omdbapi.com): every answer is computed from the
// embedded data.json and the request. Any api key is accepted and ignored, as are unknown query parameters.
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using O = System.Collections.Generic.Dictionary<string, object>;
#pragma warning disable CS0649 // the data classes are filled by the JSON reader

public static class StandInServer
{
    class Named { public int Id, DisplayPriority; public string Name, LogoPath, OriginCountry; }
    class Cred { public int Id; public string Character; }
    class Vid { public string Key, Name, Type, PublishedAt; public bool Official = true; public int Season; }
    class Media
    {
        public int Id, VoteCount; public double Popularity, VoteAverage;
        public string OriginalLanguage, Overview, Tagline, PosterPath, BackdropPath, ImdbId, ImdbRating;
        public List<int> GenreIds = []; public List<Cred> Cast = []; public List<Vid> Videos = [];
        public List<string> Posters = [], Backdrops = [];
        public Dictionary<string, Dictionary<string, List<int>>> Providers = new();
    }
    class Movie : Media
    {
        public string Title, OriginalTitle, ReleaseDate; public int? ReleaseInDays; public int Runtime; public long Budget, Revenue;
        /// <summary>
        /// ReleaseInDays, when set, places the release relative to the current local day, so
        /// now_playing, upcoming and the Released status shift with the clock instead of staying
        /// fixed as on TMDB.
        /// </summary>
        public DateOnly Date => ReleaseInDays is int n ? Today.AddDays(n) : Day(ReleaseDate);
    }
    class Show : Media
    {
        public string Name, OriginalName, Type; public int EpisodeRunTime;
        public List<string> OriginCountry = []; public List<int> NetworkIds = []; public List<Season> Seasons = [];
        public DateOnly Date => Seasons[0].Start;
        /// <summary>
        /// Episode air dates are computed rather than stored: episode j+1 of a season airs 7×j days
        /// after the season start, so the third episode airs 14 days after the first.
        /// </summary>
        public IEnumerable<Epi> Eps() => Seasons.SelectMany((s, i) => s.Episodes.Select((e, j) => new Epi(this, i + 1, j + 1, e, s.Start.AddDays(7 * j))));
    }
    class Season
    {
        public string Name, Overview, PosterPath, AirDate; public int? AirInDays; public List<Ep> Episodes = [];
        public DateOnly Start => AirInDays is int n ? Today.AddDays(n) : Day(AirDate);
    }
    class Ep { public string Name, Overview, StillPath; public double VoteAverage; public List<Cred> GuestStars = []; }
    class Person { public int Id, Gender; public double Popularity; public string Name, Biography, Birthday, PlaceOfBirth, ProfilePath, KnownForDepartment; public List<string> Images = []; }
    class Data { public List<Named> MovieGenres, TvGenres, Providers, Networks; public List<Person> People; public List<Movie> Movies; public List<Show> Shows; }
    /// <summary>
    /// Episode ids are derived rather than taken from a database as on TMDB; for example, show
    /// 1399, season 2, episode 3 gives (1399·100+2)·100+3 = 13990203.
    /// </summary>
    record Epi(Show Show, int SNo, int No, Ep Ep, DateOnly Date) { public int Id => (Show.Id * 100 + SNo) * 100 + No; }

    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly JsonSerializerOptions Out = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly Data D = JsonSerializer.Deserialize<Data>(typeof(StandInServer).Assembly.GetManifestResourceStream("TmdbServer.data.json"),
        new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower, IncludeFields = true });
    static readonly object[] None = [];
    static readonly Dictionary<int, int> TvGenreOf = new() { [28] = 10759, [12] = 10759, [878] = 10765, [14] = 10765 }; // movie genre -> TV genre
    const StringSplitOptions Parts = StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries;
    const CompareOptions Loose = CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace;

    static DateOnly Today => DateOnly.FromDateTime(DateTime.Now);
    static DateOnly Day(string s) => DateOnly.ParseExact(s, "yyyy-MM-dd", Inv);
    static string F(DateOnly d) => d.ToString("yyyy-MM-dd", Inv);
    static string Q(HttpRequest r, string k) => r.Query[k].ToString().Trim();
    static IResult J(object o, int code = 200) => Results.Json(o, Out, statusCode: code);
    static IResult NotFound() => J(new { status_code = 34, status_message = "The resource you requested could not be found.", success = false }, 404);
    static O Obj(params object[] kv) => With(new O(), kv);
    static O With(O d, params object[] kv) { for (var i = 0; i < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1]; return d; }
    static O Typed(O d, bool typed, string t) => typed ? With(d, "media_type", t) : d;
    static O Append(O d, HttpRequest r, Func<string, O> block) // append_to_response: only the blocks asked for
    {
        foreach (var a in Q(r, "append_to_response").Split(',', Parts)) if (block(a) is { } v) d[a] = v;
        return d;
    }
    static string Cid(int a, int b, int i) => $"{a:x8}{b:x8}{i:x8}";
    static string EnglishName(string lang) { try { return CultureInfo.GetCultureInfo(lang).EnglishName; } catch (CultureNotFoundException) { return lang; } }

    public static WebApplication Create(string url)
    {
        var b = WebApplication.CreateBuilder();
        b.Logging.SetMinimumLevel(LogLevel.Warning);
        b.WebHost.UseUrls($"http://127.0.0.1:{new Uri(url).Port}");
        var app = b.Build();
        _ = D.Movies.Count; // load the data now, not on the first request
        foreach (var (path, list) in Lists) app.MapGet("/3/" + path, (HttpRequest r) => J(list(r)));
        app.MapGet("/3/genre/{kind}/list", (string kind) => kind is "movie" or "tv" ? J(Obj("genres", Genres(kind))) : NotFound());
        app.MapGet("/3/{kind}/{id:int}/{*block}", (string kind, int id, HttpRequest r, string block = null) =>
        {
            object x = kind switch { "movie" => D.Movies.Find(m => m.Id == id), "tv" => D.Shows.Find(s => s.Id == id), "person" => D.People.Find(p => p.Id == id), _ => null };
            if (x == null) return NotFound();
            if (!string.IsNullOrEmpty(block)) return Block(x, block.Trim('/'), r) is { } v ? J(Obj("id", id).Concat(v).ToDictionary()) : NotFound();
            var d = x switch { Movie m => MovieDetail(m), Show s => TvDetail(s), _ => PersonDetail((Person)x) };
            return J(Append(d, r, a => Block(x, a, r)));
        });
        app.MapGet("/3/tv/{id:int}/season/{n:int}/{*block}", (int id, int n, HttpRequest r, string block = null) =>
        {
            var s = D.Shows.Find(x => x.Id == id);
            if (s == null || n < 1 || n > s.Seasons.Count) return NotFound();
            if (!string.IsNullOrEmpty(block)) return SeasonBlock(s, n, block.Trim('/')) is { } v ? J(With(v, "id", s.Id * 100 + n)) : NotFound();
            var d = With(SeasonSummary(s, n), "_id", $"{s.Id * 100 + n:x24}", "episodes", s.Eps().Where(e => e.SNo == n).Select(e => EpItem(e, true)).ToList());
            d.Remove("episode_count");
            return J(Append(d, r, a => SeasonBlock(s, n, a)));
        });
        app.MapGet("/", Omdb);
        app.MapFallback(NotFound);
        return app;
    }

    // ---- lists: page containers of 20, filtered by with_original_language when it is given ----
    static readonly Dictionary<string, Func<HttpRequest, O>> Lists = new()
    {
        ["trending/movie/week"] = r => Ms(r, s => s.Where(x => x.Date <= Today.AddDays(30)) // popularity fading with the distance from today
            .OrderByDescending(x => x.Popularity / (1 + Math.Abs(Today.DayNumber - x.Date.DayNumber) / 365.0)), true),
        ["movie/now_playing"] = r => With(Ms(r, s => Pop(s.Where(m => m.Date <= Today && m.Date >= Today.AddDays(-60)))),
            "dates", new { maximum = F(Today), minimum = F(Today.AddDays(-60)) }),
        ["movie/upcoming"] = r => With(Ms(r, s => Pop(s.Where(m => m.Date > Today))),
            "dates", new { maximum = F(D.Movies.Select(m => m.Date).Append(Today.AddDays(1)).Max()), minimum = F(Today.AddDays(1)) }),
        ["movie/popular"] = r => Ms(r, Pop),
        ["movie/top_rated"] = r => Ms(r, s => s.Where(m => m.VoteCount > 0).OrderByDescending(m => m.VoteAverage).ThenByDescending(m => m.VoteCount)),
        ["tv/on_the_air"] = r => Ts(r, s => Pop(s.Where(x => x.Eps().Any(e => e.Date >= Today && e.Date <= Today.AddDays(7))))),
        ["tv/airing_today"] = r => Ts(r, s => Pop(s.Where(x => x.Eps().Any(e => e.Date == Today)))),
        ["tv/popular"] = r => Ts(r, Pop),
        ["tv/top_rated"] = r => Ts(r, s => s.OrderByDescending(x => x.VoteAverage).ThenByDescending(x => x.VoteCount)),
        ["person/popular"] = r => Page(D.People.OrderByDescending(p => p.Popularity).Select(p => PersonItem(p, true)), r),
        ["discover/movie"] = r => Ms(r, s => Sort(s.Where(m => Has(m.GenreIds, Q(r, "with_genres"), false)
            && InRange(m.Date, r, "primary_release_date") && InRange(m.Date, r, "release_date")), Q(r, "sort_by"), m => m.Date)),
        ["discover/tv"] = r => Ts(r, s => Sort(s.Where(x => Has(x.GenreIds, Q(r, "with_genres"), true)
            && Has(x.NetworkIds, Q(r, "with_networks"), false) && InRange(x.Date, r, "first_air_date")), Q(r, "sort_by"), x => x.Date)),
        ["search/multi"] = r => Search(r, true, true, true),
        ["search/movie"] = r => Search(r, true, false, false),
        ["search/tv"] = r => Search(r, false, true, false),
        ["search/person"] = r => Search(r, false, false, true),
    };

    static O Ms(HttpRequest r, Func<IEnumerable<Movie>, IEnumerable<Movie>> q, bool typed = false) => Page(q(ByLang(D.Movies, r)).Select(m => MovieItem(m, typed)), r);
    static O Ts(HttpRequest r, Func<IEnumerable<Show>, IEnumerable<Show>> q) => Page(q(ByLang(D.Shows, r)).Select(s => TvItem(s)), r);
    static IEnumerable<T> Pop<T>(IEnumerable<T> s) where T : Media => s.OrderByDescending(x => x.Popularity);

    static O Page(IEnumerable<object> items, HttpRequest r)
    {
        var all = items.ToList();
        // A missing, unparsable or below-1 page falls back to page 1, whereas TMDB answers an
        // invalid page with an error; for example, 45 items give total_pages (45+19)/20 = 3.
        var page = int.TryParse(Q(r, "page"), out var p) && p > 1 ? p : 1;
        return Obj("page", page, "results", all.Skip((page - 1) * 20).Take(20).ToList(), "total_pages", Math.Max(1, (all.Count + 19) / 20), "total_results", all.Count);
    }

    static IEnumerable<T> ByLang<T>(IEnumerable<T> s, HttpRequest r) where T : Media
    {
        var langs = Q(r, "with_original_language").Split(['|', ','], Parts);
        return langs.Length == 0 ? s : s.Where(m => langs.Contains(m.OriginalLanguage, StringComparer.OrdinalIgnoreCase));
    }

    // "a,b" = all of them, "a|b" = any of them; a TV filter also accepts the TV genre matching a movie genre id
    static bool Has(List<int> ids, string spec, bool tv) => spec.Split(',', Parts).All(all => all.Split('|', Parts)
        .Any(g => int.TryParse(g, out var i) && (ids.Contains(i) || tv && TvGenreOf.TryGetValue(i, out var t) && ids.Contains(t))));

    static bool InRange(DateOnly d, HttpRequest r, string key) =>
        (!DateOnly.TryParse(Q(r, key + ".gte"), Inv, out var lo) || d >= lo) && (!DateOnly.TryParse(Q(r, key + ".lte"), Inv, out var hi) || d <= hi);

    static IEnumerable<T> Sort<T>(IEnumerable<T> s, string by, Func<T, DateOnly> date) where T : Media
    {
        // Only vote_average and the date keys are honoured here: any other sort_by, such as
        // revenue.desc, orders by popularity, and any value not ending in .asc sorts in descending
        // order.
        Func<T, IComparable> key = by.Split('.')[0] switch
        { "vote_average" => x => x.VoteAverage, "primary_release_date" or "release_date" or "first_air_date" => x => date(x), _ => x => x.Popularity };
        return by.EndsWith(".asc") ? s.OrderBy(key) : s.OrderByDescending(key);
    }

    static O Search(HttpRequest r, bool movies, bool tv, bool people)
    {
        var q = Q(r, "query"); var multi = movies && tv && people;
        var words = q.Split(' ', Parts);
        bool Hit(params string[] texts) => words.Length > 0 && texts.Any(t => t != null && words.All(w => Inv.CompareInfo.IndexOf(t, w, Loose) >= 0));
        bool Starts(params string[] texts) => texts.Any(t => t != null && Inv.CompareInfo.IsPrefix(t, q, Loose));
        var hits = new List<(bool starts, double pop, O item)>();
        if (movies) hits.AddRange(ByLang(D.Movies, r).Where(m => Hit(m.Title, m.OriginalTitle)).Select(m => (Starts(m.Title, m.OriginalTitle), m.Popularity, MovieItem(m, multi))));
        if (tv) hits.AddRange(ByLang(D.Shows, r).Where(s => Hit(s.Name, s.OriginalName)).Select(s => (Starts(s.Name, s.OriginalName), s.Popularity, TvItem(s, multi))));
        if (people) hits.AddRange(D.People.Where(p => Hit(p.Name)).Select(p => (Starts(p.Name), p.Popularity, PersonItem(p, true, multi))));
        return Page(hits.OrderBy(h => !h.starts).ThenByDescending(h => h.pop).Select(h => h.item), r);
    }

    /// <summary>
    /// Only genres used by at least one loaded title are listed, unlike TMDB, which returns its
    /// full genre list.
    /// </summary>
    static object Genres(string kind) => (kind == "movie" ? D.MovieGenres : D.TvGenres)
        .Where(g => (kind == "movie" ? D.Movies.Cast<Media>() : D.Shows).Any(m => m.GenreIds.Contains(g.Id))).Select(g => new { id = g.Id, name = g.Name }).ToList();

    static List<Named> GenresOf(Media m) => m.GenreIds.Select(i => (m is Movie ? D.MovieGenres : D.TvGenres).Find(g => g.Id == i)).Where(g => g != null).ToList();

    // ---- items ----
    static O MovieItem(Movie m, bool typed = false) => Typed(Obj(
        "backdrop_path", m.BackdropPath, "genre_ids", m.GenreIds, "id", m.Id, "original_language", m.OriginalLanguage,
        "original_title", m.OriginalTitle ?? m.Title, "overview", m.Overview, "popularity", m.Popularity, "poster_path", m.PosterPath,
        "release_date", F(m.Date), "title", m.Title, "vote_average", m.VoteAverage, "vote_count", m.VoteCount), typed, "movie");

    static O TvItem(Show s, bool typed = false) => Typed(Obj(
        "backdrop_path", s.BackdropPath, "genre_ids", s.GenreIds, "id", s.Id, "origin_country", s.OriginCountry,
        "original_language", s.OriginalLanguage, "original_name", s.OriginalName ?? s.Name, "overview", s.Overview, "popularity", s.Popularity,
        "poster_path", s.PosterPath, "first_air_date", F(s.Date), "name", s.Name, "vote_average", s.VoteAverage, "vote_count", s.VoteCount), typed, "tv");

    static O PersonItem(Person p, bool knownFor = false, bool typed = false)
    {
        var d = Obj("gender", p.Gender, "id", p.Id, "known_for_department", p.KnownForDepartment, "name", p.Name,
            "original_name", p.Name, "popularity", p.Popularity, "profile_path", p.ProfilePath);
        if (knownFor) d["known_for"] = MovieCredits(p, true).Concat(TvCredits(p, true)).OrderByDescending(x => (double)x["popularity"]).Take(3).ToList();
        return Typed(d, typed, "person");
    }

    static List<O> Cast(int mediaId, List<Cred> cs) => cs.Select((c, i) => (c, i, p: D.People.Find(x => x.Id == c.Id))).Where(x => x.p != null)
        .Select(x => With(PersonItem(x.p), "cast_id", x.i + 1, "character", x.c.Character, "credit_id", Cid(mediaId, x.c.Id, x.i), "order", x.i)).ToList();

    static object Videos(IEnumerable<Vid> vs, DateOnly date) => vs.Select((v, i) => new
    {
        iso_639_1 = "en", iso_3166_1 = "US", name = v.Name, key = v.Key, site = "YouTube", size = 1080, type = v.Type, official = v.Official,
        published_at = v.PublishedAt ?? $"{F(date.AddDays(-21 * (i + 1)))}T16:00:05.000Z", id = Convert.ToHexStringLower(Encoding.UTF8.GetBytes(v.Key)).PadRight(24, '0'),
    }).ToList();

    /// <summary>
    /// Sizes and scores are invented: posters are 1000×1500, backdrops are 1920×1080, and
    /// vote_average starts at 5.6 and falls by 0.1 for each later position.
    /// </summary>
    static object Images(IEnumerable<string> paths, double ratio, string lang) => paths.Where(p => p != null).Select((p, i) => new
    { aspect_ratio = ratio, height = ratio < 1 ? 1500 : 1080, width = ratio < 1 ? 1000 : 1920, iso_639_1 = lang, file_path = p, vote_average = 5.6 - i * 0.1 }).ToList();

    static O Providers(string kind, Media m) => m.Providers.ToDictionary(kv => kv.Key, kv => (object)With(kv.Value.ToDictionary(t => t.Key, t => (object)t.Value
        .Select(id => D.Providers.Find(x => x.Id == id)).Where(x => x != null)
        .Select(x => new { logo_path = x.LogoPath, provider_id = x.Id, provider_name = x.Name, display_priority = x.DisplayPriority }).ToList()),
        "link", $"https://www.themoviedb.org/{kind}/{m.Id}/watch?locale={kv.Key}"));

    // other titles of the same kind sharing a genre; similar: by popularity; recommendations: most shared genres, then rating
    static IEnumerable<object> Related(Media m, bool rec) => (m is Movie ? D.Movies.Cast<Media>() : D.Shows)
        .Where(x => x.Id != m.Id && x.GenreIds.Intersect(m.GenreIds).Any())
        .OrderByDescending(x => rec ? x.GenreIds.Intersect(m.GenreIds).Count() + x.VoteAverage / 10 : x.Popularity)
        .Select(x => x is Movie mv ? MovieItem(mv) : TvItem((Show)x));

    // ---- details and their append_to_response blocks ----
    static O MovieDetail(Movie m)
    {
        // status is only Released or Post Production, chosen by the date alone; TMDB also uses
        // other values such as Rumored, Planned and In Production.
        var d = With(MovieItem(m), "genres", GenresOf(m).Select(g => new { id = g.Id, name = g.Name }), "budget", m.Budget, "revenue", m.Revenue,
            "runtime", m.Runtime, "imdb_id", m.ImdbId, "tagline", m.Tagline, "status", m.Date <= Today ? "Released" : "Post Production");
        d.Remove("genre_ids");
        return d;
    }

    static O TvDetail(Show s)
    {
        var eps = s.Eps().ToList(); var aired = eps.Where(e => e.Date <= Today).ToList(); var next = eps.FirstOrDefault(e => e.Date > Today);
        // created_by is always empty, and status is only Returning Series or Ended, depending on
        // whether any episode airs after today.
        var d = With(TvItem(s), "genres", GenresOf(s).Select(g => new { id = g.Id, name = g.Name }), "type", s.Type, "tagline", s.Tagline, "created_by", None,
            "networks", s.NetworkIds.Select(i => D.Networks.Find(n => n.Id == i)).Where(n => n != null)
                .Select(n => new { id = n.Id, logo_path = n.LogoPath, name = n.Name, origin_country = n.OriginCountry }),
            "number_of_seasons", s.Seasons.Count, "number_of_episodes", eps.Count, "episode_run_time", new[] { s.EpisodeRunTime },
            "in_production", next != null, "status", next != null ? "Returning Series" : "Ended",
            "last_air_date", aired.Count > 0 ? F(aired[^1].Date) : null, "last_episode_to_air", aired.Count > 0 ? EpItem(aired[^1], false) : null,
            "next_episode_to_air", next == null ? null : EpItem(next, false), "seasons", s.Seasons.Select((_, i) => SeasonSummary(s, i + 1)).ToList());
        d.Remove("genre_ids");
        return d;
    }

    static O PersonDetail(Person p) => With(PersonItem(p), "biography", p.Biography, "birthday", p.Birthday,
        "deathday", null, "homepage", null, "imdb_id", null, "place_of_birth", p.PlaceOfBirth);

    static O Block(object x, string b, HttpRequest r)
    {
        // Every credits block here returns an empty crew list, and only the cast is filled.
        if (x is Person p) return b switch
        {
            "movie_credits" => Obj("cast", MovieCredits(p, false).ToList(), "crew", None),
            "tv_credits" => Obj("cast", TvCredits(p, false).ToList(), "crew", None),
            "combined_credits" or "credits" => Obj("cast", MovieCredits(p, true).Concat(TvCredits(p, true)).ToList(), "crew", None),
            "images" => Obj("profiles", Images(p.Images.Prepend(p.ProfilePath), 0.667, null)),
            _ => null,
        };
        var m = (Media)x; var mv = m as Movie; var kind = mv != null ? "movie" : "tv"; var date = mv?.Date ?? ((Show)m).Date;
        return b switch
        {
            "credits" => Obj("cast", Cast(m.Id, m.Cast), "crew", None),
            "images" => Obj("backdrops", Images(m.Backdrops.Prepend(m.BackdropPath), 1.778, null), "posters", Images(m.Posters.Prepend(m.PosterPath), 0.667, "en"), "logos", None),
            "videos" => Obj("results", Videos(m.Videos, date)),
            "similar" => Page(Related(m, false), r),
            "recommendations" => Page(Related(m, true), r),
            "watch/providers" => Obj("results", Providers(kind, m)),
            "external_ids" => Obj("imdb_id", m.ImdbId),
            "release_dates" when mv != null => Obj("results", m.Providers.Keys.DefaultIfEmpty("US").Select(cc => new
                { iso_3166_1 = cc, release_dates = new[] { new { certification = "", note = "", release_date = $"{F(mv.Date)}T00:00:00.000Z", type = 3 } } })),
            _ => null,
        };
    }

    static O SeasonSummary(Show s, int n)
    {
        var x = s.Seasons[n - 1];
        return Obj("air_date", F(x.Start), "episode_count", x.Episodes.Count, "id", s.Id * 100 + n, "name", x.Name, "overview", x.Overview,
            "poster_path", x.PosterPath, "season_number", n, "vote_average", Math.Round(x.Episodes.Select(e => e.VoteAverage).DefaultIfEmpty(0).Average(), 1));
    }

    static O SeasonBlock(Show s, int n, string b) => b switch
    {
        "credits" => Obj("cast", Cast(s.Id * 100 + n, s.Cast), "crew", None),
        "videos" => Obj("results", Videos(s.Videos.Where(v => v.Season == n), s.Seasons[n - 1].Start)),
        _ => null,
    };

    static O EpItem(Epi e, bool full)
    {
        var d = Obj("air_date", F(e.Date), "episode_number", e.No, "id", e.Id, "name", e.Ep.Name, "overview", e.Ep.Overview,
            "runtime", e.Show.EpisodeRunTime, "season_number", e.SNo, "show_id", e.Show.Id, "still_path", e.Ep.StillPath,
            "vote_average", e.Date <= Today ? e.Ep.VoteAverage : 0.0, "vote_count", e.Date <= Today ? e.Show.VoteCount / 20 : 0);
        return full ? With(d, "crew", None, "guest_stars", Cast(e.Id, e.Ep.GuestStars)) : d;
    }

    // a person's credits are computed from the movies' and shows' casts (TV: series regulars and episode guest stars)
    static IEnumerable<O> MovieCredits(Person p, bool typed) => D.Movies.Select(m => (m, i: m.Cast.FindIndex(c => c.Id == p.Id))).Where(x => x.i >= 0)
        .OrderByDescending(x => x.m.Date).Select(x => With(MovieItem(x.m, typed), "character", x.m.Cast[x.i].Character, "credit_id", Cid(x.m.Id, p.Id, x.i), "order", x.i));

    static IEnumerable<O> TvCredits(Person p, bool typed) => D.Shows
        .Select(s => (s, i: s.Cast.FindIndex(c => c.Id == p.Id), guest: s.Eps().Where(e => e.Ep.GuestStars.Any(c => c.Id == p.Id)).ToList()))
        .Where(x => x.i >= 0 || x.guest.Count > 0).OrderByDescending(x => x.s.Date)
        .Select(x => With(TvItem(x.s, typed), "character", x.i >= 0 ? x.s.Cast[x.i].Character : x.guest[0].Ep.GuestStars.First(c => c.Id == p.Id).Character,
            "credit_id", Cid(x.s.Id, p.Id, Math.Max(0, x.i)), "episode_count", x.i >= 0 ? x.s.Eps().Count() : x.guest.Count));

    // ---- OMDb: GET /?i=tt...&apikey=... ----
    static IResult Omdb(HttpRequest r)
    {
        // Only the i parameter is looked up, so title (t) and search (s) requests get the
        // Incorrect IMDb ID answer here, unlike OMDb, which supports both.
        var i = Q(r, "i");
        var m = D.Movies.Cast<Media>().Concat(D.Shows).FirstOrDefault(x => i != "" && string.Equals(x.ImdbId, i, StringComparison.OrdinalIgnoreCase));
        if (m == null) return J(Obj("Response", "False", "Error", "Incorrect IMDb ID."));
        var mv = m as Movie; var s = m as Show; var date = mv?.Date ?? s.Date;
        var last = s?.Eps().Last().Date ?? date;
        var year = mv != null ? $"{date.Year}" : $"{date.Year}–{(last > Today ? "" : last.Year)}";
        return J(Obj("Title", mv?.Title ?? s.Name, "Year", year, "Runtime", $"{mv?.Runtime ?? s.EpisodeRunTime} min",
            "Genre", string.Join(", ", GenresOf(m).Select(g => g.Name)), "Language", EnglishName(m.OriginalLanguage),
            "imdbRating", m.ImdbRating ?? "N/A", "imdbID", m.ImdbId, "Type", mv != null ? "movie" : "series", "Response", "True"));
    }
}
