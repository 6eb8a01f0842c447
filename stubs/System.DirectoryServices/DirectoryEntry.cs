// Stand-in for ADSI (System.DirectoryServices): a directory entry and its properties, answered
// from the data file that DirectoryData.cs reads (ADSI_DATA_FILE). Like ADSI, an entry binds on
// first use: a missing file gives "The server is not operational", an unknown DN "There is no
// such object on the server" (COMException).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.DirectoryServices
{
    public enum SearchScope
    {
        Base,
        OneLevel,
        Subtree
    }

    public class DirectoryEntry : IDisposable
    {
        private DirectoryObject _object;
        private PropertyCollection _properties;

        public DirectoryEntry()
            : this(string.Empty)
        {
        }

        public DirectoryEntry(string path)
        {
            Path = path ?? string.Empty;
        }

        /// <summary>The stand-in asks for no sign-in: the credentials are not checked.</summary>
        public DirectoryEntry(string path, string username, string password)
            : this(path)
        {
        }

        internal DirectoryEntry(DirectoryObject obj)
            : this("LDAP://" + obj.Dn)
        {
            _object = obj;
        }

        public string Path { get; set; }

        /// <summary>The relative name, e.g. "CN=PC01".</summary>
        public string Name => Dn.Length == 0 ? string.Empty : Dn.Substring(0, Dn.Length - DirectoryData.ParentDn(Dn).Length).TrimEnd(',', ' ');

        public Guid Guid => Bind()?.Guid ?? Guid.Empty;

        public string SchemaClassName => Bind()?.Get("objectClass").LastOrDefault()?.ToString() ?? "RootDSE";

        public DirectoryEntry Parent => new DirectoryEntry("LDAP://" + DirectoryData.ParentDn(Dn));

        public PropertyCollection Properties => _properties ??= new PropertyCollection(Bind());

        /// <summary>The DN this entry stands for; an empty path is the domain.</summary>
        internal string Dn
        {
            get
            {
                var dn = DirectoryData.DnFromPath(Path);
                return dn.Length == 0 ? DirectoryData.DefaultNamingContext() : dn;
            }
        }

        /// <summary>The entry's object, or null for RootDSE (whose properties name the domain).</summary>
        internal DirectoryObject Bind()
        {
            if (_object != null)
                return _object;
            if (DirectoryData.DnFromPath(Path).Equals("RootDSE", StringComparison.OrdinalIgnoreCase))
            {
                var rootDse = new DirectoryObject { Dn = string.Empty };
                rootDse.Attributes["defaultNamingContext"] = new object[] { DirectoryData.DefaultNamingContext() };
                rootDse.Attributes["rootDomainNamingContext"] = rootDse.Attributes["defaultNamingContext"];
                return _object = rootDse;
            }
            return _object = DirectoryData.Find(Dn);
        }

        public void Dispose()
        {
        }
    }

    public class PropertyCollection
    {
        private readonly DirectoryObject _object;

        internal PropertyCollection(DirectoryObject obj)
        {
            _object = obj;
        }

        /// <summary>Never null: an attribute the object lacks gives an empty collection.</summary>
        public PropertyValueCollection this[string propertyName] => new PropertyValueCollection(propertyName, _object.Get(propertyName));

        public bool Contains(string propertyName) => _object.Get(propertyName).Length > 0;

        public ICollection PropertyNames => _object.Attributes.Keys.ToList();
    }

    public class PropertyValueCollection : IEnumerable
    {
        private readonly object[] _values;

        internal PropertyValueCollection(string propertyName, object[] values)
        {
            PropertyName = propertyName;
            _values = values;
        }

        public string PropertyName { get; }

        /// <summary>Null for no value, the value for one, an object[] for several (as ADSI gives them).</summary>
        public object Value => _values.Length == 0 ? null : _values.Length == 1 ? _values[0] : _values.ToArray();

        public int Count => _values.Length;

        public object this[int index] => _values[index];

        public IEnumerator GetEnumerator() => _values.GetEnumerator();
    }
}
