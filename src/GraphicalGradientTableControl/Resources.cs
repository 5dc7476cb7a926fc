/*
 * Supplies strings from one named resource set, creating its ResourceManager on first use and
 * passing lookups to the inherited GetString.
 */
using System;
using System.Reflection;
using System.Resources;

using Talrelor.DALLENOR;

namespace Talrelor.Console
{
    [InitializeResources]
    internal class Resources : DallenorResources
    {
        private const string resourceBaseName = "Talrelor.DALLENOR.Strings";
        private static System.Resources.ResourceManager resourceManager;
        private static System.Reflection.Assembly assembly;

        /// <summary>
        /// Each call updates the stored assembly and culture, but only the first call creates the
        /// manager.
        /// </summary>
        public static void Initialize(System.Reflection.Assembly _assembly)
        {
            assembly = _assembly;

            SetCulture();

            if (resourceManager == null)
            {
                resourceManager = new System.Resources.ResourceManager(resourceBaseName, assembly);
            }
        }

        /// <summary>
        /// Calls before Initialize fall back to the executing assembly.
        /// </summary>
        public static string GetString(string resourceName)
        {
            if (resourceManager == null)
            {
                Initialize(Assembly.GetExecutingAssembly());
            }

            return GetString(resourceName, resourceBaseName, assembly, ref resourceManager);
        }
    }
}
