// Stand-in for Microsoft.Xna.Framework.Storage (not in MonoGame): a small working replacement.
// A storage device is a folder on disk. Its root is the environment variable STORAGE_ROOT, or
// when that is unset or empty, "PlatformerSaves" under the user's local application data folder
// (~/.local/share on Linux). A container is the sub-folder root/name, created on open.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>A place to save: a folder on disk.</summary>
    public sealed class StorageDevice
    {
        readonly string root;

        internal StorageDevice(string root)
        {
            this.root = root;
        }

        /// <summary>The root folder from STORAGE_ROOT, or the default under local application data.</summary>
        internal static string RootFolder()
        {
            string root = Environment.GetEnvironmentVariable("STORAGE_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PlatformerSaves");
            }
            return Path.GetFullPath(root);
        }

        /// <summary>True while the root folder exists or can be created.</summary>
        public bool IsConnected
        {
            get
            {
                try
                {
                    Directory.CreateDirectory(root);
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
                catch (UnauthorizedAccessException)
                {
                    return false;
                }
            }
        }

        /// <summary>Free bytes, for this user, on the drive that holds the root folder.</summary>
        public long FreeSpace
        {
            get
            {
                Directory.CreateDirectory(root);
                return new DriveInfo(root).AvailableFreeSpace;
            }
        }

        /// <summary>Opens the container root/titleName, creating its folder.</summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string path = System.IO.Path.Combine(root, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    /// <summary>An open container: a folder for the game's files.</summary>
    public sealed class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        /// <summary>The container's folder.</summary>
        public string Path { get; private set; }

        /// <summary>Nothing is held open; files are closed by the caller.</summary>
        public void Dispose()
        {
        }
    }
}
