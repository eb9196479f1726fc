namespace BelmeLor.DICOM.Properties
{
    using System.Resources;

    /// <summary>
    /// Strongly typed access to Resources.resx (the messages the library formats).
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("BelmeLor.DICOM.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string E0000 => ResourceManager.GetString("E0000");
        internal static string E0001 => ResourceManager.GetString("E0001");
        internal static string E0002 => ResourceManager.GetString("E0002");
        internal static string E0030 => ResourceManager.GetString("E0030");
        internal static string E0032 => ResourceManager.GetString("E0032");
    }
}
