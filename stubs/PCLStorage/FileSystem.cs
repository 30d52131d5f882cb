// Stand-in for PCLStorage: folders and files over System.IO; LocalStorage is the app's data folder (TALMELIX_DATA, else <temp>/talmelix).
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Only two of the collision options exist here; PCLStorage also has GenerateUniqueName and
    /// FailIfExists.
    /// </summary>
    public enum CreationCollisionOption { ReplaceExisting, OpenIfExists }

    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    public enum FileAccess { Read, ReadAndWrite }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
        Task<IFolder> GetFolderFromPathAsync(string path);
    }

    public interface IFolder
    {
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
        Task<IFile> GetFileAsync(string name);
    }

    public interface IFile
    {
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess);
        Task DeleteAsync();
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new DiskFileSystem();
    }

    internal class DiskFileSystem : IFileSystem
    {
        public IFolder LocalStorage => new DiskFolder(Directory.CreateDirectory(Environment.GetEnvironmentVariable("TALMELIX_DATA") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "talmelix")).FullName);

        public Task<IFolder> GetFolderFromPathAsync(string path) => Task.FromResult<IFolder>(Directory.Exists(path) ? new DiskFolder(path) : null);
    }

    internal class DiskFolder : IFolder
    {
        private readonly string _Path;

        internal DiskFolder(string path) => _Path = path;

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(_Path, desiredName);
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path)) Directory.Delete(path, true);
            return Task.FromResult<IFolder>(new DiskFolder(Directory.CreateDirectory(path).FullName));
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            var path = System.IO.Path.Combine(_Path, name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            var path = System.IO.Path.Combine(_Path, desiredName);
            if (option != CreationCollisionOption.OpenIfExists || !File.Exists(path)) File.Create(path).Dispose();
            return Task.FromResult<IFile>(new DiskFile(path));
        }

        public Task<IFile> GetFileAsync(string name)
        {
            var path = System.IO.Path.Combine(_Path, name);
            if (!File.Exists(path)) throw new FileNotFoundException($"'{path}' does not exist", path);
            return Task.FromResult<IFile>(new DiskFile(path));
        }
    }

    internal class DiskFile : IFile
    {
        internal DiskFile(string path) => Path = path;

        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess) => Task.FromResult<Stream>(fileAccess == FileAccess.Read
            ? File.OpenRead(Path)
            : File.Open(Path, FileMode.Open, System.IO.FileAccess.ReadWrite));

        public Task DeleteAsync()
        {
            if (!File.Exists(Path)) throw new FileNotFoundException($"'{Path}' does not exist", Path);
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }

    public static class FileExtensions
    {
        public static async Task<string> ReadAllTextAsync(this IFile file)
        {
            using (var reader = new StreamReader(await file.OpenAsync(FileAccess.Read)))
                return await reader.ReadToEndAsync();
        }

        public static async Task WriteAllTextAsync(this IFile file, string contents)
        {
            using (var stream = await file.OpenAsync(FileAccess.ReadAndWrite))
            {
                stream.SetLength(0);
                using (var writer = new StreamWriter(stream))
                    await writer.WriteAsync(contents);
            }
        }
    }
}
