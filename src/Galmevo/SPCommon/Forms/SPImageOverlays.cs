/*
 * Loads each project's overlay list on first request from an XML file named after the blast GUID
 * and caches it for the rest of the run. Add appends to that cached list and rewrites the whole
 * file. Images are cached by file name, ignoring case, and a failed read is cached as null so a
 * bad file is not tried again. An overlay's rectangle comes either from a world file beside the
 * image or from the image's GeoTIFF tags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Adapa.WinForms;

namespace Galmevo.SPCommon.Forms
{
    // The pictures laid under a project's plan (aerial photos, GeoTIFFs): each an image file stretched over a world rectangle. They are kept per project (by the blast's ID) in the user's ImageOverlays folder.
    public static class SPImageOverlays
    {
        /// <summary>
        /// The file name and world bounds of one image; the From methods always build it with MinX
        /// ≤ MaxX and MinY ≤ MaxY.
        /// </summary>
        public class ImageOverlay
        {
            public string FileName;
            public double MinX, MinY, MaxX, MaxY;
        }

        private static readonly Dictionary<string, Image> _Images = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// For returns the cached list itself, so a change a caller makes is seen by every later
        /// caller, but it reaches the file only when Add saves.
        /// </summary>
        private static readonly Dictionary<Guid, List<ImageOverlay>> _Overlays = new Dictionary<Guid, List<ImageOverlay>>();

        private static string FileOf(SPBaseBlast project)
        {
            // The file is the GUID in hyphenated "D" form plus ".xml", inside the ImageOverlays
            // subfolder.
            return Path.Combine(AppUtils.GetAppDataSubfolder("ImageOverlays"), project.BlastHeader.Guid.ToString("D") + ".xml");
        }

        public static List<ImageOverlay> For(SPBaseBlast project)
        {
            // A null project gets a new empty list that is not cached.
            if (project == null)
                return new List<ImageOverlay>();
            List<ImageOverlay> overlays;
            if (!_Overlays.TryGetValue(project.BlastHeader.Guid, out overlays))
            {
                overlays = Read(FileOf(project));
                _Overlays[project.BlastHeader.Guid] = overlays;
            }
            return overlays;
        }

        private static List<ImageOverlay> Read(string file)
        {
            if (!File.Exists(file))
                return new List<ImageOverlay>();
            try
            {
                // A missing coordinate attribute throws ArgumentNullException on the cast to
                // double, and a bad number throws FormatException. These errors and malformed XML
                // are logged and give an empty list, which For caches; a later Add then rewrites
                // the file from that list.
                return XElement.Load(file).Elements("Image").Select(e => new ImageOverlay
                {
                    FileName = (string)e.Attribute("File"),
                    MinX = (double)e.Attribute("MinX"),
                    MinY = (double)e.Attribute("MinY"),
                    MaxX = (double)e.Attribute("MaxX"),
                    MaxY = (double)e.Attribute("MaxY")
                }).ToList();
            }
            catch (Exception ex) when (ex is System.Xml.XmlException || ex is FormatException || ex is ArgumentNullException)
            {
                AppUtils.LogError("Image overlays not read: " + file + ": " + ex.Message);
                return new List<ImageOverlay>();
            }
        }

        public static void Add(SPBaseBlast project, ImageOverlay overlay)
        {
            List<ImageOverlay> overlays = For(project);
            overlays.Add(overlay);
            // Saves every overlay of the project, not just the new one, replacing the file.
            new XElement("ImageOverlays", overlays.Select(o => new XElement("Image", new XAttribute("File", o.FileName),
                new XAttribute("MinX", o.MinX), new XAttribute("MinY", o.MinY), new XAttribute("MaxX", o.MaxX), new XAttribute("MaxY", o.MaxY)))).Save(FileOf(project));
        }

        public static Image ImageOf(string fileName)
        {
            Image image;
            if (_Images.TryGetValue(fileName, out image))
                return image;
            try
            {
                // The loaded image is copied into a new Bitmap and then disposed, so the file is
                // not kept open while the image is in use.
                using (Image file = Image.FromFile(fileName))
                    image = new Bitmap(file);
            }
            catch (Exception ex) when (ex is IOException || ex is OutOfMemoryException || ex is ArgumentException)
            {
                AppUtils.LogError("Image not read: " + fileName + ": " + ex.Message);
                image = null;
            }
            // A failed read is stored as null, so callers must handle null, and the file is not
            // read again during this run.
            _Images[fileName] = image;
            return image;
        }

        public static ImageOverlay FromWorldFile(string imageFile, Size pixels)
        {
            // Tries world-file extensions in order: first letter, last letter and "w", then the
            // full extension and "w", then "wld". For example, photo.tif tries tfw, tifw and wld;
            // an extension shorter than two letters tries only wld.
            string ext = Path.GetExtension(imageFile).TrimStart('.');
            string[] candidates = ext.Length >= 2
                ? new[] { ext.Substring(0, 1) + ext.Substring(ext.Length - 1) + "w", ext + "w", "wld" }
                : new[] { "wld" };
            foreach (string candidate in candidates)
            {
                string world = Path.ChangeExtension(imageFile, candidate);
                if (!File.Exists(world))
                    continue;
                double[] v = File.ReadAllLines(world).Where(l => l.Trim().Length > 0).Take(6)
                    .Select(l => double.Parse(l.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
                if (v.Length < 6)
                    continue;
                // Moves half a pixel from the first pixel's centre to its corner. For example,
                // with a pixel size of 0.5 and -0.5, a first centre of (1000.25, 2000.25) and an
                // image of 200 × 100 px, the corners are x 1000 to 1100 and y 2000.5 to 1950.5,
                // and Min and Max put them in order.
                double x0 = v[4] - v[0] / 2.0, y0 = v[5] - v[3] / 2.0;
                double x1 = x0 + v[0] * pixels.Width, y1 = y0 + v[3] * pixels.Height;
                return new ImageOverlay { FileName = imageFile, MinX = Math.Min(x0, x1), MaxX = Math.Max(x0, x1), MinY = Math.Min(y0, y1), MaxY = Math.Max(y0, y1) };
            }
            // Returns null when no candidate file exists or none has six values.
            return null;
        }

        public static ImageOverlay FromGeoTiffTags(string imageFile, Image image)
        {
            double[] scale, tie;
            // Tiff.Open can return null, which the ?. calls and using allow for; each tag's array
            // is read from the value at index 1.
            using (BitMiracle.LibTiff.Classic.Tiff tiff = BitMiracle.LibTiff.Classic.Tiff.Open(imageFile, "r"))
            {
                BitMiracle.LibTiff.Classic.FieldValue[] s = tiff?.GetField(BitMiracle.LibTiff.Classic.TiffTag.GEOTIFF_MODELPIXELSCALETAG), t = tiff?.GetField(BitMiracle.LibTiff.Classic.TiffTag.GEOTIFF_MODELTIEPOINTTAG);
                scale = s == null ? null : s[1].ToDoubleArray();
                tie = t == null ? null : t[1].ToDoubleArray();
            }
            if (scale == null || tie == null || scale.Length < 2 || tie.Length < 6)
                return null;
            // The pixel scale gives sx and sy, and the tiepoint maps raster point (i, j) to world
            // point (x, y).
            double sx = scale[0], sy = scale[1], i = tie[0], j = tie[1], x = tie[3], y = tie[4];
            // Raster rows grow downward while world Y grows upward, so the top edge is y + j·sy.
            // For example, a tiepoint (0, 0) → (500, 800) with scale 2 on a 100 × 50 image gives x
            // 500 to 700 and y 700 to 800.
            double left = x - i * sx, top = y + j * sy;
            return new ImageOverlay { FileName = imageFile, MinX = left, MaxX = left + sx * image.Width, MaxY = top, MinY = top - sy * image.Height };
        }
    }
}
