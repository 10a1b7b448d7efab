namespace torneTec.Veos.Libraries.VeosCore.FileVerification
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    using torneTec.Veos.Libraries.VeosCore.Properties;

    /// <summary>
    /// Implements the verification of files by their hash values.
    /// </summary>
    public sealed class FileVerificationService : IFileVerificationService
    {
        #region CTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="FileVerificationService"/> class.
        /// </summary>
        /// <param name="hashType">
        /// The hash type.
        /// </param>
        private FileVerificationService(HashType hashType)
        {
            this.hashType = hashType;
        }

        /// <summary>
        /// Create an <see cref="IFileVerificationService"/> instance.
        /// </summary>
        /// <param name="hashType">
        /// The hash type.
        /// </param>
        /// <returns>
        /// The new instance.
        /// </returns>
        public static IFileVerificationService CreateNewFileVerificationService(HashType hashType)
        {
            // The hash type is fixed per instance, so hashes can only be compared between services
            // created with the same type.
            return new FileVerificationService(hashType);
        }
        #endregion

        /// <summary>
        /// Create the file hash.
        /// </summary>
        /// <param name="fileName">Path to an existing file.</param>
        /// <returns>
        /// The Base64 encoded string which represents the hash value of the file.
        /// </returns>
        public string CreateHashForFile(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(
                    string.Format(Resources.FileNotFound, fileName));
            }

            string returnValue;

            // The file is opened read-only but with the default sharing for read access, so a file
            // another process holds open for writing can make this throw.
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                switch (this.hashType)
                {
                    case HashType.SHA1:
                        using (HashAlgorithm alg = new SHA1CryptoServiceProvider())
                        {
                            var result = alg.ComputeHash(fileStream);
                            returnValue = Convert.ToBase64String(result);
                        }

                        break;
                    case HashType.SHA512:
                        using (HashAlgorithm alg = new SHA512CryptoServiceProvider())
                        {
                            var result = alg.ComputeHash(fileStream);
                            returnValue = Convert.ToBase64String(result);
                        }

                        break;
                    default:
                        // For any hash type other than SHA1 and SHA512, every file hashes to an
                        // empty string.
                        returnValue = string.Empty;
                        break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Compare the file hash, which is entered with the real.
        /// </summary>
        /// <param name="hashValue">Base64 encoded hash values.</param>
        /// <param name="fileName">Path to an existing file.</param>
        /// <returns>
        /// If the check succeed the function returns <see langword="true" />
        /// otherwise <see langword="false" />.
        /// </returns>
        public bool VerifyHashForFile(string hashValue, string fileName)
        {
            if (hashValue == null)
            {
                throw new ArgumentNullException(nameof(hashValue));
            }

            // This throws when the file is missing or the name is blank, rather than returning
            // false.
            var currentHash = this.CreateHashForFile(fileName);

            // Base64 text is compared exactly, so a hash encoded any other way, such as
            // hexadecimal, never matches.
            return string.Compare(
                       hashValue, 
                       currentHash, 
                       StringComparison.InvariantCulture) == 0;
        }

        #region fields

        /// <summary>
        /// Specifies which hash method will be use for verification.
        /// </summary>
        private readonly HashType hashType;

        #endregion
    }
}
