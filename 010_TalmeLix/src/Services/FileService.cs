/*
 * Static helpers that store, read, check and delete files through PCLStorage, in a talmeLix
 * subfolder of the cache directory unless the caller passes another folder. Each method resolves
 * that default folder on its own, creating it if absent, so no setup call is needed first.
 * ReadAllTextAsync and DeleteFileAsync call IsFileExistAsync before touching the file.
 * MoveFileForSharingAsync reads a file fully into memory with ReadStream and writes it through
 * SaveDataAsync into a folder chosen for the platform, returning the new path. Failures to resolve
 * a folder show up as null or false results rather than exceptions.
 */
using System.IO;
using System.Threading.Tasks;
using PCLStorage;
using Xamarin.Forms;

namespace TalmeLix.Services
{
    public static class FileService
    {
        /// <summary>
        /// Subfolder name used both under the cache directory and under the sharing destinations
        /// chosen in MoveFileForSharingAsync.
        /// </summary>
        private const string SubDirName = "talmeLix";

        public static async Task<bool> IsFileExistAsync(string fileName, IFolder rootFolder = null)
        {
            // With no root given, files live in a talmeLix subfolder of the cache directory,
            // created on first use; every method resolves this same default.
            var folder = rootFolder ?? await (await FileSystem.Current.GetFolderFromPathAsync(Xamarin.Essentials.FileSystem.CacheDirectory))
                ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);

            // Without a resolved folder there is nothing to check, so the name counts as absent.
            if (folder == null)
            {
                return false;
            }

            // Only a file result counts: if a folder with this name exists, the method still
            // returns false.
            var fileExistance = await folder.CheckExistsAsync(fileName);

            return fileExistance == ExistenceCheckResult.FileExists;
        }

        public static async Task<bool> IsFolderExistAsync(string folderName, IFolder rootFolder = null)
        {
            // A folder name resolves the same default root and is checked for a folder, not a file.
            var folder = rootFolder ?? await (await FileSystem.Current.GetFolderFromPathAsync(Xamarin.Essentials.FileSystem.CacheDirectory))
                ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);

            if (folder == null)
            {
                return false;
            }

