/*
 * Keeps a set of child–parent links indexed both ways, so the links of an id can be found whether
 * it is the child or the parent. Each outer SortedList maps an id to an inner SortedList used as a
 * sorted set, with every key stored as its own value. Add and Remove update both indexes together
 * so they mirror each other, while Contains reads only the child-to-parent side.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrineMex.AD
{
    public class RelationCache<T> where T : IComparable
    {
        private readonly SortedList<T, SortedList<T, T>> _childParentMapping = new SortedList<T, SortedList<T, T>>();
        private readonly SortedList<T, SortedList<T, T>> _parentChildMapping = new SortedList<T, SortedList<T, T>>();

        public IEnumerable<Relation<T>> GetRelations(T id)
        {
            var relations = new List<Relation<T>>();
            if (_childParentMapping.ContainsKey(id))
            {
                // Yields (id, parent) for each parent of id in sorted order, then (child, id) for
                // each child; a self-link (a, a) sits in both indexes and so appears twice.
                relations.AddRange(_childParentMapping[id].Select(mag => new Relation<T>(id, mag.Key)));
            }
            if (_parentChildMapping.ContainsKey(id))
            {
                relations.AddRange(_parentChildMapping[id].Select(mag => new Relation<T>(mag.Key, id)));
            }

            return relations;
        }

        public void Add(Relation<T> relation)
        {
            Add(relation.Child, relation.Parent);
        }

        public void Add(T first, T last)
        {
            // A pair already present is skipped in each index, so adding the same link twice
            // changes nothing.
            if (!_childParentMapping.ContainsKey(first))
            {
                _childParentMapping.Add(first, new SortedList<T, T> { { last, last } });
            }
            else if (!_childParentMapping[first].ContainsKey(last))
            {
                _childParentMapping[first].Add(last, last);
            }
            if (!_parentChildMapping.ContainsKey(last))
            {
                _parentChildMapping.Add(last, new SortedList<T, T> { { first, first } });
            }
            else if (!_parentChildMapping[last].ContainsKey(first))
            {
                _parentChildMapping[last].Add(first, first);
            }
        }

        public void Remove(Relation<T> relation)
        {
            Remove(relation.Child, relation.Parent);
        }

        public void Remove(T first, T last)
        {
            // Only inner entries are removed; an emptied inner list stays under its key, and
            // GetRelations then finds no links there.
            if (_childParentMapping.ContainsKey(first) && _childParentMapping[first].ContainsKey(last))
            {
                _childParentMapping[first].Remove(last);
            }
            if (_parentChildMapping.ContainsKey(last) && _parentChildMapping[last].ContainsKey(first))
            {
                _parentChildMapping[last].Remove(first);
            }
        }

        public bool Contains(Relation<T> relation)
        {
            return Contains(relation.Child, relation.Parent);
        }

        public bool Contains(T first, T last)
        {
            return _childParentMapping.ContainsKey(first) && _childParentMapping[first].ContainsKey(last);
        }
    }
}
