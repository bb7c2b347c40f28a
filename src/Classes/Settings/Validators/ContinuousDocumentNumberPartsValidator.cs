/*
 * Accepts a continuous document number parts string when ContinuousDocumentNumberPart.Parse yields
 * a non-empty result.
 */
using System;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums;
using com.aldalin.neofiscal.Commons.Helpers.Objects;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Validators
{
    public class ContinuousDocumentNumberPartsValidator : AbstractSettingValidator<string>
    {
        #region Overrides of AbstractSettingValidator<string>

        public override bool IsValid(string source)
        {
            // Any exception thrown while parsing is turned into false instead of propagating to
            // the caller.
            try
            {
                return ContinuousDocumentNumberPart.Parse(source).IsNotEmpty();
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
