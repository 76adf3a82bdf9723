using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class DiscoverMoviesPage : ContentPage
{
    private readonly DiscoverMoviesViewModel _viewModel;

    public DiscoverMoviesPage(DiscoverMoviesViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _viewModel = viewModel;

        var years = Enumerable.Range(2001, DateTime.Now.Year - 2000).OrderByDescending(x => x).ToList();

        var years2 = Enumerable.Range(2001, DateTime.Now.Year - 2000).OrderByDescending(x => x).ToList();

        var genres = Globals.GenreMap.Values.ToList();

        var languages = Globals.LanguageNameByCode.Values.ToList();

        Picker1.ItemsSource = years;

        Picker2.ItemsSource = years2;

        Picker3.ItemsSource = genres;

        Picker4.ItemsSource = languages;

        Picker1.SelectedItem = viewModel.StartYear;

        Picker2.SelectedItem = viewModel.EndYear;

        Picker3.SelectedItem = Globals.GenreMap
            .Where(x => x.Key == viewModel.Genre)
            .Select(x => x.Value).FirstOrDefault();

        Picker4.SelectedItem = Globals.LanguageNameByCode
            .Where(x => x.Key == viewModel.Language)
            .Select(x => x.Value).FirstOrDefault();

        Picker1.SelectedIndexChanged += async (sender, args) =>
        {
            var picker = (Picker)sender;
            if (picker.SelectedIndex < 0) return;
            string selectedYear = picker.Items[picker.SelectedIndex];

            viewModel.StartYear = int.Parse(selectedYear);
            await viewModel.PerformSearch();

        };

        Picker2.SelectedIndexChanged += async (sender, args) =>
        {
            var picker = (Picker)sender;
            if (picker.SelectedIndex < 0) return;
            string selectedYear2 = picker.Items[picker.SelectedIndex];

            viewModel.EndYear = int.Parse(selectedYear2);
            await viewModel.PerformSearch();

        };

        Picker3.SelectedIndexChanged += async (sender, args) =>
        {
            var picker = (Picker)sender;
            if (picker.SelectedIndex < 0) return;
            string selectedGenre = picker.Items[picker.SelectedIndex];

            int id = Globals.GenreMap
            .Where(kv => kv.Value == selectedGenre)
            .Select(x => x.Key).FirstOrDefault();

            viewModel.Genre = id;
            await viewModel.PerformSearch();

        };

        Picker4.SelectedIndexChanged += async (sender, args) =>
        {
            var picker = (Picker)sender;
            if (picker.SelectedIndex < 0) return;
            string selectedLang = picker.Items[picker.SelectedIndex];

            string id = Globals.LanguageNameByCode
            .Where(kv => kv.Value == selectedLang)
            .Select(x => x.Key).FirstOrDefault();

            viewModel.Language = id;
            await viewModel.PerformSearch();
        };
    }

    protected override bool OnBackButtonPressed()
    {
        var appShellInstance = (AppShell)Application.Current.MainPage;
        appShellInstance.SwitchtoTab(0);
        return true;
    }

    async Task GoToMainPageAsync()
    {
        await Shell.Current.Navigation.PopToRootAsync();
        await Shell.Current.GoToAsync($"MainPage");
        return;
    }
}
