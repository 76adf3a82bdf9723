/*
 * Wraps one OMDb client and looks up items by id, returning null instead of letting any exception
 * from the lookup escape.
 */
using System;

using OMDbApiNet;
using OMDbApiNet.Model;

using Item = OMDbApiNet.Model.Item;

namespace Movieverse.Services;

public class OClient
{
    private readonly OmdbClient _omdb = new OmdbClient(
        apiKey: "YOUR_OMDB_API_KEY",
        throwExceptions: false
    );
    
    public Item GetItem(string id)
    {
        try
        {
            return _omdb.GetItemById(id);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
