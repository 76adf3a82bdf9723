using System;
using Movieverse.Models;

namespace Movieverse.Services;

public class Video : IMedia
{
    // Name of trailer.
    public string name { get; set; }

    // Key of trailer, used to build the thumbnail address
    public string key { get; set; }

    // Media provider
    public string site { get; set; }

    // What type of trailer
    public string type { get; set; }
    
    public bool official { get; set; }
    
    public DateTime published_at { get; set; }

    /// <summary>
    /// Assumes the key is a YouTube id; a null key concatenates as empty, leaving the id segment
    /// blank.
    /// </summary>
    public string Thumbnail => "https://i.ytimg.com/vi/"+key+"/mqdefault.jpg";
}
