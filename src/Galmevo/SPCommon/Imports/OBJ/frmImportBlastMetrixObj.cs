using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Imports.OBJ
{
    // File > Import > BlastMetrix OBJ: a photogrammetry model of the face (Y up in the file), kept as a surveyed surface.
    public class frmImportBlastMetrixObj : frmImportObjFile
    {
        public frmImportBlastMetrixObj(string fileName, EVDelaunay mesh)
            : base("Import BlastMetrix model", fileName, mesh, true)
        {
        }

        public static new bool Execute(IWin32Window owner, SPBlast project)
        {
            return Import(owner, project, "Import BlastMetrix model", true, true);
        }
    }
}
