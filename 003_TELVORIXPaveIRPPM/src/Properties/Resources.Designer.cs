using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace TELVORIX.PaveIR.PPM.Properties {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    [CompilerGenerated]
    internal class Resources {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources() {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    ResourceManager resourceManager = new ResourceManager("TELVORIX.PaveIR.PPM.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = resourceManager;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static Bitmap Busy32x32 {
            get {
                object obj = ResourceManager.GetObject("Busy32x32", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Cloud16x16 {
            get {
                object obj = ResourceManager.GetObject("Cloud16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap CopyGps16x16 {
            get {
                object obj = ResourceManager.GetObject("CopyGps16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap CreateView16x16 {
            get {
                object obj = ResourceManager.GetObject("CreateView16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Delete16x16 {
            get {
                object obj = ResourceManager.GetObject("Delete16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string DockPanel_CustomLayout {
            get {
                return ResourceManager.GetString("DockPanel_CustomLayout", resourceCulture);
            }
        }

        internal static string DockPanel_DefaultSettings {
            get {
                return ResourceManager.GetString("DockPanel_DefaultSettings", resourceCulture);
            }
        }

        internal static string DockPanel_DefaultSettings_US {
            get {
                return ResourceManager.GetString("DockPanel_DefaultSettings_US", resourceCulture);
            }
        }

        internal static Bitmap Error64x64 {
            get {
                object obj = ResourceManager.GetObject("Error64x64", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Finished32x32 {
            get {
                object obj = ResourceManager.GetObject("Finished32x32", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap HDD16x16 {
            get {
                object obj = ResourceManager.GetObject("HDD16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap IconBadSpotFilterOff {
            get {
                object obj = ResourceManager.GetObject("IconBadSpotFilterOff", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap IconBadSpotFilterOn {
            get {
                object obj = ResourceManager.GetObject("IconBadSpotFilterOn", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap IconMeasureTool {
            get {
                object obj = ResourceManager.GetObject("IconMeasureTool", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap IconVerticalDistanceLine {
            get {
                object obj = ResourceManager.GetObject("IconVerticalDistanceLine", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap IconVerticalDistanceLineOff {
            get {
                object obj = ResourceManager.GetObject("IconVerticalDistanceLineOff", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Info24x24 {
            get {
                object obj = ResourceManager.GetObject("Info24x24", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Info32x32 {
            get {
                object obj = ResourceManager.GetObject("Info32x32", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap InfoHovered24x24 {
            get {
                object obj = ResourceManager.GetObject("InfoHovered24x24", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap InfoHovered32x32 {
            get {
                object obj = ResourceManager.GetObject("InfoHovered32x32", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap Paver {
            get {
                object obj = ResourceManager.GetObject("Paver", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Icon PDFIcon {
            get {
                object obj = ResourceManager.GetObject("PDFIcon", resourceCulture);
                return (Icon)obj;
            }
        }

        internal static Bitmap POI16x16 {
            get {
                object obj = ResourceManager.GetObject("POI16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap ReloadFromCloud16x16 {
            get {
                object obj = ResourceManager.GetObject("ReloadFromCloud16x16", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static string Reports_DefaultSettings_RG {
            get {
                return ResourceManager.GetString("Reports_DefaultSettings_RG", resourceCulture);
            }
        }
    }
}
