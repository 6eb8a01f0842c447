// Stand-in for ADSI (System.DirectoryServices): directory searches with an LDAP filter under a
// search root, answered from the data file that DirectoryData.cs reads (ADSI_DATA_FILE).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace System.DirectoryServices
{
    public class DirectorySearcher : IDisposable
    {
        public DirectorySearcher()
            : this(null, null)
        {
        }

        public DirectorySearcher(DirectoryEntry searchRoot, string filter)
        {
            SearchRoot = searchRoot;
            Filter = filter;
        }

        /// <summary>Where the search starts (it takes in the whole subtree); none means the domain.</summary>
        public DirectoryEntry SearchRoot { get; set; }

        public string Filter { get; set; }

        /// <summary>The attributes each result carries; empty means all of them.</summary>
        public StringCollection PropertiesToLoad { get; } = new StringCollection();

        public bool CacheResults { get; set; } = true;

        public SearchResultCollection FindAll()
        {
            var wanted = PropertiesToLoad.Cast<string>().ToList();
            return new SearchResultCollection(DirectoryData.Search(SearchRoot?.Dn ?? DirectoryData.DefaultNamingContext(), Filter).Select(o => new SearchResult(o, wanted)).ToList());
        }

        public SearchResult FindOne()
        {
            using var results = FindAll();
            return results.Count > 0 ? results[0] : null;
        }

        public void Dispose()
        {
        }
    }

    public class SearchResultCollection : IEnumerable, IDisposable
    {
        private readonly List<SearchResult> _results;

        internal SearchResultCollection(List<SearchResult> results)
        {
            _results = results;
        }

        public int Count => _results.Count;

        public SearchResult this[int index] => _results[index];

        public IEnumerator GetEnumerator() => _results.GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class SearchResult
    {
        private readonly DirectoryObject _object;

        internal SearchResult(DirectoryObject obj, List<string> propertiesToLoad)
        {
            _object = obj;
            Properties = new ResultPropertyCollection();
            foreach (var attribute in obj.Attributes.Where(a => propertiesToLoad.Count == 0 || propertiesToLoad.Contains(a.Key, StringComparer.OrdinalIgnoreCase)))
                Properties.Add(attribute.Key, attribute.Value);
            Properties.Add("adspath", new object[] { "LDAP://" + obj.Dn });
        }

        public ResultPropertyCollection Properties { get; }

        public DirectoryEntry GetDirectoryEntry() => new DirectoryEntry(_object);
    }

    /// <summary>The attributes of a search result; names are lower case, as ADSI gives them, and looked up in any case.</summary>
    public class ResultPropertyCollection
    {
        private readonly Dictionary<string, ResultPropertyValueCollection> _properties = new Dictionary<string, ResultPropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string name, object[] values) => _properties[name.ToLowerInvariant()] = new ResultPropertyValueCollection(values);

        /// <summary>Never null: an attribute the result lacks gives an empty collection.</summary>
        public ResultPropertyValueCollection this[string name] => _properties.TryGetValue(name, out var values) ? values : new ResultPropertyValueCollection(Array.Empty<object>());

        public bool Contains(string propertyName) => _properties.ContainsKey(propertyName);
    }

    public class ResultPropertyValueCollection : IEnumerable
    {
        private readonly object[] _values;

        internal ResultPropertyValueCollection(object[] values)
        {
            _values = values;
        }

        public int Count => _values.Length;

        public object this[int index] => _values[index];

        public IEnumerator GetEnumerator() => _values.GetEnumerator();
    }
}
