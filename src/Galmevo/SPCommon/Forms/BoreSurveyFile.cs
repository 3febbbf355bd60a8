/*
 * Reads borehole survey stations from a delimited text file, grouped by hole ID and sorted by
 * depth. Apply then moves each matched hole's toe to the end point reached by walking from the
 * collar along the surveyed directions. Read builds the dictionary that Apply consumes, and
 * EndPoint does the arithmetic for each hole.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Borehole surveys as delimited text: "hole ID, depth, azimuth, inclination" lines (degrees; inclination from vertical), turned into the hole's drilled toe by adding up each interval along the direction measured at its bottom.
    public static class BoreSurveyFile
    {
        public static Dictionary<string, List<double[]>> Read(string fileName, int skipLines)
        {
            Dictionary<string, List<double[]>> surveys = new Dictionary<string, List<double[]>>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadLines(fileName).Skip(skipLines))
            {
                // Comma, semicolon and tab all separate fields. A line is skipped if it has fewer
                // than four fields, or if its depth, azimuth or inclination is not an
                // invariant-culture number, as in a header line.
                string[] f = line.Split(new[] { ',', ';', '\t' });
                if (f.Length < 4)
                    continue;
                double depth, azimuth, inclination;
                if (!double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out depth)
                    || !double.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out azimuth)
                    || !double.TryParse(f[3], NumberStyles.Float, CultureInfo.InvariantCulture, out inclination))
                    continue;
                // IDs are trimmed of spaces and quotes and compared without case, so "H1" and "h1"
                // fill the same list.
                string id = f[0].Trim().Trim('"');
                if (!surveys.ContainsKey(id))
                    surveys[id] = new List<double[]>();
                surveys[id].Add(new[] { depth, azimuth, inclination });
            }
            foreach (List<double[]> stations in surveys.Values)
                stations.Sort((a, b) => a[0].CompareTo(b[0]));
            return surveys;
        }

        public static T3DVector EndPoint(T3DVector collar, List<double[]> stations)
        {
            double x = collar.X, y = collar.Y, z = collar.Z, previous = 0.0;
            foreach (double[] s in stations)
            {
                // Each interval runs from the previous station's depth and follows the direction
                // measured at its own bottom. For collar Z 100 and stations (10, 90, 0) and (20,
                // 90, 30), the first interval lowers Z to 90. The second adds 10·sin30·sin90 = 5
                // to X and lowers Z by 10·cos30 ≈ 8.66, ending at (5, 0, 81.34). An empty list
                // returns the collar.
                double length = s[0] - previous;
                double a = s[1] * Math.PI / 180.0, i = s[2] * Math.PI / 180.0;
                x += length * Math.Sin(i) * Math.Sin(a);
                y += length * Math.Sin(i) * Math.Cos(a);
                z -= length * Math.Cos(i);
                previous = s[0];
            }
            return new T3DVector(x, y, z);
        }

        public static int Apply(SPBlast project, Dictionary<string, List<double[]>> surveys, string description)
        {
            int count = 0;
            // All toe changes form one undo step. Holes the project lacks, or with no stations,
            // are skipped, and the project is marked modified only when at least one toe moved.
            project.UndoManager.BeginTransaction(description);
            foreach (KeyValuePair<string, List<double[]>> survey in surveys)
            {
                BaseHole hole = project.FindHoleByID(survey.Key);
                if (hole == null || survey.Value.Count == 0)
                    continue;
                project.UndoManager.MarkForEditUndo(hole);
                hole.Toe = EndPoint(hole.Coords, survey.Value);
                hole.InvalidateDisplay();
                count++;
            }
            project.UndoManager.CommitTransaction();
            if (count > 0)
            {
                project.SetModified();
                project.RefreshViews();
            }
            return count;
        }
    }
}
