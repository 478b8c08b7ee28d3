using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace galvelor.Resources
{
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class AppResources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal AppResources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("galvelor.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string ResourceFlowDirection
        {
            get { return ResourceManager.GetString("ResourceFlowDirection", resourceCulture); }
        }

        public static string ResourceLanguage
        {
            get { return ResourceManager.GetString("ResourceLanguage", resourceCulture); }
        }

        public static string ApplicationTitle
        {
            get { return ResourceManager.GetString("ApplicationTitle", resourceCulture); }
        }

        public static string AppBarButtonText
        {
            get { return ResourceManager.GetString("AppBarButtonText", resourceCulture); }
        }

        public static string AppBarMenuItemText
        {
            get { return ResourceManager.GetString("AppBarMenuItemText", resourceCulture); }
        }
    }
}
