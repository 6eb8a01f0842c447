// Stand-in for ADSI (System.DirectoryServices): a directory entry (LDAP://[server/]DN,
// LDAP://domain.dns.name or LDAP://NETBIOSNAME) and its properties, answered from the data file
// that DirectoryData.cs reads (ADSI_DATA_FILE). Like ADSI, an entry binds on first use: a missing
// file gives "The server is not operational", an unknown DN "There is no such object on the
// server" (COMException).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.DirectoryServices
{
    public class DirectoryEntry : IDisposable
    {
        private DirectoryObject _object;
        private PropertyCollection _properties;

        public DirectoryEntry(string path)
        {
            Path = path ?? string.Empty;
        }

        internal DirectoryEntry(DirectoryObject obj)
            : this("LDAP://" + obj.Dn)
        {
            _object = obj;
        }

        internal string Path { get; }

        /// <summary>The relative name, e.g. "CN=PC01".</summary>
        public string Name => Dn.Length == 0 ? string.Empty : Dn.Substring(0, Dn.Length - DirectoryData.ParentDn(Dn).Length).TrimEnd(',', ' ');

        public Guid Guid => Bind().Guid;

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

        internal DirectoryObject Bind() => _object ??= DirectoryData.Find(Dn);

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
        public PropertyValueCollection this[string propertyName] => new PropertyValueCollection(_object.Get(propertyName));

        public bool Contains(string propertyName) => _object.Get(propertyName).Length > 0;
    }

    public class PropertyValueCollection : IEnumerable
    {
        private readonly object[] _values;

        internal PropertyValueCollection(object[] values)
        {
            _values = values;
        }

        /// <summary>Null for no value, the value for one, an object[] for several (as ADSI gives them).</summary>
        public object Value => _values.Length == 0 ? null : _values.Length == 1 ? _values[0] : _values.ToArray();

        public int Count => _values.Length;

        public object this[int index] => _values[index];

        public IEnumerator GetEnumerator() => _values.GetEnumerator();
    }
}
