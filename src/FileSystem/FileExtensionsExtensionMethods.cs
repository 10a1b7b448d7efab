namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    using System;

    /// <summary>
    ///     Extensions to the file extensions enumeration.
    /// </summary>
    public static class FileExtensionsExtensionMethods
    {
        /// <summary>
        /// Converts the enumeration value into the corresponding file extension as string.
        /// </summary>
        /// <param name="fileExtension">Enumeration value to convert.</param>
        /// <returns>The file extension as string.</returns>
        public static string ToFileExtension(this Extensions fileExtension)
        {
            // GetName returns null for values that are not defined, including combined flag
            // values, which leads to the ArgumentException below.
            var extensionString = Enum.GetName(typeof(Extensions), fileExtension);
            if (extensionString != null)
            {
                // For example, Extensions.ssd becomes ".ssd"; the lower-casing makes the result
                // independent of how the member name is spelled.
                return "." + extensionString.ToLowerInvariant();
            }

            throw new ArgumentException();
        }
    }
}
