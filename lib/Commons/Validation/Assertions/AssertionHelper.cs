using System.Collections.Generic;
using com.aldalin.neofiscal.Commons.Helpers.Objects;

namespace com.aldalin.neofiscal.Commons.Validation.Assertions
{
    /// <summary>
    /// Entry points of the assertions: AssertionHelper.AssertTrue(x).Return("message") throws
    /// CoreValidationException with the message when the check fails.
    /// </summary>
    public static class AssertionHelper
    {
        public static AssertionResult AssertTrue(bool condition)
        {
            return new AssertionResult(condition, condition);
        }

        /// <summary>
        /// Passes when the sequence has no items (null counts as none).
        /// </summary>
        public static AssertionResult AssertNone<T>(IEnumerable<T> source)
        {
            return new AssertionResult(source.IsEmpty(), source);
        }

        /// <summary>
        /// Passes when the sequence has no items (null counts as empty).
        /// </summary>
        public static AssertionResult AssertIsEmpty<T>(IEnumerable<T> source)
        {
            return new AssertionResult(source.IsEmpty(), source);
        }

        /// <summary>
        /// Passes unless the value is null, an empty string or an empty collection.
        /// </summary>
        public static AssertionResult AssertIsNotEmpty(object source)
        {
            return new AssertionResult(source.IsNotEmpty(), source);
        }

        public static Assertion<T> AssertThat<T>(T value)
        {
            return new Assertion<T>(value);
        }
    }
}
