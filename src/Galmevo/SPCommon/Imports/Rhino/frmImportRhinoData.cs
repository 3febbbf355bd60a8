using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Galmevo.EVLibrary;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Imports.Rhino
{
    // File > Import > Rhino data: checks a Rhino model file (.3dm) and imports its mesh from the OBJ export saved beside it (same name, .obj) as a surface.
    public class frmImportRhinoData : SPDialogBase
    {
        private readonly TextBox _Name;

        public frmImportRhinoData(RhinoData data, string objFile, EVDelaunay mesh)
            : base("Import Rhino data")
        {
            AddText(string.Format(CultureInfo.CurrentCulture, "{0}: Rhino model, version {1}.", Path.GetFileName(data.FileName), data.Version));
            if (mesh == null)
            {
                AddText("The model's mesh is read from its OBJ export, " + Path.GetFileName(objFile) + ", which was not found. Export the model from Rhino as OBJ beside the .3dm file.");
                BtnOK.Enabled = false;
            }
            else
            {
                AddText(string.Format(CultureInfo.CurrentCulture, "{0}: {1} points, {2} triangles.", Path.GetFileName(objFile), mesh.Points.Count, mesh.Triangles.Count));
            }
            _Name = AddTextBox("Surface name", Path.GetFileNameWithoutExtension(data.FileName));
            BtnOK.Text = "Import";
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            using (OpenFileDialog open = new OpenFileDialog { Filter = "Rhino models (*.3dm)|*.3dm|All files (*.*)|*.*" })
                return open.ShowDialog(owner) == DialogResult.OK && Execute(owner, project, open.FileName);
        }

        public static bool Execute(IWin32Window owner, SPBlast project, string fileName)
        {
            if (project == null)
                return false;
            RhinoData data = RhinoData.FromFile(fileName);
            if (data == null)
            {
                MessageBox.Show(owner, fileName + " is not a Rhino model.", "Import Rhino data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            string objFile = Path.ChangeExtension(fileName, ".obj");
            EVDelaunay mesh = File.Exists(objFile) ? ObjMeshFile.Read(objFile, true) : null;
            using (frmImportRhinoData dlg = new frmImportRhinoData(data, objFile, mesh))
            {
                if (!dlg.RunDialog(owner) || mesh == null)
                    return false;
                SPSurfaceClass surface = new SPSurfaceClass(project.LayerManager.LayerByID(SPBaseBlast.LAYER_SURFACES)) { Delaunay = mesh, Name = dlg._Name.Text };
                project.UndoManager.BeginTransaction("Import Rhino data");
                project.AddEntity(surface);
                project.UndoManager.MarkForAddUndo(surface);
                project.UndoManager.CommitTransaction();
                return true;
            }
        }
    }
}
