/*
 * Stores and reads string values under string keys in MAUI Preferences, which persist across app
 * launches; Get yields null when the key is absent.
 */
using Microsoft.Maui.Storage;

namespace Movieverse.Caching;

public class LocalCache
{
    public static LocalCache Instance { get; } = new LocalCache();

	public string? Get(string key)
    {
        return Preferences.Default.Get<string>(key, default);
    }

    public void Set(string key, string value)
    {
        Preferences.Default.Set(key, value);
    }
}
