// Stand-in for IWshRuntimeLibrary (Windows Script Host): the desktop folder and a shortcut that is
// saved as a desktop entry file pointing to its target.
using System;
using System.IO;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        public WshCollection SpecialFolders { get; } = new WshCollection();

        public object CreateShortcut(string caminho)
        {
            return new IWshShortcut(caminho);
        }
    }

    public class WshCollection
    {
        public object Item(object nome)
        {
            return Environment.GetFolderPath((Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), nome.ToString(), true));
        }
    }

    public class IWshShortcut
    {
        public IWshShortcut(string caminho)
        {
            FullName = caminho;
        }

        public string FullName { get; }
        public string Description { get; set; }
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FullName));
            File.WriteAllText(FullName, string.Format("[Desktop Entry]\nType=Application\nName={0}\nExec={1}\nPath={2}\n", Description, TargetPath, WorkingDirectory));
        }
    }
}
