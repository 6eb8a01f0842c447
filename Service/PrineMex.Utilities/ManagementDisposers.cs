using System.Management;

namespace PrineMex.Utilities
{
    /// <summary>
    /// Runs WMI queries and releases the searchers and objects they returned when it is disposed.
    /// </summary>
    public sealed class ManagementObjectDisposer : IDisposable
    {
        private readonly List<IDisposable> items = new List<IDisposable>();

        /// <summary>Results come all at once and are read forward only.</summary>
        public static System.Management.EnumerationOptions DefaultEnumerationSettings =>
            new System.Management.EnumerationOptions { ReturnImmediately = true, Rewindable = false };

        public IEnumerable<ManagementBaseObject> Get(string query, ManagementScope scope, System.Management.EnumerationOptions options = null)
        {
            var searcher = new ManagementObjectSearcher(scope, new ObjectQuery(query), options ?? DefaultEnumerationSettings);
            items.Add(searcher);
            var collection = searcher.Get();
            items.Add(collection);
            var result = collection.Cast<ManagementBaseObject>().ToList();
            items.AddRange(result);
            return result;
        }

        public void Dispose()
        {
            foreach (var item in items)
                item.Dispose();
            items.Clear();
        }
    }

    /// <summary>
    /// A WMI scope for one using block.
    /// </summary>
    public sealed class ManagementScopeDisposer : IDisposable
    {
        public ManagementScopeDisposer(string path)
        {
            Scope = new ManagementScope(path);
        }

        public ManagementScopeDisposer(string path, ConnectionOptions options)
        {
            Scope = new ManagementScope(path, options);
        }

        public ManagementScope Scope { get; }

        public void Dispose()
        {
        }
    }
}
