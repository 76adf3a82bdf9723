/*
 * PreferencesViewModel adds nothing to SettingsViewModel, and SettingsItem just pairs a Name with
 * a Value.
 */
namespace Movieverse.ViewModels;

public partial class PreferencesViewModel(StorageService storageService, TmdbService tmdbService)
    : SettingsViewModel(storageService, tmdbService);

public class SettingsItem
{
    public string Name { get; set; }
    public string Value { get; set; }
}
