namespace EasyUpdate {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EasyUpdateResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EasyUpdateResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EasyUpdate.EasyUpdateResources", typeof(EasyUpdateResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap border {
            get {
                object obj = ResourceManager.GetObject("border", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap hpbar3 {
            get {
                object obj = ResourceManager.GetObject("hpbar3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string STR_ADDON_DOWNLOADING {
            get {
                return ResourceManager.GetString("STR_ADDON_DOWNLOADING", resourceCulture);
            }
        }
        
        internal static string STR_ADDON_INSTALLING {
            get {
                return ResourceManager.GetString("STR_ADDON_INSTALLING", resourceCulture);
            }
        }
        
        internal static string STR_ADDON_REMOVING {
            get {
                return ResourceManager.GetString("STR_ADDON_REMOVING", resourceCulture);
            }
        }
        
        internal static string STR_ADDON_UPDATING {
            get {
                return ResourceManager.GetString("STR_ADDON_UPDATING", resourceCulture);
            }
        }
        
        internal static string STR_ADDONS_COL_LOCALVER {
            get {
                return ResourceManager.GetString("STR_ADDONS_COL_LOCALVER", resourceCulture);
            }
        }
        
        internal static string STR_ADDONS_COL_NAME {
            get {
                return ResourceManager.GetString("STR_ADDONS_COL_NAME", resourceCulture);
            }
        }
        
        internal static string STR_ADDONS_COL_NEWVER {
            get {
                return ResourceManager.GetString("STR_ADDONS_COL_NEWVER", resourceCulture);
            }
        }
        
        internal static string STR_ADDONS_COL_SIZE {
            get {
                return ResourceManager.GetString("STR_ADDONS_COL_SIZE", resourceCulture);
            }
        }
        
        internal static string STR_ADDONS_LBL_SPACEAVAIL {
            get {
                return ResourceManager.GetString("STR_ADDONS_LBL_SPACEAVAIL", resourceCulture);
            }
        }
        
        internal static string STR_ADDONS_LBL_SPACEAVAILAFTER {
            get {
                return ResourceManager.GetString("STR_ADDONS_LBL_SPACEAVAILAFTER", resourceCulture);
            }
        }
        
        internal static string STR_ADDONS_LBL_SPACEFREED {
            get {
                return ResourceManager.GetString("STR_ADDONS_LBL_SPACEFREED", resourceCulture);
            }
        }
        
        internal static string STR_ADDONS_LBL_SPACEREQ {
            get {
                return ResourceManager.GetString("STR_ADDONS_LBL_SPACEREQ", resourceCulture);
            }
        }
        
        internal static string STR_ADDONS_PAGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_ADDONS_PAGE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STR_APP_TITLE {
            get {
                return ResourceManager.GetString("STR_APP_TITLE", resourceCulture);
            }
        }
        
        internal static string STR_BTN_ADDONS {
            get {
                return ResourceManager.GetString("STR_BTN_ADDONS", resourceCulture);
            }
        }
        
        internal static string STR_BTN_APPLY {
            get {
                return ResourceManager.GetString("STR_BTN_APPLY", resourceCulture);
            }
        }
        
        internal static string STR_BTN_DETAILS {
            get {
                return ResourceManager.GetString("STR_BTN_DETAILS", resourceCulture);
            }
        }
        
        internal static string STR_BTN_IMAGE_FLASH {
            get {
                return ResourceManager.GetString("STR_BTN_IMAGE_FLASH", resourceCulture);
            }
        }
        
        internal static string STR_BTN_NEXT {
            get {
                return ResourceManager.GetString("STR_BTN_NEXT", resourceCulture);
            }
        }
        
        internal static string STR_BTN_PROCEED {
            get {
                return ResourceManager.GetString("STR_BTN_PROCEED", resourceCulture);
            }
        }
        
        internal static string STR_BTN_RELEASE_NOTES {
            get {
                return ResourceManager.GetString("STR_BTN_RELEASE_NOTES", resourceCulture);
            }
        }
        
        internal static string STR_BUILD {
            get {
                return ResourceManager.GetString("STR_BUILD", resourceCulture);
            }
        }
        
        internal static string STR_BUILDPICKER_PAGE_DESC1 {
            get {
                return ResourceManager.GetString("STR_BUILDPICKER_PAGE_DESC1", resourceCulture);
            }
        }
        
        internal static string STR_BUILDPICKER_PAGE_DESC2 {
            get {
                return ResourceManager.GetString("STR_BUILDPICKER_PAGE_DESC2", resourceCulture);
            }
        }
        
        internal static string STR_CURRENTLY_INSTALLED {
            get {
                return ResourceManager.GetString("STR_CURRENTLY_INSTALLED", resourceCulture);
            }
        }
        
        internal static string STR_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STR_DONE {
            get {
                return ResourceManager.GetString("STR_DONE", resourceCulture);
            }
        }
        
        internal static string STR_DOWNLOADING {
            get {
                return ResourceManager.GetString("STR_DOWNLOADING", resourceCulture);
            }
        }
        
        internal static string STR_DOWNLOADING_ADDON_DATA {
            get {
                return ResourceManager.GetString("STR_DOWNLOADING_ADDON_DATA", resourceCulture);
            }
        }
        
        internal static string STR_DOWNLOADING_IMAGE {
            get {
                return ResourceManager.GetString("STR_DOWNLOADING_IMAGE", resourceCulture);
            }
        }
        
        internal static string STR_DOWNLOADING_IMAGE_DATA {
            get {
                return ResourceManager.GetString("STR_DOWNLOADING_IMAGE_DATA", resourceCulture);
            }
        }
        
        internal static string STR_DOWNLOADING_RELEASE_NOTES {
            get {
                return ResourceManager.GetString("STR_DOWNLOADING_RELEASE_NOTES", resourceCulture);
            }
        }
        
        internal static string STR_ERR_TXTPAD {
            get {
                return ResourceManager.GetString("STR_ERR_TXTPAD", resourceCulture);
            }
        }
        
        internal static string STR_EULA_ACCEPT {
            get {
                return ResourceManager.GetString("STR_EULA_ACCEPT", resourceCulture);
            }
        }
        
        internal static string STR_EULA_ADDON_SRC {
            get {
                return ResourceManager.GetString("STR_EULA_ADDON_SRC", resourceCulture);
            }
        }
        
        internal static string STR_EULA_ADDONS {
            get {
                return ResourceManager.GetString("STR_EULA_ADDONS", resourceCulture);
            }
        }
        
        internal static string STR_EULA_IMAGE_SRC {
            get {
                return ResourceManager.GetString("STR_EULA_IMAGE_SRC", resourceCulture);
            }
        }
        
        internal static string STR_EULA_IMAGES {
            get {
                return ResourceManager.GetString("STR_EULA_IMAGES", resourceCulture);
            }
        }
        
        internal static string STR_EULA_REJECT {
            get {
                return ResourceManager.GetString("STR_EULA_REJECT", resourceCulture);
            }
        }
        
        internal static string STR_FAILED_INI {
            get {
                return ResourceManager.GetString("STR_FAILED_INI", resourceCulture);
            }
        }
        
        internal static string STR_FAILED_RELEASE_NOTES {
            get {
                return ResourceManager.GetString("STR_FAILED_RELEASE_NOTES", resourceCulture);
            }
        }
        
        internal static string STR_FLASH_WARNING {
            get {
                return ResourceManager.GetString("STR_FLASH_WARNING", resourceCulture);
            }
        }
        
        internal static string STR_HELP {
            get {
                return ResourceManager.GetString("STR_HELP", resourceCulture);
            }
        }
        
        internal static string STR_HELP_TITLE {
            get {
                return ResourceManager.GetString("STR_HELP_TITLE", resourceCulture);
            }
        }
        
        internal static string STR_IMAGES_COL_NAME {
            get {
                return ResourceManager.GetString("STR_IMAGES_COL_NAME", resourceCulture);
            }
        }
        
        internal static string STR_IMAGES_COL_SIZE {
            get {
                return ResourceManager.GetString("STR_IMAGES_COL_SIZE", resourceCulture);
            }
        }
        
        internal static string STR_IMAGES_PAGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_IMAGES_PAGE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STR_INSTALL_ADDONS_PAGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_INSTALL_ADDONS_PAGE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string STR_LBL_ADD {
            get {
                return ResourceManager.GetString("STR_LBL_ADD", resourceCulture);
            }
        }
        
        internal static string STR_LBL_LEGEND {
            get {
                return ResourceManager.GetString("STR_LBL_LEGEND", resourceCulture);
            }
        }
        
        internal static string STR_LBL_REMOVE {
            get {
                return ResourceManager.GetString("STR_LBL_REMOVE", resourceCulture);
            }
        }
        
        internal static string STR_LBL_UPDATE {
            get {
                return ResourceManager.GetString("STR_LBL_UPDATE", resourceCulture);
            }
        }
        
        internal static string STR_MB {
            get {
                return ResourceManager.GetString("STR_MB", resourceCulture);
            }
        }
        
        internal static string STR_NO {
            get {
                return ResourceManager.GetString("STR_NO", resourceCulture);
            }
        }
        
        internal static string STR_NONE {
            get {
                return ResourceManager.GetString("STR_NONE", resourceCulture);
            }
        }
        
        internal static string STR_REINSTALL {
            get {
                return ResourceManager.GetString("STR_REINSTALL", resourceCulture);
            }
        }
        
        internal static string STR_SUMMARY {
            get {
                return ResourceManager.GetString("STR_SUMMARY", resourceCulture);
            }
        }
        
        internal static string STR_WINCEIMAGE {
            get {
                return ResourceManager.GetString("STR_WINCEIMAGE", resourceCulture);
            }
        }
        
        internal static string STR_YES {
            get {
                return ResourceManager.GetString("STR_YES", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Warning {
            get {
                object obj = ResourceManager.GetObject("Warning", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
