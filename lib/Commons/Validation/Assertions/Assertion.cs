using System.Collections.Generic;

namespace com.aldalin.neofiscal.Commons.Validation.Assertions
{
    /// <summary>
    /// Checks on one value; T is compared with Comparer&lt;T&gt;.Default.
    /// </summary>
    public class Assertion<T>
    {
        private readonly T value;

        internal Assertion(T value)
        {
            this.value = value;
        }

        /// <summary>
        /// value &lt;= bound.
        /// </summary>
        public AssertionResult IsLowerOrEqualThan(T bound)
        {
            return new AssertionResult(Comparer<T>.Default.Compare(this.value, bound) <= 0, this.value, bound);
        }

        /// <summary>
        /// value &lt;= bound (same as IsLowerOrEqualThan).
        /// </summary>
        public AssertionResult IsNotGreaterThan(T bound)
        {
            return this.IsLowerOrEqualThan(bound);
        }

        /// <summary>
        /// value &gt;= bound.
        /// </summary>
        public AssertionResult IsGreaterOrEqualThan(T bound)
        {
            return new AssertionResult(Comparer<T>.Default.Compare(this.value, bound) >= 0, this.value, bound);
        }

        /// <summary>
        /// from &lt;= value &lt;= to, both ends included.
        /// </summary>
        public AssertionResult IsBetween(T from, T to)
        {
            var comparer = Comparer<T>.Default;
            return new AssertionResult(
                comparer.Compare(this.value, from) >= 0 && comparer.Compare(this.value, to) <= 0, this.value, from, to);
        }

        /// <summary>
        /// value equals expected (EqualityComparer&lt;T&gt;.Default, i.e. Equals).
        /// </summary>
        public AssertionResult IsEqualTo(T expected)
        {
            return new AssertionResult(EqualityComparer<T>.Default.Equals(this.value, expected), this.value, expected);
        }
    }
}
