/*
 * Reads an OBJ mesh, shows its size with a name and axis-swap choice, and adds it to the surfaces
 * layer in one undo step. Import holds the whole flow and takes the caption, the default swap and
 * the actual-data flag as parameters, so callers can reuse it with other settings. Execute uses it
 * for a non-actual surface without swapping.
 */
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Galmevo.EVLibrary;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Imports.OBJ
{
    // File > Import > OBJ file: reads a mesh as a surface of the project.
    public class frmImportObjFile : SPDialogBase
    {
        protected readonly TextBox NameBox;
        protected readonly CheckBox SwapYZ;

        public frmImportObjFile(string caption, string fileName, EVDelaunay mesh, bool swapDefault)
            : base(caption)
        {
            AddText(string.Format(CultureInfo.CurrentCulture, "{0}: {1} points, {2} triangles.", fileName, mesh.Points.Count, mesh.Triangles.Count));
            NameBox = AddTextBox("Surface name", Path.GetFileNameWithoutExtension(fileName));
            SwapYZ = AddCheck("Y is up in the file (swap Y and Z)", swapDefault);
            BtnOK.Text = "Import";
            // OK stays disabled for a mesh without triangles.
            BtnOK.Enabled = mesh.Triangles.Count > 0;
        }

        protected static bool Import(IWin32Window owner, SPBlast project, string caption, bool swapDefault, bool actualData)
        {
            if (project == null)
                return false;
            string fileName;
            using (OpenFileDialog open = new OpenFileDialog { Filter = "OBJ files (*.obj)|*.obj|All files (*.*)|*.*" })
            {
                if (open.ShowDialog(owner) != DialogResult.OK)
                    return false;
                fileName = open.FileName;
            }
            // The file is read once with the default swap so the dialog can show its point and
            // triangle counts; a file without faces stops here with a warning.
            EVDelaunay mesh = ObjMeshFile.Read(fileName, swapDefault);
            if (mesh.Triangles.Count == 0)
            {
                MessageBox.Show(owner, Path.GetFileName(fileName) + " holds no faces.", caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            using (frmImportObjFile dlg = new frmImportObjFile(caption, fileName, mesh, swapDefault))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                // A changed swap choice means the file is read again, because the mesh was built
                // with the other axis order.
                if (dlg.SwapYZ.Checked != swapDefault)
                    mesh = ObjMeshFile.Read(fileName, dlg.SwapYZ.Checked);
                // The surface is named from the text box as the user left it, even if that is
                // empty.
                SPSurfaceClass surface = new SPSurfaceClass(project.LayerManager.LayerByID(SPBaseBlast.LAYER_SURFACES))
                {
                    Delaunay = mesh,
                    Name = dlg.NameBox.Text,
                    ActualData = actualData
                };
                // Adding and marking share one transaction, so a single undo removes the surface.
                project.UndoManager.BeginTransaction(caption);
                project.AddEntity(surface);
                project.UndoManager.MarkForAddUndo(surface);
                project.UndoManager.CommitTransaction();
                project.SetModified();
                project.RefreshViews();
                return true;
            }
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            return Import(owner, project, "Import OBJ file", false, false);
        }
    }
}
