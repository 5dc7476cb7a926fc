using System;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// Marks a class that looks up the product's localized resources
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InitializeResourcesAttribute : Attribute
    {
    }
}
