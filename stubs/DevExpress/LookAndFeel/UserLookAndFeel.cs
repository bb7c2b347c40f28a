// Stand-in for the commercial DevExpress UI component library: look-and-feel settings.
// Skins are not drawn; the values are kept and have no effect.

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Skin
    }

    public class UserLookAndFeel
    {
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        internal UserLookAndFeel()
        {
        }

        public LookAndFeelStyle Style { get; set; }

        public string SkinName { get; set; }

        public bool UseDefaultLookAndFeel { get; set; }

        public void SetSkinStyle(string skinName)
        {
            SkinName = skinName;
        }
    }
}
