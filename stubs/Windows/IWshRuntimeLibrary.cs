// Stand-in for the COM type library of the Windows Script Host (wshom.ocx), which does not exist
// off Windows. Only the members FormConfig calls: a shortcut saved here is a file at its path
// holding the target path.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShell
    {
        object CreateShortcut(string pathLink);
    }

    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        void Save();
    }

    public class WshShellClass : IWshShell
    {
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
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

        public void Save()
        {
            File.WriteAllText(_path, TargetPath);
        }
    }
}
