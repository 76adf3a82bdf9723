/*
 * Discovery filter page: the constructor fills four pickers with years, genre names and language
 * names, preselects the view model's current filters, then wires each picker so a new choice
 * updates the matching view model property and reruns the search. Genre and language pickers show
 * display names, which are mapped back to their keys by reverse lookup.
 */
using Movieverse.ViewModels;

namespace Movieverse.Pages;

public partial class DiscoverMoviesPage : ContentPage
{
    private readonly DiscoverMoviesViewModel _viewModel;

    public DiscoverMoviesPage(DiscoverMoviesViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _viewModel = viewModel;

        // With current year Y this yields Y-2000 years, 2001 through Y, newest first.
        Picker1.ItemsSource = Enumerable.Range(2001, DateTime.Now.Year - 2000).OrderByDescending(x => x).ToList();

        Picker2.ItemsSource = Enumerable.Range(2001, DateTime.Now.Year - 2000).OrderByDescending(x => x).ToList();

        Picker3.ItemsSource = Globals.GenreMap.Values.ToList();

        Picker4.ItemsSource = Globals.LanguageNameByCode.Values.ToList();

        // Preselection happens before the handlers below are attached, so it does not trigger a
        // search.
        Picker1.SelectedItem = viewModel.StartYear;

        Picker2.SelectedItem = viewModel.EndYear;

        // If the view model's genre key is absent from the map, this yields null and nothing is
        // selected.
        Picker3.SelectedItem = Globals.GenreMap
            .Where(x => x.Key == viewModel.Genre)
            .Select(x => x.Value).FirstOrDefault();

        Picker4.SelectedItem = Globals.LanguageNameByCode
            .Where(x => x.Key == viewModel.Language)
            .Select(x => x.Value).FirstOrDefault();

        Picker1.SelectedIndexChanged += async (sender, args) =>
        {
            var picker = (Picker)sender;
            // SelectedIndex is -1 when the selection is cleared; returning early avoids indexing
            // Items with it.
            if (picker.SelectedIndex < 0) return;
            string selectedYear = picker.Items[picker.SelectedIndex];

            viewModel.StartYear = int.Parse(selectedYear);
            await viewModel.PerformSearch();

        };

        Picker2.SelectedIndexChanged += async (sender, args) =>
        {
            var picker = (Picker)sender;
            if (picker.SelectedIndex < 0) return;
            string selectedYear = picker.Items[picker.SelectedIndex];

            viewModel.EndYear = int.Parse(selectedYear);
            await viewModel.PerformSearch();

        };

        Picker3.SelectedIndexChanged += async (sender, args) =>
        {
            var picker = (Picker)sender;
            if (picker.SelectedIndex < 0) return;
            string selectedGenre = picker.Items[picker.SelectedIndex];

            // Reverse lookup by display name; if names repeat, the first matching key wins.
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

    /// <summary>
    /// Returning true consumes the back press, so the page stays and the shell switches to its
    /// first tab instead.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        ((AppShell)Application.Current.MainPage).SwitchtoTab(0);
        return true;
    }

    async Task GoToMainPageAsync()
    {
        // Clears the navigation stack before routing, so MainPage is not pushed on top of existing
        // pages.
        await Shell.Current.Navigation.PopToRootAsync();
        await Shell.Current.GoToAsync($"MainPage");
        return;
    }
}
