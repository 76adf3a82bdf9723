namespace Movieverse.Models;

public interface IMedia
{
}

public class Genre
{
    public int id { get; set; }
    public string name { get; set; }
}

public class ReviewResult
{
    public string author { get; set; }
    public string content { get; set; }
}

// The parts of the TMDB /tv answer that SeriesDetailPageMedia holds; nothing reads their fields.
public class CreatedBy { }
public class LastEpisodeToAir { }
public class Network { }
public class ProductionCompany { }
public class ProductionCountry { }
public class Season { }
public class SpokenLanguage { }
