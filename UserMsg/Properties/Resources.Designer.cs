namespace UserMsg.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Properties/Resources.resx. The art is missing: every entry is a
    /// blank placeholder.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("UserMsg.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static Bitmap ProSplashScreen
        {
            get { return (Bitmap)ResourceManager.GetObject("ProSplashScreen", Culture); }
        }

        internal static Bitmap ExpressSplashScreen
        {
            get { return (Bitmap)ResourceManager.GetObject("ExpressSplashScreen", Culture); }
        }

        internal static Bitmap OPCSplashScreen
        {
            get { return (Bitmap)ResourceManager.GetObject("OPCSplashScreen", Culture); }
        }

        internal static Bitmap CompassSplashScreen
        {
            get { return (Bitmap)ResourceManager.GetObject("CompassSplashScreen", Culture); }
        }

        internal static Bitmap Toolman
        {
            get { return (Bitmap)ResourceManager.GetObject("Toolman", Culture); }
        }

        internal static Icon OPC_Icon
        {
            get { return (Icon)ResourceManager.GetObject("OPC_Icon", Culture); }
        }

        internal static Icon CNCHMI_Icon
        {
            get { return (Icon)ResourceManager.GetObject("CNCHMI_Icon", Culture); }
        }
    }
}
