/*
 * Accepts an empty string, or one that is a well-formed URI of the configured kind.
 */
using System;
using com.aldalin.neofiscal.Commons.Helpers.Objects;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class UrlValidator : AbstractSettingValidator<string>
    {
        /// <summary>
        /// The kind is set once by a constructor and is Absolute when none is given.
        /// </summary>
        private UriKind UrlKind { get; }

        public UrlValidator() : this(UriKind.Absolute)
        {

        }
        public UrlValidator(UriKind urlKind)
        {
            UrlKind = urlKind;
        }

        public override bool IsValid(string source)
        {
            // Empty counts as valid, so the setting may be left unset. Otherwise the string must
            // be well-formed for the stored kind.
            return source.IsEmpty() || Uri.IsWellFormedUriString(source, UrlKind);
        }
    }
}