            // The reverse of IsFileExistAsync: a file carrying this name returns false here.
            return await folder.CheckExistsAsync(folderName) == ExistenceCheckResult.FolderExists;
        }

        public static async Task<IFolder> CreateFolderAsync(string folderName, IFolder rootFolder = null)
        {
            var folder = rootFolder ?? await (await FileSystem.Current.GetFolderFromPathAsync(Xamarin.Essentials.FileSystem.CacheDirectory))
                ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);

            if (folder == null)
            {
                return null;
            }

            // ReplaceExisting means an existing folder with this name is replaced by a new one, so
            // its previous contents are not kept.
            var list = await folder.CreateFolderAsync(folderName, CreationCollisionOption.ReplaceExisting);

            return list;
        }

        public static async Task<IFile> CreateFileAsync(string fileName, IFolder rootFolder = null)
        {
            var folder = rootFolder ?? await (await FileSystem.Current.GetFolderFromPathAsync(Xamarin.Essentials.FileSystem.CacheDirectory))
                ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);

            // ReplaceExisting replaces any existing file with this name with a new empty one,
            // which is what lets WriteTextAllAsync overwrite rather than append.
            var file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);

            return file;
        }

        public static async Task<bool> WriteTextAllAsync(string fileName, string content, IFolder rootFolder = null)
        {
            // Goes through CreateFileAsync, so the old content is gone before the new text is
            // written; the method only returns true, and failures reach the caller as exceptions.
            var file = await CreateFileAsync(fileName, rootFolder);
            await file.WriteAllTextAsync(content);
            return true;
        }

        public static async Task<string> ReadAllTextAsync(string fileName, IFolder rootFolder = null)
        {
            // Checking first means a missing file yields null instead of GetFileAsync being called
            // on a name that is not there.
            if (await IsFileExistAsync(fileName, rootFolder))
            {
                // The folder is resolved again because IsFileExistAsync does not hand back the
                // folder it used.
                var folder = rootFolder ?? await (await FileSystem.Current.GetFolderFromPathAsync(Xamarin.Essentials.FileSystem.CacheDirectory))
                ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);

                if (folder == null)
                {
                    return null;
                }

                var file = await folder.GetFileAsync(fileName);
                return await file.ReadAllTextAsync();
            }

            return null;
        }

        /// <summary>
        /// Moves the file to a shared location where the receiving app can access it.
        /// </summary>
        /// <param name="rootFolderTo">What the path of the receiving folder is.</param>
        /// <param name="rootFolderFrom">A custom path for the original file.</param>
        public static async Task<string> MoveFileForSharingAsync(string fileName, string newFilename = null, IFolder rootFolderTo = null, IFolder rootFolderFrom = null)
        {
            // Read on every call, but used only when no destination folder is passed; a missing
            // service or property leaves this null.
            var publicStorage = DependencyService.Get<IFilePathService>()?.PublicExternalFolder;

            var fromFolder = rootFolderFrom
                ?? await (await FileSystem.Current.GetFolderFromPathAsync(Xamarin.Essentials.FileSystem.CacheDirectory))
                ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);

            var toFolder = rootFolderTo;

            if (toFolder == null)
            {
                // On Android with a reported public external path, the copy goes into a talmeLix
                // subfolder there; on other platforms, or when no path service is registered, it
                // falls back to the app's local storage.
                if (Xamarin.Forms.Device.RuntimePlatform == "Android" && !string.IsNullOrEmpty(publicStorage))
                {
                    toFolder = await (await FileSystem.Current.GetFolderFromPathAsync(publicStorage))
                    ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);
                }
                else
                {
                    toFolder = await FileSystem.Current.LocalStorage
                        ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);
                }
            }

            // Either side missing ends the operation with null and nothing is written.
            if (fromFolder == null || toFolder == null)
            {
                return null;
            }

            // Passing rootFolderFrom, which may be null, lets IsFileExistAsync fall back to the
            // same default folder that fromFolder resolved above.
            if (await IsFileExistAsync(fileName, rootFolderFrom))
            {
                var file = await fromFolder.GetFileAsync(fileName);
                using (var fromStream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                {
                    // The whole file is read into memory, then SaveDataAsync replaces any file of
                    // the target name in toFolder; the source file is left in place, and the
                    // returned string is the path of the copy.
                    var saved = await SaveDataAsync(ReadStream(fromStream), newFilename ?? fileName, toFolder);
                    return saved;
                }
            }

            return null;
        }

        /// <summary>
        /// Platform code supplies these paths through DependencyService; only PublicExternalFolder
        /// is read in this class.
        /// </summary>
        public interface IFilePathService
        {
            string PublicExternalFolder { get; }
            string PrivateExternalFolder { get; }
        }

        public static async Task<bool> DeleteFileAsync(string fileName, IFolder rootFolder = null)
        {
            // Returns true only when the file existed and DeleteAsync finished; a missing name
            // returns false without error.
            if (await IsFileExistAsync(fileName, rootFolder))
            {
                var folder = rootFolder ?? await (await FileSystem.Current.GetFolderFromPathAsync(Xamarin.Essentials.FileSystem.CacheDirectory))
                ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);

                if (folder == null)
                {
                    return false;
                }

                var file = await folder.GetFileAsync(fileName);
                await file.DeleteAsync();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves the data to a specified file.
        /// </summary>
        /// <param name="data">The data that you want saved.</param>
        /// <param name="fileName">The file where to store the data at.</param>
        public static async Task<string> SaveDataAsync(byte[] data, string fileName, IFolder rootFolder = null)
        {
            var folder = rootFolder ?? await (await FileSystem.Current.GetFolderFromPathAsync(Xamarin.Essentials.FileSystem.CacheDirectory))
                ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);

            if (folder == null)
            {
                return null;
            }

            // Any existing file is replaced before writing; a zero-length array leaves an empty
            // file.
            var file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
            using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
            {
                // The whole array is written in one call; a null array throws at data.Length after
                // the empty file has already been created.
                stream.Write(data, 0, data.Length);
            }

            // The full path of the written file, which MoveFileForSharingAsync passes back to its
            // caller.
            return file.Path;
        }

        /// <summary>
        /// Reads a specified file.
        /// </summary>
        /// <param name="fileName">The file where the data was saved in.</param>
        public static async Task<byte[]> LoadDataAsync(string fileName, IFolder rootFolder = null)
        {
            var folder = rootFolder ?? await (await FileSystem.Current.GetFolderFromPathAsync(Xamarin.Essentials.FileSystem.CacheDirectory))
                ?.CreateFolderAsync(SubDirName, CreationCollisionOption.OpenIfExists);

            if (folder == null)
            {
                return null;
            }

            // Unlike ReadAllTextAsync, there is no existence check before GetFileAsync is called.
            var file = await folder.GetFileAsync(fileName);

            using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
            {
                // The buffer is sized from the stream length, so a 5,000-byte file gives a
                // 5,000-byte array; the length is cast to int because Read takes an int count.
                long length = stream.Length;
                byte[] result = new byte[length];
                stream.Read(result, 0, (int)length);
                return result;
            }
        }

        /// <summary>
        /// Copies a stream of unknown length by reading 16,384-byte chunks until Read returns 0: a
        /// 40,000-byte stream gives reads of 16,384, 16,384 and 7,232 bytes, then 0, and ToArray
        /// returns exactly 40,000 bytes.
        /// </summary>
        private static byte[] ReadStream(Stream input)
        {
            byte[] buffer = new byte[16384];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    // Only the count actually read is written, so a short final chunk adds no
                    // stale bytes from the previous pass.
                    ms.Write(buffer, 0, read);
                }

                return ms.ToArray();
            }
        }
    }
}
