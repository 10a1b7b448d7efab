/*
 * xUnit tests for the directory and file wrappers, the file-name identifier helpers and the
 * extension-to-suffix mapping. The tests that touch the disk work inside a TempFolder that is
 * disposed at the end. They check that created files get their extension's suffix, that listings
 * can be filtered, that a failed write keeps earlier content, that Clear empties a target without
 * removing it, and that lock handling writes a lock file named after the current process id.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using torneTec.Veos.Libraries.VeosCore.FileSystem;
using Xunit;

namespace torneTec.Veos.Libraries.VeosCore.Tests
{
    using Extensions = torneTec.Veos.Libraries.VeosCore.FileSystem.Extensions;
    using FileAccess = torneTec.Veos.Libraries.VeosCore.FileSystem.FileAccess;

    public class FileSystemTests
    {
        [Fact]
        public void DirectoryCreatesListsAndDeletesFiles()
        {
            using (var folder = new TempFolder())
            {
                // The path does not exist yet, so Create must run before any file is added.
                var directory = new DirectoryAccess(Path.Combine(folder.Path, "work"));
                Assert.False(directory.Exists);
                directory.Create();

                // All three ways of creating a file follow the same naming rule: the extension
                // value is appended to the base name as a dotted suffix.
                var xml = directory.CreateFile("a", Extensions.xml);
                var ssd = FileAccessFactory.CreateSsd("b", directory);
                var vpu = FileAccessFactory.CreateVpu("c", directory);
                // A subdirectory is added so the test can show that ListFiles counts only the
                // three files while ListDirectories returns only sub.
                new DirectoryAccess("sub", directory).Create();

                Assert.Equal(new[] { "a.xml", "b.ssd", "c.vpu" }, new[] { xml.Name, ssd.Name, vpu.Name });
                Assert.True(ssd.Exists);
                Assert.Equal(directory.FullPath, ssd.Parent.FullPath);
                // The filter receives each file, and its Extension includes the leading dot.
                Assert.Equal(new[] { "b.ssd" }, directory.ListFiles(file => file.Extension == ".ssd").Select(file => file.Name));
                Assert.Equal(3, directory.ListFiles().Length);
                Assert.Equal("sub", Assert.Single(directory.ListDirectories()).Name);

                // A read-only file is left inside, and recursive Delete is still expected to
                // remove the whole directory.
                vpu.IsReadOnly = true;
                Assert.True(vpu.IsReadOnly);
                directory.Delete(true);
                Assert.False(directory.Exists);
            }
        }

        [Fact]
        public void ParentIsTheEnclosingDirectoryUpToTheRoot()
        {
            using (var folder = new TempFolder())
            {
                var x = Path.Combine(folder.Path, "x");

                // Parent strips the last path segment, so the parent of <temp>/x/sub is <temp>/x,
                // and neither directory has to exist.
                Assert.Equal(x, new DirectoryAccess(Path.Combine(x, "sub")).Parent.FullPath);
                Assert.Equal(x, DirectoryAccess.GetDirectoryAccess(x).FullPath);
                // Path.GetPathRoot gives the root of the temp path, which must report IsRoot,
                // while x below it must not.
                Assert.True(new DirectoryAccess(Path.GetPathRoot(folder.Path)).IsRoot);
                Assert.False(new DirectoryAccess(x).IsRoot);
            }
        }

        [Fact]
        public void WrittenContentReadsBackAndFailedWriteKeepsTheOldContent()
        {
            using (var folder = new TempFolder())
            {
                var file = new FileAccess(new DirectoryAccess(folder.Path), "data", Extensions.trc);
                file.WriteFile(new MemoryStream(Encoding.UTF8.GetBytes("old")));

                // Writing from a disposed stream throws, and reading back 'old' afterwards shows
                // that the existing content survived the failed write.
                var broken = new MemoryStream();
                broken.Dispose();
                Assert.Throws<ObjectDisposedException>(() => file.WriteFile(broken));

                using (var reader = new StreamReader(file.ReadFile()))
                {
                    Assert.Equal("old", reader.ReadToEnd());
                }
            }
        }

        [Fact]
        public void ClearEmptiesDirectoryAndFile()
        {
            using (var folder = new TempFolder())
            {
                var directory = new DirectoryAccess(folder.Path);
                // A nested directory, a top-level file and a file inside sub give Clear both files
                // and non-empty subfolders to remove.
                Directory.CreateDirectory(Path.Combine(folder.Path, "sub", "deeper"));
                folder.File("a.txt", "a");
                var file = new FileAccess(directory, Path.Combine("sub", "b.txt"));
                file.WriteFile(new MemoryStream(new byte[] { 1, 2 }));

                // A file Clear truncates the file to zero bytes. The file stays in place, because
                // FileInfo.Length would throw for a missing file.
                file.Clear();
                Assert.Equal(0, new FileInfo(file.FullPath).Length);

                // A directory Clear removes every entry, including sub and its child, but keeps
                // the folder itself.
                directory.Clear();
                Assert.Empty(Directory.EnumerateFileSystemEntries(folder.Path));
            }
        }

        [Fact]
        public void CreateIfNotExistsMakesTheDirectoryAndItsLockFile()
        {
            using (var folder = new TempFolder())
            {
                var nested = Path.Combine(folder.Path, "a", "b");
                DirectoryHelper.CreateIfNotExists(nested);
                Assert.True(Directory.Exists(nested));

                var plain = new DirectoryAccess(Path.Combine(folder.Path, "plain")).CreateIfNotExists();
                Assert.True(plain.Exists);

                var locked = new DirectoryAccess(Path.Combine(folder.Path, "locked"));
                Directory.CreateDirectory(locked.FullPath);
                var stale = folder.File(Path.Combine("locked", "stale.lock"), string.Empty);
                var other = folder.File(Path.Combine("locked", "keep.txt"), string.Empty);

                // The test expects the arguments true and false to write <process id>.lock, to
                // delete the stale .lock file and to leave keep.txt alone.
                locked.CreateIfNotExists(true, false);

                Assert.True(File.Exists(Path.Combine(locked.FullPath, Process.GetCurrentProcess().Id + ".lock")));
                Assert.False(File.Exists(stale));
                Assert.True(File.Exists(other));
            }
        }

        [Fact]
        public void IdentifierHelpersCheckAndCleanNames()
        {
            // The second argument decides whether spaces are allowed: 'a b' passes with true and
            // fails with false. A slash, or a name made only of a space, fails in either case.
            Assert.True(FileSystemHelper.IsValidFileSystemIdentifier("a b", true));
            Assert.False(FileSystemHelper.IsValidFileSystemIdentifier("a b", false));
            Assert.False(FileSystemHelper.IsValidFileSystemIdentifier("a/b", true));
            Assert.False(FileSystemHelper.IsValidFileSystemIdentifier(" ", true));
            Assert.True(FileSystemHelper.IsValidASCIIFileSystemIdentifier("name_1"));
            Assert.False(FileSystemHelper.IsValidASCIIFileSystemIdentifier("a.b"));
            Assert.False(FileSystemHelper.IsValidASCIIFileSystemIdentifier("\u00e4"));
            Assert.False(FileSystemHelper.IsValidASCIIFileSystemIdentifier("a*b"));

            // Invalid characters are dropped, not replaced: 'a/:b c' becomes 'ab c' when spaces
            // are allowed and 'abc' when they are not. Input that ends up empty, or null input,
            // yields the fallback.
            Assert.Equal("ab c", FileSystemHelper.ConvertToValidFileSystemIdentifier("a/:b c", "default", true));
            Assert.Equal("abc", FileSystemHelper.ConvertToValidFileSystemIdentifier("a/:b c", "default", false));
            Assert.Equal("default", FileSystemHelper.ConvertToValidFileSystemIdentifier("/ :", "default", false));
            Assert.Equal("default", FileSystemHelper.ConvertToValidFileSystemIdentifier(null, "default", false));
            // The ASCII conversion drops the non-ASCII letter, the dot and the semicolon but keeps
            // the space. Tab, '<', '|' and '?' are dropped as well.
            Assert.Equal("ab c", FileSystemHelper.ConvertToValidASCIIFileSystemIdentifier("\u00e4a.b; c", "default"));
            Assert.Equal("ab", FileSystemHelper.ConvertToValidASCIIFileSystemIdentifier("a<|?\tb", "default"));
            Assert.Equal("default", FileSystemHelper.ConvertToValidASCIIFileSystemIdentifier("\u00e4.", "default"));

            // The fallback is checked too, and an invalid fallback throws ArgumentException.
            Assert.Throws<ArgumentException>(() => FileSystemHelper.ConvertToValidFileSystemIdentifier("name", "bad/default", false));
            Assert.Throws<ArgumentException>(() => FileSystemHelper.ConvertToValidASCIIFileSystemIdentifier("name", "bad.default"));
        }

        [Fact]
        public void FilesystemExceptionsAndExtensionsAreRecognised()
        {
            Assert.True(FileSystemHelper.LogFilesystemAccessException(new DirectoryNotFoundException("missing")));
            Assert.True(FileSystemHelper.LogFilesystemAccessException(new UnauthorizedAccessException("denied")));
            Assert.False(FileSystemHelper.LogFilesystemAccessException(new InvalidOperationException()));

            Assert.Equal(".a2l", Extensions.a2l.ToFileExtension());
            // An enum value with no mapping throws instead of producing a suffix.
            Assert.Throws<ArgumentException>(() => ((Extensions)99).ToFileExtension());
        }
    }
}
