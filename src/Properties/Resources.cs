namespace Update.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    public class Resources
    {
        private static CultureInfo resourceCulture;
        private static ResourceManager resourceMan;

        internal Resources()
        {
        }

        public static Bitmap 更新1
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("更新1", resourceCulture);
            }
        }

        public static Bitmap 更新2
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("更新2", resourceCulture);
            }
        }

        public static Bitmap 更新3
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("更新3", resourceCulture);
            }
        }

        public static Bitmap 更新4
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("更新4", resourceCulture);
            }
        }

        public static Bitmap 更新5
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("更新5", resourceCulture);
            }
        }

        public static Bitmap 更新6
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("更新6", resourceCulture);
            }
        }

        public static Bitmap 更新7
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("更新7", resourceCulture);
            }
        }

        public static Bitmap 更新8
        {
            get
            {
                return (Bitmap) ResourceManager.GetObject("更新8", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("Update.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }
    }
}
