// Stand-in for the Windows Script Host shortcut objects (COM IWshRuntimeLibrary.WshShell, IWshShortcut), not the
// Windows component: the installer's desktop shortcut is saved as a freedesktop link file under the shortcut's name.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink.Replace('\\', Path.DirectorySeparatorChar));
        }
    }

    internal class WshShortcut : IWshShortcut
    {
        private readonly string _path;

        public WshShortcut(string path)
        {
            _path = path;
        }

        public string TargetPath { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, "[Desktop Entry]\nType=Link\nName=" + Path.GetFileNameWithoutExtension(_path) +
                "\nComment=" + Description + "\nURL=file://" + TargetPath.Replace('\\', Path.DirectorySeparatorChar) + "\nIcon=" + IconLocation.Replace('\\', Path.DirectorySeparatorChar) + "\n");
        }
    }
}
