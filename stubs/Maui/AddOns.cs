// Stand-in for the UI add-ons Mopups (popup stack), CommunityToolkit.Maui (animations, Snackbar) and AsyncAwaitBestPractices (SafeFireAndForget).
using CommunityToolkit.Maui.Animations;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Hosting;
using Mopups.Interfaces;
using Mopups.Pages;

namespace Mopups.Pages
{
    public class PopupPage : ContentPage { }
}

namespace Mopups.Interfaces
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);
    }
}

namespace Mopups.Services
{
    // Popups shown over the page: the last one pushed is on top.
    public static class MopupService
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        sealed class PopupNavigation : IPopupNavigation
        {
            readonly List<PopupPage> stack = new();

            public IReadOnlyList<PopupPage> PopupStack => stack;

            public Task PushAsync(PopupPage page, bool animate = true)
            {
                stack.Add(page);
                // Pushing ignores animate and raises loaded and appearing at once, whereas Mopups
                // animates the popup in.
                page.SendLoaded();
                page.SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                if (stack.Count > 0)
                {
                    var page = stack[^1];
                    stack.RemoveAt(stack.Count - 1);
                    page.SendDisappearing();
                }
                return Task.CompletedTask;
            }

            public async Task PopAllAsync(bool animate = true)
            {
                while (stack.Count > 0)
                {
                    await PopAsync(animate);
                }
            }
        }
    }
}

namespace Mopups.Hosting
{
    public static class AppHostBuilderExtensions
    {
        /// <summary>
        /// Returns the builder unchanged and registers nothing, whereas Mopups sets up its platform
        /// handlers here.
        /// </summary>
        public static MauiAppBuilder ConfigureMopups(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui
{
    public static class AppBuilderExtensions
    {
        /// <summary>
        /// Returns the builder unchanged and registers nothing, whereas the toolkit registers its
        /// handlers and services here.
        /// </summary>
        public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
    }
}

namespace CommunityToolkit.Maui.Animations
{
    public abstract class BaseAnimation<TAnimatable> : BindableObject
    {
        public static readonly BindableProperty LengthProperty = BindableProperty.Create(nameof(Length), typeof(uint), typeof(BaseAnimation<TAnimatable>), 250u);

        public uint Length { get => (uint)GetValue(LengthProperty); set => SetValue(LengthProperty, value); }
    }

    public abstract class BaseAnimation : BaseAnimation<VisualElement> { }

    public class FadeAnimation : BaseAnimation
    {
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(FadeAnimation), 0.3);

        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
    }
}

namespace CommunityToolkit.Maui.Behaviors
{
    public class AnimationBehavior : Behavior
    {
        public static readonly BindableProperty AnimationTypeProperty = BindableProperty.Create(nameof(AnimationType), typeof(BaseAnimation), typeof(AnimationBehavior));

        public BaseAnimation AnimationType { get => (BaseAnimation)GetValue(AnimationTypeProperty); set => SetValue(AnimationTypeProperty, value); }
    }
}

namespace CommunityToolkit.Maui.Core
{
    public interface ISnackbar
    {
        string Text { get; }

        Task Show(CancellationToken token = default);
    }

    public class SnackbarOptions
    {
        public Color BackgroundColor { get; set; }

        public Color TextColor { get; set; }

        public Color ActionButtonTextColor { get; set; }

        public CornerRadius CornerRadius { get; set; }
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    // Shown by writing its text to the console; its action is the user's, so it is not run.
    public class Snackbar : ISnackbar
    {
        public string Text { get; init; }

        /// <summary>
        /// Duration, styling and anchor are dropped as well; only the message is kept, where the
        /// toolkit uses all of them.
        /// </summary>
        public static ISnackbar Make(string message, Action action = null, string actionButtonText = "OK", TimeSpan? duration = null,
            SnackbarOptions visualOptions = null, IView anchor = null) =>
            new Snackbar { Text = message };

        public Task Show(CancellationToken token = default)
        {
            Console.WriteLine($"SNACKBAR: {Text}");
            return Task.CompletedTask;
        }
    }
}

namespace AsyncAwaitBestPractices
{
    public static class SafeFireAndForgetExtensions
    {
        // Runs the task without awaiting it; an exception is written to the console and handed to onException.
        public static async void SafeFireAndForget(this Task task, Action<Exception> onException = null, bool continueOnCapturedContext = false)
        {
            try
            {
                await task.ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception exception)
            {
                Console.WriteLine($"ERROR: {exception.Message}");
                onException?.Invoke(exception);
            }
        }
    }
}

namespace Plugin.MauiMTAdmob.Controls
{
    // Stand-in for the AdMob banner view: an ad service, so it shows nothing.
    public class MTAdView : ContentView
    {
    }
}
