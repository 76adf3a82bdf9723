// Stand-in for .NET MAUI's core types (Microsoft.Maui) and its app host (Microsoft.Maui.Hosting).
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Maui
{
    public readonly record struct Thickness(double Left, double Top, double Right, double Bottom)
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }

        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
    }

    public readonly record struct CornerRadius(double TopLeft, double TopRight, double BottomLeft, double BottomRight)
    {
        public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public readonly record struct GridLength(double Value, GridUnitType GridUnitType)
    {
        public static readonly GridLength Auto = new(1, GridUnitType.Auto);
        public static readonly GridLength Star = new(1, GridUnitType.Star);

        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
    }

    public enum Aspect { AspectFit }

    public enum LineBreakMode { WordWrap, TailTruncation }

    public enum TextAlignment { Center }

    public interface IView { }

    public interface IApplication { }

    // What the platform head holds: the app's services (set by MauiAppBuilder.Build()).
    public interface IPlatformApplication
    {
        static IPlatformApplication Current { get; set; }

        IServiceProvider Services { get; }

        IApplication Application { get; }
    }
}

namespace Microsoft.Maui.Hosting
{
    public sealed class MauiApp : IPlatformApplication
    {
        internal MauiApp(IServiceProvider services)
        {
            Services = services;
        }

        public IServiceProvider Services { get; }

        IApplication IPlatformApplication.Application => Services.GetService<IApplication>();

        public static MauiAppBuilder CreateBuilder() => new();
    }

    public sealed class MauiAppBuilder
    {
        internal MauiAppBuilder() { }

        public IServiceCollection Services { get; } = new ServiceCollection();

        public MauiAppBuilder UseMauiApp<TApp>() where TApp : class, IApplication
        {
            Services.AddSingleton<TApp>();
            Services.AddSingleton<IApplication>(sp => sp.GetRequiredService<TApp>());
            return this;
        }

        public MauiApp Build()
        {
            var app = new MauiApp(Services.BuildServiceProvider());
            // MAUI's Build does not set Current; the platform's application class does when the
            // app starts. Here Build sets it, so Routing.Create finds the app's services as soon
            // as Build returns.
            IPlatformApplication.Current = app;
            return app;
        }
    }
}

