/*
 * Provides the concrete setting descriptions that turn a setting's stored text into a typed value
 * and back. Each one overrides TryParse and Format of AbstractSettingDescription, which supplies
 * the constructor key and the Delimiter. Parsing reports failure through its bool result instead
 * of throwing. Numbers use the invariant culture, so the same text reads the same way whatever the
 * system locale. Format writes text that the matching TryParse reads back to the same value.
 */
using System;
using System.Globalization;
using System.Linq;

namespace com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Descriptions
{
    /// <summary>
    /// Text as written.
    /// </summary>
    internal sealed class StringSettingDescription : AbstractSettingDescription<string>
    {
        public StringSettingDescription(string key) : base(key)
        {
        }

        protected override bool TryParse(string text, out string value)
        {
            // Every text, null included, is accepted unchanged, so this description never fails to
            // parse.
            value = text;
            return true;
        }

        protected override string Format(string value)
        {
            return value;
        }
    }

    /// <summary>
    /// "true" / "false", in any case.
    /// </summary>
    internal sealed class BooleanSettingDescription : AbstractSettingDescription<bool>
    {
        public BooleanSettingDescription(string key) : base(key)
        {
        }

        protected override bool TryParse(string text, out bool value)
        {
            // Leading and trailing white space is ignored; any other text, such as "1" or "yes",
            // fails and leaves value false.
            return bool.TryParse(text, out value);
        }

        protected override string Format(bool value)
        {
            return value ? "true" : "false";
        }
    }

    /// <summary>
    /// A whole number, invariant culture.
    /// </summary>
    internal sealed class IntegerSettingDescription : AbstractSettingDescription<int>
    {
        public IntegerSettingDescription(string key) : base(key)
        {
        }

        protected override bool TryParse(string text, out int value)
        {
            // NumberStyles.Integer allows a sign and surrounding white space but no thousands
            // separator, so "1,000" fails. Text outside the int range, such as "3000000000", fails
            // too.
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        protected override string Format(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A number with a '.' decimal point (invariant culture), e.g. "0.7".
    /// </summary>
    internal sealed class FloatSettingDescription : AbstractSettingDescription<float>
    {
        public FloatSettingDescription(string key) : base(key)
        {
        }

        protected override bool TryParse(string text, out float value)
        {
            // NumberStyles.Float allows a decimal point and an exponent but no group separator, so
            // "1,5" fails instead of being read as 1.5.
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        protected override string Format(float value)
        {
            // "R" writes text that parses back to the same float, so 0.7f is written as "0.7" and
            // round-trips exactly.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Whole numbers joined by the delimiter, e.g. "2;3"; empty items are skipped, so an empty
    /// text is an empty list. Any other item makes the text unreadable.
    /// </summary>
    internal sealed class IntegersSettingDescription : AbstractSettingDescription<int[]>
    {
        public IntegersSettingDescription(string key) : base(key)
        {
        }

        protected override bool TryParse(string text, out int[] value)
        {
            value = null;
            // Null text is treated as empty and gives an empty array. With ";" as the delimiter, "
            // 2; ;3;" splits into "2", " " and "3"; the blank item survives RemoveEmptyEntries, so
            // the trim and the length filter are what drop it.
            var items = (text ?? String.Empty).Split(new[] { Delimiter }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .ToArray();
            var numbers = new int[items.Length];
            for (int i = 0; i < items.Length; ++i)
            {
                // The first item that is not a whole number, e.g. "x" in "2;x", makes the whole
                // text fail, and value stays null.
                if (!int.TryParse(items[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out numbers[i]))
                    return false;
            }
            value = numbers;
            return true;
        }

        protected override string Format(int[] value)
        {
            // No spaces are written, so [2, 3] becomes "2;3" with that delimiter. An empty array
            // gives an empty string, which TryParse reads back as an empty array.
            return String.Join(Delimiter, value.Select(x => x.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
