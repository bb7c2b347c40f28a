// Stand-in for the commercial DevExpress UI component library: skin manager.
// Form skins are not drawn; the call does nothing.

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static void EnableFormSkins()
        {
        }
    }
}
