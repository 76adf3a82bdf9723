/*
 * A reusable MAUI content view that shows a media item's ratings and action buttons. The hosting
 * page supplies every value through bindable properties: the media id, TMDB and IMDb ratings, the
 * IMDb id, two icon sources and four commands. The view only exposes these commands; the hosting
 * page's view model defines what they do. Each CLR property wraps GetValue and SetValue on its
 * BindableProperty, so bindings and code share one stored value.
 */
using CommunityToolkit.Mvvm.Input;

namespace Movieverse.CustomControls;

public partial class MediaDetailOptions : ContentView
{
	public MediaDetailOptions()
	{
		// Builds the child elements declared in the paired XAML, so it runs before anything inside
		// the view can display the bound values.
		InitializeComponent();
	}

	#region Bindable Properties
	/// <summary>
	/// No default value is passed, so an unset id reads back as 0.
	/// </summary>
	public static readonly BindableProperty MediaIdProperty =
		   BindableProperty.Create(nameof(MediaId), typeof(int), typeof(MediaDetailOptions));

	public int MediaId
	{
		get => (int)GetValue(MediaIdProperty);
		set => SetValue(MediaIdProperty, value);
	}

	public static readonly BindableProperty TmdbRatingProperty =
		   BindableProperty.Create(nameof(TmdbRating), typeof(string), typeof(MediaDetailOptions));

	public string TmdbRating
	{
		// The stored string is parsed with the current culture and re-formatted to one decimal, so
		// "7.456" reads as "7.5". A null or non-numeric value reads as an empty string instead of
		// throwing.
		get => double.TryParse(GetValue(TmdbRatingProperty)?.ToString(), out var d) ? d.ToString("0.0") : string.Empty;
		set => SetValue(TmdbRatingProperty, value);
	}

	public static readonly BindableProperty ImdbIdProperty =
		   BindableProperty.Create(nameof(ImdbId), typeof(string), typeof(MediaDetailOptions));

	public string ImdbId
	{
		get => (string)GetValue(ImdbIdProperty);
		set => SetValue(ImdbIdProperty, value);
	}

	public static readonly BindableProperty ImdbRatingProperty =
	BindableProperty.Create(nameof(ImdbRating), typeof(string), typeof(MediaDetailOptions));

	public string ImdbRating
	{
		get => (string)GetValue(ImdbRatingProperty);
		set => SetValue(ImdbRatingProperty, value);
	}

	public static readonly BindableProperty WatchlistIconSourceProperty =
		BindableProperty.Create(nameof(WatchlistIconSource), typeof(string), typeof(MediaDetailOptions));

	public string WatchlistIconSource
	{
		get => (string)GetValue(WatchlistIconSourceProperty);
		set => SetValue(WatchlistIconSourceProperty, value);
	}

	public static readonly BindableProperty HistoryIconSourceProperty =
		BindableProperty.Create(nameof(HistoryIconSource), typeof(string), typeof(MediaDetailOptions));

	public string HistoryIconSource
	{
		get => (string)GetValue(HistoryIconSourceProperty);
		set => SetValue(HistoryIconSourceProperty, value);
	}

	/// <summary>
	/// The command properties are typed as the concrete parameterless RelayCommand, not ICommand,
	/// so a bound command must be a RelayCommand to pass the property's type check.
	/// </summary>
	public static readonly BindableProperty AddToWatchlistProperty =
		   BindableProperty.Create(nameof(AddToWatchlist), typeof(RelayCommand), typeof(MediaDetailOptions));

	public RelayCommand AddToWatchlist
	{
		get => (RelayCommand)GetValue(AddToWatchlistProperty);
		set => SetValue(AddToWatchlistProperty, value);
	}

	public static readonly BindableProperty AddToHistoryProperty =
		   BindableProperty.Create(nameof(AddToHistory), typeof(RelayCommand), typeof(MediaDetailOptions));

	public RelayCommand AddToHistory
	{
		get => (RelayCommand)GetValue(AddToHistoryProperty);
		set => SetValue(AddToHistoryProperty, value);
	}

	public static readonly BindableProperty GotoImdbProperty =
		   BindableProperty.Create(nameof(GotoImdb), typeof(RelayCommand), typeof(MediaDetailOptions));

	public RelayCommand GotoImdb
	{
		get => (RelayCommand)GetValue(GotoImdbProperty);
		set => SetValue(GotoImdbProperty, value);
	}

	public static readonly BindableProperty GotoTmdbProperty =
		   BindableProperty.Create(nameof(GotoTmdb), typeof(RelayCommand), typeof(MediaDetailOptions));

	public RelayCommand GotoTmdb
	{
		get => (RelayCommand)GetValue(GotoTmdbProperty);
		set => SetValue(GotoTmdbProperty, value);
	}
	#endregion
}
