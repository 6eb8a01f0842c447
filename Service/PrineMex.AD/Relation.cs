/*
 * Stores one immutable child–parent pair of comparable values and orders pairs first by child,
 * then by parent, so sorting groups all relations of the same child together.
 */
using System;
using System.Collections.Generic;

namespace PrineMex.AD
{
    public class Relation<T> : IComparable where T : IComparable
    {
        #region Variables
        private readonly T _child, _parent;
        #endregion

        #region Constructors
        /// <summary>
        /// The pair's Key becomes the child and its Value becomes the parent.
        /// </summary>
        public Relation(KeyValuePair<T, T> kvp) 
        {
            this._child = kvp.Key;
            this._parent = kvp.Value;
        }
        public Relation(T child, T parent) 
        {
            this._child = child;
            this._parent = parent;
        }
        #endregion

        #region Properties
        public T Child
        {
            get
            {
                return _child;
            }
        }

        public T Parent
        {
            get
            {
                return _parent;
            }
        }
        #endregion

        #region Methods
        public int CompareTo(object o)
        {
            // Throws InvalidCastException when o is not a Relation<T>, and a null o fails at
            // o1.Child; comparing (A,X) with (A,Y) ties at 0 on the children, so X against Y
            // decides.
            var o1 = (Relation<T>)o;
            var i = Child.CompareTo(o1.Child);
            if (i == 0)
            {
                i = Parent.CompareTo(o1.Parent);
            }
            return i;
        }

        public override string ToString()
        {
            return $"{Child} - {Parent}";
        }
        #endregion
    }
}
