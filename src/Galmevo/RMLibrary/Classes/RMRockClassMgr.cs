// The library of rock classes, kept for every user of the machine in ROCKS_FOLDER.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Adapa.WinForms;

namespace Galmevo.RMLibrary.Classes
{
    public class RMRockClass
    {
        public string Name { get; set; } = "";
        public double Density { get; set; }
        public double CompressiveStrength { get; set; }
        public double YoungsModulus { get; set; }
    }

    /// <summary>
    /// Holds one list of rock classes. It is read from LibraryFile when the manager is constructed
    /// and written back only by UpdateLibrary, so edits to RockClasses are lost unless
    /// UpdateLibrary is called.
    /// </summary>
    public class RMRockClassMgr
    {
        public const string ROCKS_FOLDER = "Rocks";

        public RMRockClassMgr()
        {
            // With no file, the list stays empty. An existing file replaces the list with its
            // deserialised content.
            if (File.Exists(LibraryFile))
            {
                using (var stream = File.OpenRead(LibraryFile))
                {
                    RockClasses = (List<RMRockClass>)new XmlSerializer(typeof(List<RMRockClass>)).Deserialize(stream);
                }
            }
        }

        public List<RMRockClass> RockClasses { get; } = new List<RMRockClass>();

        public static string LibraryFile
        {
            get { return Path.Combine(AppUtils.CheckMachineAppDataFolder(ROCKS_FOLDER), "RockClasses.xml"); }
        }

        public void UpdateLibrary()
        {
            // File.Create truncates an existing file, so the file ends up holding exactly the
            // current list.
            using (var stream = File.Create(LibraryFile))
            {
                new XmlSerializer(typeof(List<RMRockClass>)).Serialize(stream, RockClasses);
            }
        }

        // Moves rock files of earlier versions from the user's folder to the machine's, where it has none of that name.
        public static void MigrateToCommonAppFolder()
        {
            string oldFolder = Path.Combine(AppUtils.AppDataFolder(), ROCKS_FOLDER);
            string newFolder = AppUtils.CheckMachineAppDataFolder(ROCKS_FOLDER);
            // Comparing full paths skips the move when both names lead to the same folder.
            if (Directory.Exists(oldFolder) && Path.GetFullPath(oldFolder) != Path.GetFullPath(newFolder))
            {
                foreach (string file in Directory.GetFiles(oldFolder))
                {
                    // A file whose name already exists in the machine folder is not overwritten;
                    // the older copy stays where it was. Only files directly in the folder move,
                    // not subfolders.
                    if (!File.Exists(Path.Combine(newFolder, Path.GetFileName(file))))
                    {
                        File.Move(file, Path.Combine(newFolder, Path.GetFileName(file)));
                    }
                }
            }
        }
    }
}
