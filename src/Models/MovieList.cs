/*
 * Describes a titled, paged list whose items come either from a deferred asynchronous load or from
 * a ready sequence.
 */
using System.Threading.Tasks;

namespace Movieverse.Models
{
    public class MovieList
    {
        public bool SyncFetch { get; set; } = false;
        public string Title { get; set; }
        public string Page { get; set; }
        public int PageNumber { get; set; }
        /// <summary>
        /// Lazy defers starting the load until Value is first read, and later reads get the same
        /// task.
        /// </summary>
        public Lazy<Task<IEnumerable<VisualMedia>>> Items { get; set; }
        public IEnumerable<IMedia> SyncItems { get; set; }
    }
}
