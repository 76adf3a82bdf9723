/*
 * A titled list of media that appends another list's items into its own bindable Container.
 */
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Movieverse.Common;
using TMDbLib.Objects.Movies;
using TMDbLib.Objects.Search;
using TMDbLib.Objects.TvShows;

namespace Movieverse.Models
{
    public class MovieList1
    {
        public string Title { get; set; }
        public int Position { get; set; }
        public string Page { get; set; }
        public int PageNumber { get; set; } = 1;
        public IEnumerable<IMedia> Items { get; set; }
        public ObservableRangeCollection<IMedia> Container { get; set; }
        
        public void Add(MovieList1 list)
        {
            // Copies the other list's Items into this Container, so Container must be assigned
            // first; this list's own Items is left unchanged.
            Container.AddRange(list.Items);
        }
    }
}
