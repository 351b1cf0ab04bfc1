// Stand-in for the row cursors of the third-party property grid; written from the callers in
// src/ (PropertyEditor, ParameterManager, GridAccessibleObject).
using System.Collections.Generic;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>
    /// A cursor on one row of the grid; it walks the row's siblings. A cursor past the last row
    /// (no row) is the right bound. Two cursors on the same row are equal.
    /// </summary>
    public class PropertyEnumerator
    {
        internal readonly PropertyGrid Grid;
        internal Property Row;

        internal PropertyEnumerator(PropertyGrid grid, Property row)
        {
            Grid = grid;
            Row = row;
        }

        /// <summary>The row under the cursor, null at the right bound.</summary>
        public Property Property => Row;

        /// <summary>A cursor of the same kind past the last row.</summary>
        public PropertyEnumerator RightBound => Create(null);

        /// <summary>The child rows of the current row.</summary>
        public IList<Property> Children => (Row == null ? new List<Property>() : Row.ChildList).AsReadOnly();

        /// <summary>Moves to the first of the row's siblings and returns this cursor.</summary>
        public virtual PropertyEnumerator MoveFirst()
        {
            List<Property> level = Siblings();
            Row = level.Count > 0 ? level[0] : null;
            return this;
        }

        /// <summary>Moves to the next sibling (or the right bound) and returns this cursor.</summary>
        public virtual PropertyEnumerator MoveNext()
        {
            if (Row != null)
            {
                List<Property> level = Siblings();
                int i = level.IndexOf(Row) + 1;
                Row = i < level.Count ? level[i] : null;
            }
            return this;
        }

        /// <summary>A cursor on the same row that walks the visible rows depth-first.</summary>
        public PropertyEnumerator GetVisibleDeepEnumerator() => new PropertyVisibleDeepEnumerator(Grid, Row);

        internal virtual PropertyEnumerator Create(Property row) => new PropertyEnumerator(Grid, row);

        private List<Property> Siblings() => Row != null && Row.Parent != null ? Row.Parent.ChildList : Grid.Roots;

        public static bool operator ==(PropertyEnumerator a, PropertyEnumerator b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if ((object)a == null || (object)b == null)
                return false;
            return a.Row == b.Row && a.Grid == b.Grid;
        }

        public static bool operator !=(PropertyEnumerator a, PropertyEnumerator b) => !(a == b);

        public override bool Equals(object obj) => this == obj as PropertyEnumerator;

        public override int GetHashCode() => Row == null ? 0 : Row.GetHashCode();
    }

    /// <summary>A cursor over the visible rows, depth-first, in display order.</summary>
    public class PropertyVisibleDeepEnumerator : PropertyEnumerator
    {
        internal PropertyVisibleDeepEnumerator(PropertyGrid grid, Property row) : base(grid, row) { }

        /// <summary>Moves to the first visible row.</summary>
        public override PropertyEnumerator MoveFirst()
        {
            List<Property> rows = Grid.VisibleRows;
            Row = rows.Count > 0 ? rows[0] : null;
            return this;
        }

        /// <summary>Moves to the next visible row (or the right bound).</summary>
        public override PropertyEnumerator MoveNext()
        {
            if (Row != null)
            {
                List<Property> rows = Grid.VisibleRows;
                int i = rows.IndexOf(Row) + 1;
                Row = i < rows.Count ? rows[i] : null;
            }
            return this;
        }

        internal override PropertyEnumerator Create(Property row) => new PropertyVisibleDeepEnumerator(Grid, row);
    }
}
