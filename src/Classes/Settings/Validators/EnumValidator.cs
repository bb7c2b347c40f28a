/*
 * Accepts a string when EnumHelper can parse it as enum type T, either as a single value or as a
 * list split by a delimiter.
 */
using System;
using com.aldalin.neofiscal.Commons.Helpers.Enums;
using com.aldalin.neofiscal.Commons.Helpers.Objects;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class EnumValidator<T> : AbstractSettingValidator<string> where T : struct
    {
        /// <summary>
        /// The delimiter stays null when the parameterless constructor is used, and null selects
        /// the single-value parse.
        /// </summary>
        private readonly string delimiter;

        public EnumValidator()
        {
        }

        public EnumValidator(string delimiter)
        {
            this.delimiter = delimiter;
        }

        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            try
            {
                // A string is valid exactly when the chosen Parse call does not throw. The parsed
                // value is discarded, and every exception becomes false.
                if (delimiter.IsNotNull())
                    EnumHelper.Parse<T>(source, delimiter, true);
                else
                    EnumHelper.Parse<T>(source, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
