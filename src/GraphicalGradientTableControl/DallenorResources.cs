using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Base of the classes that look up the product's localized strings
    /// </summary>
    public class DallenorResources
    {
        /// <summary>
        /// Read once when the class is first used; a later change to the UI culture applies only
        /// after SetCulture runs.
        /// </summary>
        private static CultureInfo culture = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Sets the culture that the strings are looked up in to the current UI culture
        /// </summary>
        protected static void SetCulture()
        {
            culture = CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// Gets a string in the culture that is set
        /// </summary>
        /// <param name="resourceName">Name of the string</param>
        /// <param name="resourceBaseName">Base name of the resources that hold it</param>
        /// <param name="assembly">Assembly that holds the resources</param>
        /// <param name="resourceManager">The resource manager, made here when it is null</param>
        protected static string GetString(string resourceName, string resourceBaseName, Assembly assembly, ref ResourceManager resourceManager)
        {
            // The caller owns the manager field and passes it by ref, so it is made on the first
            // lookup and reused by later calls.
            if (resourceManager == null)
            {
                resourceManager = new ResourceManager(resourceBaseName, assembly);
            }

            return resourceManager.GetString(resourceName, culture);
        }
    }
}
