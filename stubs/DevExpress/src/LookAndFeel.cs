// Stand-in for DevExpress.LookAndFeel: skins are inert; only the settings are carried.
namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

    public class UserLookAndFeel
    {
        static readonly UserLookAndFeel default_ = new UserLookAndFeel();
        public static UserLookAndFeel Default { get { return default_; } }
        public string SkinName { get; set; }
        public string ActiveSkinName { get { return SkinName; } }
        public LookAndFeelStyle Style { get; set; }
        public bool UseWindowsXPTheme { get; set; }
    }
}
