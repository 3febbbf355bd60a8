/*
 * Builds a triangulated surface from an OBJ mesh. Vertex and face lines are collected in one pass,
 * faces are fanned into triangles, and triangles that point outside the vertex list are dropped
 * before the lists are handed to EVDelaunay. Other line types, including "vt" and "vn", are
 * ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Wavefront OBJ meshes: "v x y z" vertices and "f a b c ..." faces (1-based, "a/t/n" forms allowed, polygons fanned into triangles).
    public static class ObjMeshFile
    {
        public static EVDelaunay Read(string fileName, bool swapYZ)
        {
            List<T3DVector> points = new List<T3DVector>();
            List<int[]> triangles = new List<int[]>();
            foreach (string raw in File.ReadLines(fileName))
            {
                string line = raw.Trim();
                if (line.StartsWith("v ", StringComparison.Ordinal))
                {
                    string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    double x, y, z;
                    if (f.Length >= 4 && double.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                        && double.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                        && double.TryParse(f[3], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
                        points.Add(swapYZ ? new T3DVector(x, -z, y) : new T3DVector(x, y, z));
                }
                else if (line.StartsWith("f ", StringComparison.Ordinal))
                {
                    List<int> corners = new List<int>();
                    foreach (string part in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Skip(1))
                    {
                        int index;
                        if (int.TryParse(part.Split('/')[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                            corners.Add(index < 0 ? points.Count + index : index - 1);
                    }
                    // A face a b c d becomes (a, b, c) and (a, c, d); faces with fewer than three
                    // corners add nothing.
                    for (int i = 1; i + 1 < corners.Count; i++)
                        triangles.Add(new[] { corners[0], corners[i], corners[i + 1] });
                }
            }
            // Range checks wait until every vertex is read, so a face may refer to a vertex listed
            // after it.
            triangles.RemoveAll(t => t.Any(i => i < 0 || i >= points.Count));
            return new EVDelaunay(points, triangles);
        }
    }
}
