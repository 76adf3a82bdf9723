using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class VideoPage : ContentPage
{
	private readonly FullScreenImageViewModel _vm;

	public VideoPage(FullScreenImageViewModel viewModel)
	{
		BindingContext = viewModel;
		_vm = viewModel;
		InitializeComponent();
	}

	private void Wv_OnLoaded(object sender, EventArgs e)
	{
#if ANDROID
		var handler = (sender as WebView)?.Handler;
		if (handler?.PlatformView is global::Android.Webkit.WebView androidWebView)
		{
			androidWebView.Settings.MediaPlaybackRequiresUserGesture = false;
			androidWebView.LoadUrl($"https://www.youtube.com/embed/{_vm.ImagePath}?autoplay=1");
		}
#endif
	}
}
