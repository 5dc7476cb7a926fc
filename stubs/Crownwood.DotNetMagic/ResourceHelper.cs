// Stand-in for Crownwood DotNetMagic's ResourceHelper: DotNetMagic is a commercial library that no
// package registry serves. Only the member that the gradient table control calls is here.
using System.Drawing;
using System.Reflection;

namespace Crownwood.DotNetMagic.Common
{
    /// <summary>
    /// Loads images embedded in assemblies
    /// </summary>
    public class ResourceHelper
    {
        /// <summary>
        /// Loads a bitmap embedded in an assembly
        /// </summary>
        /// <param name="assemblyName">Name of the assembly that holds the bitmap</param>
        /// <param name="imageName">Manifest resource name of the bitmap</param>
        public static Bitmap LoadBitmap(string assemblyName, string imageName)
        {
            // The bitmap reads from its stream for as long as it lives, so the stream stays open
            return new Bitmap(Assembly.Load(assemblyName).GetManifestResourceStream(imageName));
        }
    }
}
