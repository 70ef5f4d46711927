// Stand-in for DevExpress.LookAndFeel, .Skins and .UserSkins built on System.Windows.Forms: skins are inert; only the settings are carried.
using System.ComponentModel;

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

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel() { }
        public DefaultLookAndFeel(IContainer container) : this() { if (container != null) container.Add(this); }

        /// <summary>The application-wide settings object.</summary>
        public UserLookAndFeel LookAndFeel { get { return UserLookAndFeel.Default; } }
    }
}

namespace DevExpress.Skins
{
    public static class SkinManager
    {
        /// <summary>Form skinning is not drawn; forms keep the system frame.</summary>
        public static void EnableFormSkins() { }
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        public static void Register() { }
    }

    public static class OfficeSkins
    {
        public static void Register() { }
    }
}
