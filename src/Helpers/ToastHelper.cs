/*
 * Provides a static Show method that takes a message string.
 */
namespace Movieverse;

public class ToastHelper
{
    public static void Show(string message)
    {
    }
}
