/*
 * File-system helpers that act only when needed; each first passes the path through
 * PathUtil.ConvertToCrossPlatformPath.
 */
using System.IO;
using Altetia.Core;

namespace Altetia.Util
{
    public static class FileUtil
    {
        public static bool CreateDirectoryIfNotExist(string path)
        {
            path = PathUtil.ConvertToCrossPlatformPath(path);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                // True only when the directory was created here; false if it already existed.
                return true;
            }

            return false;
        }

        public static string CreateFileIfNotExist(string path)
        {
            path = PathUtil.ConvertToCrossPlatformPath(path);

            if (!File.Exists(path))
            {
                // Missing parent directories are created first so File.Create can succeed.
                CreateDirectoryIfNotExist(Path.GetDirectoryName(path));

                FileStream file = File.Create(path);
                // The stream is closed at once, leaving an empty file with no handle held open.
                file.Close();
            }

            // Returns the converted path whether or not the file was new.
            return path;
        }

        public static void DeleteFileIfExists(string path)
        {
            path = PathUtil.ConvertToCrossPlatformPath(path);

            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static void DeleteDirectoryIfEmpty(string path)
        {
            path = PathUtil.ConvertToCrossPlatformPath(path);

            // Removed only when it holds neither files nor subdirectories, with a non-recursive
            // delete.
            if (Directory.Exists(path) && Directory.GetFiles(path).Length <= 0 && Directory.GetDirectories(path).Length <= 0)
            {
                Directory.Delete(path);
            }
        }
    }
}
