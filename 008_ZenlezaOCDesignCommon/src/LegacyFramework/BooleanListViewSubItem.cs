/*
 * A list view sub-item holding a bool, built on AbstractObjectListViewSubItem. The constructor
 * chain fills in a null display member and an invariant-culture Comparer by default, which orders
 * false before true. The Value property reads and writes the stored value as a bool.
 */
namespace Zenleza.OC.Design.Common.LegacyFramework
{
    using System.Collections;
    using System.Globalization;

    /// <summary>
    /// The boolean list view sub item.
    /// </summary>
    public sealed class BooleanListViewSubItem : AbstractObjectListViewSubItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanListViewSubItem"/> class.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        public BooleanListViewSubItem(bool value) : this(value, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanListViewSubItem"/> class.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="displayMember">
        /// The display member.
        /// </param>
        public BooleanListViewSubItem(bool value, string displayMember)
            : this(value, displayMember, new Comparer(CultureInfo.InvariantCulture))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BooleanListViewSubItem"/> class.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="displayMember">
        /// The display member.
        /// </param>
        /// <param name="comparer">
        /// The comparer.
        /// </param>
        public BooleanListViewSubItem(bool value, string displayMember, IComparer comparer)
            : base(value, displayMember, comparer)
        {
        }

        #region Public members
        /// <summary>
        /// Gets or sets Value.
        /// </summary>
        /// <value>The value.</value>
        public bool Value
        {
            get
            {
                // _value is the object handed to the base constructor; every constructor here
                // passes a bool, so the unboxing cast to bool holds for values set through this
                // class.
                return (bool)this._value;
            }

            set
            {
                // Assigns through the base Value property instead of _value, so whatever the base
                // does on assignment also runs here.
                base.Value = value;
            }
        }
        #endregion
    }
}
