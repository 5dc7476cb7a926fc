namespace Talrelor.DALLENOR
{
    /// <summary>
    /// The company brand that the product's assembly names carry
    /// </summary>
    public static class CompanyBrand
    {
        /// <summary>
        /// The prefix of the brand's assembly names
        /// </summary>
        public const string AssemblyPrefix = "Talrelor.";
    }
}
