/*
 * Tests for the file hash service. For SHA-1 and SHA-512 the returned string must equal the Base64
 * of the framework's own digest of the file's bytes. It must verify against the unchanged file and
 * fail once a single character is appended. Hashing a path that does not exist must throw
 * FileNotFoundException.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using torneTec.Veos.Libraries.VeosCore.FileVerification;
using Xunit;

namespace torneTec.Veos.Libraries.VeosCore.Tests
{
    public class FileVerificationTests
    {
        [Theory]
        [InlineData(HashType.SHA1)]
        [InlineData(HashType.SHA512)]
        public void HashIsTheBase64OfTheFileHashAndVerifiesOnlyUnchangedFiles(HashType hashType)
        {
            using (var folder = new TempFolder())
            {
                var path = folder.File("data.bin", "content");
                var service = FileVerificationService.CreateNewFileVerificationService(hashType);
                var bytes = File.ReadAllBytes(path);
                // The reference digest is computed independently with the static HashData helpers.
                var expected = Convert.ToBase64String(hashType == HashType.SHA1 ? SHA1.HashData(bytes) : SHA512.HashData(bytes));

                var hash = service.CreateHashForFile(path);

                Assert.Equal(expected, hash);
                Assert.True(service.VerifyHashForFile(hash, path));
                File.AppendAllText(path, "!");
                Assert.False(service.VerifyHashForFile(hash, path));
            }
        }

        [Fact]
        public void MissingFileThrows()
        {
            var service = FileVerificationService.CreateNewFileVerificationService(HashType.SHA1);

            // A fresh GUID file name gives a path that does not exist.
            Assert.Throws<FileNotFoundException>(() => service.CreateHashForFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin")));
        }
    }
}
