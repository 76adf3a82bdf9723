using System.Collections.Concurrent;

namespace Movieverse.Caching;

/// <summary>
/// An in-memory cache of answers, keyed by everything that changes them.
/// </summary>
public class Cache<T>
{
    private readonly ConcurrentDictionary<string, T> _store = new();

    public Cache(CacheType type)
    {
    }

    public Cache(string name)
    {
    }

    // A null answer (not found, or a failed look-up) is not kept, so the next call asks again.
    public async Task<T> GetOrAddAsync(string key, Func<Task<T>> factory)
    {
        if (_store.TryGetValue(key, out var value))
            return value;

        // Two callers that miss the same key together both run the factory; the later non-null
        // answer replaces the earlier one.
        value = await factory();
        if (value is not null)
            _store[key] = value;
        return value;
    }
}
