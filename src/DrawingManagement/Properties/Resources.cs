/*
 * Gives typed access to bitmaps embedded in the assembly's resource set. One ResourceManager is
 * created on first use and shared by every property. Each property looks up its bitmap by a fixed
 * name using Culture, so changing Culture affects all later lookups.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace DrawingManagement.Properties
{
    /// <summary>
    /// 共通画面（DrawingManagement）の画像リソース。画像は Resources.resx（各画像は空の代替画像）にある。
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first access and then reused. The base name must match
                // the embedded resource's manifest name, or lookups fail with
                // MissingManifestResourceException.
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("DrawingManagement.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Culture is null by default, and ResourceManager then uses the thread's current UI
        /// culture.
        /// </summary>
        internal static CultureInfo Culture { get; set; }

        internal static Bitmap collapse
        {
            // GetObject returns null when the name is absent, and the cast passes the null
            // through; an entry of another type makes the cast throw InvalidCastException.
            get { return (Bitmap)ResourceManager.GetObject("collapse", Culture); }
        }

        internal static Bitmap expand
        {
            get { return (Bitmap)ResourceManager.GetObject("expand", Culture); }
        }

        internal static Bitmap pdf_processing
        {
            get { return (Bitmap)ResourceManager.GetObject("pdf_processing", Culture); }
        }

        /// <summary>
        /// The st_ptn_ properties follow the same lookup pattern and differ only in the resource
        /// name, which must match the property name exactly.
        /// </summary>
        internal static Bitmap st_ptn_002
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_002", Culture); }
        }

        internal static Bitmap st_ptn_003
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_003", Culture); }
        }

        internal static Bitmap st_ptn_004
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_004", Culture); }
        }

        internal static Bitmap st_ptn_005
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_005", Culture); }
        }

        internal static Bitmap st_ptn_006
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_006", Culture); }
        }

        internal static Bitmap st_ptn_007
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_007", Culture); }
        }

        internal static Bitmap st_ptn_008
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_008", Culture); }
        }

        internal static Bitmap st_ptn_009
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_009", Culture); }
        }

        internal static Bitmap st_ptn_010
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_010", Culture); }
        }

        internal static Bitmap st_ptn_011
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_011", Culture); }
        }

        internal static Bitmap st_ptn_012
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_012", Culture); }
        }

        internal static Bitmap st_ptn_013
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_013", Culture); }
        }

        internal static Bitmap st_ptn_014
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_014", Culture); }
        }

        internal static Bitmap st_ptn_015
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_015", Culture); }
        }

        internal static Bitmap st_ptn_016
        {
            get { return (Bitmap)ResourceManager.GetObject("st_ptn_016", Culture); }
        }
    }
}
