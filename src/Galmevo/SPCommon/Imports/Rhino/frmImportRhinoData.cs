/*
 * Shows the point and triangle counts of a chosen data file, lets the user name the surface, and
 * on confirmation adds it to the project as one undoable step. The overload without a file opens a
 * file picker and passes the chosen path to the file overload. That overload reads the points and
 * triangulates them before the dialog opens, so the counts shown are real. It builds the surface
 * only after the user accepts.
 */
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Galmevo.EVLibrary;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Imports.Rhino
{
    // File > Import > Rhino data (also a dropped .xml): reads the file's points and adds the surface triangulated through them.
    public class frmImportRhinoData : SPDialogBase
    {
        /// <summary>
        /// Prefilled with the file name without its extension; its text becomes the surface name.
        /// </summary>
        private readonly TextBox _Name;

        public frmImportRhinoData(RhinoData data, EVDelaunay mesh)
            : base("Import Rhino data")
        {
            AddText(string.Format(CultureInfo.CurrentCulture, "{0}: {1} points, {2} triangles.", Path.GetFileName(data.FileName), mesh.Points.Count, mesh.Triangles.Count));
            _Name = AddTextBox("Surface name", Path.GetFileNameWithoutExtension(data.FileName));
            BtnOK.Text = "Import";
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            using (OpenFileDialog open = new OpenFileDialog { Filter = "Rhino data (*.xml)|*.xml|All files (*.*)|*.*" })
                return open.ShowDialog(owner) == DialogResult.OK && Execute(owner, project, open.FileName);
        }

        public static bool Execute(IWin32Window owner, SPBlast project, string fileName)
        {
            if (project == null)
                return false;
            RhinoData data = RhinoData.FromFile(fileName);
            if (data == null)
            {
                MessageBox.Show(owner, fileName + " holds no Rhino data points.", "Import Rhino data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Triangulated once here; the same mesh feeds the counts shown in the dialog and the
            // surface that is added.
            EVDelaunay mesh = new EVDelaunay(data.Points);
            using (frmImportRhinoData dlg = new frmImportRhinoData(data, mesh))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                SPSurfaceClass surface = new SPSurfaceClass(project.LayerManager.LayerByID(SPBaseBlast.LAYER_SURFACES)) { Delaunay = mesh, Name = dlg._Name.Text };
                // Begin, add, mark and commit run in this order so that one undo removes the whole
                // surface.
                project.UndoManager.BeginTransaction("Import Rhino data");
                project.AddEntity(surface);
                project.UndoManager.MarkForAddUndo(surface);
                project.UndoManager.CommitTransaction();
                return true;
            }
        }
    }
}
