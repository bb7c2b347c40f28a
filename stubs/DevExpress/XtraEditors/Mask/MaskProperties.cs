// Stand-in for the commercial DevExpress UI component library: editor input mask settings.
// Kept only; the stand-in editors apply no mask.

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        public string EditMask { get; set; }

        public bool UseMaskAsDisplayFormat { get; set; }
    }
}
