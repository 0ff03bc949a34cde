// Stand-in for the PCLStorage package, which NuGet does not serve here.
// Folders and files on System.IO, under the user's local application data folder.
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Only two of the package's options exist here, with its numbers; there is no option to make a
    /// unique name or to fail on a clash.
    /// </summary>
    public enum CreationCollisionOption
    {
        ReplaceExisting = 1,
        OpenIfExists = 3
    }

    public interface IFile
    {
        Task WriteAllTextAsync(string contents);
        Task<string> ReadAllTextAsync();
    }

    public interface IFolder
    {
        string Path { get; }
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option);
        Task<IFolder> GetFolderAsync(string name);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option);
        Task<IFile> GetFileAsync(string name);
    }

    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        // The app's own folder, named after the program that runs.
        public IFolder LocalStorage
        {
            get
            {
                string app = (Assembly.GetEntryAssembly() ?? typeof(FileSystem).Assembly).GetName().Name;
                return new LocalFolder(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), app));
            }
        }
    }

    class LocalFolder : IFolder
    {
        public LocalFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// The work is done at once on the calling thread and a finished task returned, where the
        /// package moves file work off the main thread.
        /// </summary>
        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option)
        {
            string path = System.IO.Path.Combine(Path, desiredName);
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path))
                Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new LocalFolder(path));
        }

        public Task<IFolder> GetFolderAsync(string name)
        {
            string path = System.IO.Path.Combine(Path, name);
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException(path);
            return Task.FromResult<IFolder>(new LocalFolder(path));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option)
        {
            string path = System.IO.Path.Combine(Path, desiredName);
            if (option == CreationCollisionOption.ReplaceExisting || !File.Exists(path))
                File.WriteAllText(path, "");
            return Task.FromResult<IFile>(new LocalFile(path));
        }

        public Task<IFile> GetFileAsync(string name)
        {
            string path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
                throw new FileNotFoundException(path);
            return Task.FromResult<IFile>(new LocalFile(path));
        }
    }

    class LocalFile : IFile
    {
        public LocalFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Task WriteAllTextAsync(string contents)
        {
            File.WriteAllText(Path, contents);
            return Task.CompletedTask;
        }

        public Task<string> ReadAllTextAsync()
        {
            return Task.FromResult(File.ReadAllText(Path));
        }
    }
}
