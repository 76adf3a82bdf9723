/*
 * Downloads a URL's body as a string over one shared HttpClient; GetAsync can turn request
 * failures into message text instead of exceptions.
 */
namespace Movieverse.ViewModels;

public static class Http
{
    private static readonly HttpClient _client = new HttpClient();

    private static async Task<string> HttpClientKludge(string url)
    {
        if (string.IsNullOrWhiteSpace(url)) throw new InvalidOperationException("You must supply a url to interrogate for this function to work.");
        Uri uri;
        // A malformed URL does not throw; its parse error and the URL come back as the result.
        try { uri = new Uri(url); }
        catch (UriFormatException e) { return e.Message + "\r\n" + url; }
        return await _client.GetStringAsync(uri);
    }

    public static async Task<string> GetAsync(string url, bool captureExceptions = true)
    {
        string s;
        // Only HttpRequestException is handled here, so the blank-URL error still reaches the
        // caller even when captureExceptions is true.
        try { s = await HttpClientKludge(url); }
        catch (HttpRequestException e)
        {
            if (!captureExceptions) { throw; }
            s = e.InnerException == null ? e.Message : e.InnerException.Message;
        }
        return s;
    }
}
