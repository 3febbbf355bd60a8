/*
 * Adds a picture as an image overlay stretched over a world rectangle. Add picks a file and loads
 * the picture. It then takes a position from the GeoTIFF tags (GeoTIFF command only) or from a
 * world file, lets the user edit the four edges, and stores the overlay. The GeoTIFF subclass
 * reuses Add with geoTiff set.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // File > Import > Image overlay: lays a picture under the plan, stretched over the world rectangle its world file gives, or the one entered here.
    public class frmAddImageClassDlg : SPDialogBase
    {
        private readonly NumericUpDown _MinX;
        private readonly NumericUpDown _MinY;
        private readonly NumericUpDown _MaxX;
        private readonly NumericUpDown _MaxY;

        /// <summary>
        /// With no position found, the edges default to 0 through the pixel size, which gives one
        /// world unit per pixel from the origin; for example, an 800 x 600 picture spans X 0–800
        /// and Y 0–600.
        /// </summary>
        public frmAddImageClassDlg(string caption, string fileName, Size pixels, SPImageOverlays.ImageOverlay placed)
            : base(caption)
        {
            AddText(string.Format("{0}: {1} x {2} pixels{3}", Path.GetFileName(fileName), pixels.Width, pixels.Height, placed == null ? "; no position in the file." : "."));
            _MinX = AddNumber("West edge (X)", placed?.MinX ?? 0, -1.0e8, 1.0e8, 3);
            _MinY = AddNumber("South edge (Y)", placed?.MinY ?? 0, -1.0e8, 1.0e8, 3);
            _MaxX = AddNumber("East edge (X)", placed?.MaxX ?? pixels.Width, -1.0e8, 1.0e8, 3);
            _MaxY = AddNumber("North edge (Y)", placed?.MaxY ?? pixels.Height, -1.0e8, 1.0e8, 3);
            BtnOK.Text = "Add";
        }

        /// <summary>
        /// Returns false on a cancelled file pick, an unreadable picture, a cancelled dialog or a
        /// rectangle with no width or height. Returns true once the overlay is added and the views
        /// are refreshed.
        /// </summary>
        protected static bool Add(IWin32Window owner, SPBlast project, string caption, string filter, bool geoTiff)
        {
            if (project == null)
                return false;
            string fileName;
            using (OpenFileDialog open = new OpenFileDialog { Filter = filter })
            {
                if (open.ShowDialog(owner) != DialogResult.OK)
                    return false;
                fileName = open.FileName;
            }
            Image image = SPImageOverlays.ImageOf(fileName);
            if (image == null)
            {
                MessageBox.Show(owner, fileName + " is not a picture that can be read.", caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // GeoTIFF tags are tried first, and only for the GeoTIFF command. When they give
            // nothing, the world file next to the picture is used, read against the picture's
            // pixel size.
            SPImageOverlays.ImageOverlay placed = (geoTiff ? SPImageOverlays.FromGeoTiffTags(fileName, image) : null) ?? SPImageOverlays.FromWorldFile(fileName, image.Size);
            using (frmAddImageClassDlg dlg = new frmAddImageClassDlg(caption, fileName, image.Size, placed))
            {
                // An empty or inverted rectangle, such as a west edge of 100 and an east edge of
                // 100, ends the command without a message.
                if (!dlg.RunDialog(owner) || dlg._MaxX.Value <= dlg._MinX.Value || dlg._MaxY.Value <= dlg._MinY.Value)
                    return false;
                SPImageOverlays.Add(project, new SPImageOverlays.ImageOverlay
                {
                    FileName = fileName,
                    MinX = (double)dlg._MinX.Value,
                    MinY = (double)dlg._MinY.Value,
                    MaxX = (double)dlg._MaxX.Value,
                    MaxY = (double)dlg._MaxY.Value
                });
            }
            project.RefreshViews();
            return true;
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            return Add(owner, project, "Add image overlay", "Pictures (*.png;*.jpg;*.jpeg;*.bmp;*.tif;*.tiff)|*.png;*.jpg;*.jpeg;*.bmp;*.tif;*.tiff|All files (*.*)|*.*", false);
        }
    }

    // File > Import > GeoTIFF: lays a GeoTIFF under the plan at the position its tags (or world file) give.
    public class frmAddGeoTiffDlg : frmAddImageClassDlg
    {
        public frmAddGeoTiffDlg(string fileName, Size pixels, SPImageOverlays.ImageOverlay placed)
            : base("Add GeoTIFF", fileName, pixels, placed)
        {
        }

        /// <summary>
        /// new hides the base Execute, so the GeoTIFF command calls Add with geoTiff true and a
        /// TIFF-only filter.
        /// </summary>
        public static new bool Execute(IWin32Window owner, SPBlast project)
        {
            return Add(owner, project, "Add GeoTIFF", "GeoTIFF files (*.tif;*.tiff)|*.tif;*.tiff|All files (*.*)|*.*", true);
        }
    }
}
