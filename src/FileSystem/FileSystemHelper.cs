namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using torneTec.Veos.Libraries.VeosCore.Properties;

    /// <summary>
    /// Defines some helper methods to work on the filesystem.
    /// </summary>
    public static class FileSystemHelper
    {
        /// <summary>
        /// Specific ASCII characters which are not allowed in filesystem element names, the control
        /// characters among them.
        /// </summary>
        private static readonly char[] InvalidASCIIChars = 
            new[]
            {
                '\"', ',', '\\', '/', ':', ';', '=', '[', ']', '.', '*', '?', '|', '<', '>'
            }.Concat(Enumerable.Range(0, 32).Select(c => (char)c)).ToArray();

        /// <summary>
        /// List containing all invalid filesystem element name characters.
        /// </summary>
        private static readonly HashSet<char> InvalidFileSystemElements;

        /// <summary>
        /// Initializes static members of the <see cref="FileSystemHelper"/> class.
        /// </summary>
        static FileSystemHelper()
        {
            var invalidCharacters = new List<char>();
            var invalidFileChars = Path.GetInvalidFileNameChars();
            var invalidPathChars = Path.GetInvalidPathChars();
            var lineEnding = Environment.NewLine;

            // On some platforms the invalid-path characters are a subset of the invalid-file-name
            // characters; duplicates are harmless because the list ends up in a HashSet.
            invalidCharacters.AddRange(invalidFileChars); invalidCharacters.AddRange(invalidPathChars);
            // On Windows, CR and LF are already in the invalid-file-name list, so this adds
            // nothing there.
            invalidCharacters.AddRange(lineEnding.Where(c => !invalidCharacters.Contains(c)));
            // Separators are banned outright, so results are single path elements and never nested
            // paths or drive-qualified names.
            invalidCharacters.Add(Path.DirectorySeparatorChar); invalidCharacters.Add(Path.AltDirectorySeparatorChar);
            invalidCharacters.Add(Path.PathSeparator); invalidCharacters.Add(Path.VolumeSeparatorChar);
            FileSystemHelper.InvalidFileSystemElements = new HashSet<char>(invalidCharacters);
        }

        /// <summary>
        /// Checks filesystem exceptions if the are logged or not.
        /// </summary>
        /// <param name="exception">The exception to check.</param>
        /// <returns>
        /// If the exception is a path exception <see langword="true" /> else
        /// <see langword="false" />.
        /// </returns>
        public static bool LogFilesystemAccessException(Exception exception)
        {
            // DirectoryNotFoundException derives from IOException, so the IOException check alone
            // already covers it. Other exceptions return false so the caller can rethrow them.
            if (exception is DirectoryNotFoundException || exception is UnauthorizedAccessException || exception is IOException)
            {
                Console.Error.WriteLine(exception.Message);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether a given string can be accepted as filesystem identifier, that is
        /// it is not empty and only contains valid filesystem characters.
        /// </summary>
        /// <param name="nameToCheck">
        /// The ASCII string to check. The string cannot contain filesystem metacharacters neither
        /// whitespace characters.
        /// </param>
        /// <param name="allowWhitespaceCharacters">whether to allow white space characters inside identifier.</param>
        /// <returns>
        /// <see langword="true" /> if the specified name is a useable filesystem identifier,
        /// otherwise <see langword="false" />.
        /// </returns>
        public static bool IsValidFileSystemIdentifier(string nameToCheck, bool allowWhitespaceCharacters)
        {
            var result = !string.IsNullOrWhiteSpace(nameToCheck);
            // A null name makes the first test false, and && short-circuits before Any is called,
            // so null is safe here.
            result = result && !nameToCheck.Any(InvalidFileSystemElements.Contains);

            if (!allowWhitespaceCharacters)
            {
                // Leading and trailing whitespace pass when whitespace is allowed, because only a
                // name made up entirely of whitespace is rejected.
                result = result && !nameToCheck.Any(char.IsWhiteSpace);
            }

            return result;
        }

        /// <summary>
        /// Determines whether a given string can be converted into a valid ASCII based
        /// filesystem identifier by removing the invalid characters.
        /// </summary>
        /// <param name="nameToCheck">
        /// The ASCII string to check. The string cannot contain filesystem metacharacters neither
        /// whitespace characters.
        /// </param>
        /// <returns>
        /// <see langword="true" /> if the specified name is a useable filesystem identifier,
        /// otherwise <see langword="false" />.
        /// </returns>
        public static bool IsValidASCIIFileSystemIdentifier(string nameToCheck)
        {
            // Only 7-bit ASCII passes. The '.' in InvalidASCIIChars also rejects any name that
            // contains an extension.
            var result = !string.IsNullOrWhiteSpace(nameToCheck) && !nameToCheck.Any(c => c > 127);

            if (result)
            {
                result = nameToCheck.IndexOfAny(FileSystemHelper.InvalidASCIIChars) < 0;
            }

            return result;
        }

        /// <summary>
        /// Determines whether a given string can be converted into a valid filesystem
        /// identifier by removing the invalid characters. If the specified name is
        /// empty or <see langword="null" />, the specified default name is returned. If
        /// the converted name equals with an empty string, the specified default
        /// name is returned.
        /// </summary>
        /// <param name="name">
        /// The string to convert into a valid filesystem identifier.
        /// </param>
        /// <param name="defaultName">
        /// The name which is returned if the specified string cannot be converted into a valid
        /// filesystem identifier.
        /// </param>
        /// <param name="allowWhiteSpaceChar">Whether or not to allow white space chars.</param>
        /// <returns>The converted identifier.</returns>
        public static string ConvertToValidFileSystemIdentifier(string name, string defaultName, bool allowWhiteSpaceChar)
        {
            // The default is validated even when name is usable, so a bad default always throws.
            if (!FileSystemHelper.IsValidFileSystemIdentifier(defaultName, allowWhiteSpaceChar))
            {
                throw new ArgumentException(Resources.FileSystemIdentifierInvalid, nameof(defaultName));
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                return defaultName;
            }

            // resultIndex follows the position in result, which shrinks as characters are removed.
            // For example, "a:b" removes index 1 and gives "ab".
            var result = new StringBuilder(name);
            var resultIndex = 0;
            foreach (var chartToCheck in name)
            {
                if (FileSystemHelper.InvalidFileSystemElements.Contains(chartToCheck) || (!allowWhiteSpaceChar && char.IsWhiteSpace(chartToCheck)))
                {
                    result = result.Remove(resultIndex, 1);
                }
                else
                {
                    resultIndex++;
                }
            }

            // Whitespace is checked again, because removing characters can leave only spaces when
            // they are allowed.
            return string.IsNullOrWhiteSpace(result.ToString()) ? defaultName : result.ToString();
        }

        /// <summary>
        /// Determines whether a given string can be converted into a valid filesystem identifier by
        /// removing the invalid filesystem characters. This method removes any non ASCII character
        /// from the specified name. If <paramref name="defaultName"/>, which contains the default name
        /// to use instead, is not a valid identifier an <see cref="ArgumentException"/> is thrown.
        /// </summary>
        /// <param name="name">
        /// The name to check. This parameter is allowed to be <see langword="null" />.
        /// </param>
        /// <param name="defaultName">
        /// The default name to use, if the specified name cannot be used directly. This
        /// parameter is not allowed to be <see langword="null" />.
        /// </param>
        /// <returns>
        /// If the specified name can be used as filesystem element name, the method returns the
        /// name with all invalid characters removed. If the result is an empty string or
        /// <paramref name="name"/> is <see langword="null" />, the method returns the specified default name instead.
        /// </returns>
        public static string ConvertToValidASCIIFileSystemIdentifier(string name, string defaultName)
        {
            if (!FileSystemHelper.IsValidASCIIFileSystemIdentifier(defaultName))
            {
                throw new ArgumentException(Resources.FileSystemIdentifierInvalid, nameof(defaultName));
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                return defaultName;
            }

            var currentCharNumber = 0;
            var result = new StringBuilder(name);
            foreach (var chartToCheck in name)
            {
                // Characters above 127 are removed one UTF-16 unit at a time, so each half of a
                // surrogate pair is dropped separately.
                if (chartToCheck > 127)
                {
                    result = result.Remove(currentCharNumber, 1);
                    continue;
                }

                // Spaces are kept here, unlike in ConvertToValidFileSystemIdentifier.
                if (FileSystemHelper.InvalidASCIIChars.Contains(chartToCheck))
                {
                    result = result.Remove(currentCharNumber, 1);
                }
                else
                {
                    currentCharNumber++;
                }
            }

            return string.IsNullOrWhiteSpace(result.ToString()) ? defaultName : result.ToString();
        }
    }
}
