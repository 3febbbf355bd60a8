// Reading LAS lidar point files (as a point cloud surface) and electronic timing plans (.ikn) into the open project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.SPCommon;

namespace Galmevo.EVLibrary.FileImport3D
{
	public static class SPImportLasFile
	{
		/// <summary>
		/// Reads only the header values it needs, then samples point records at an even stride so
		/// that roughly maxPoints points come back. From each record it reads just the first three
		/// 32-bit integers and converts each one as raw * scale + offset for its axis.
		/// </summary>
		public static List<T3DVector> ReadPoints(string fileName, int maxPoints)
		{
			using (var r = new BinaryReader(File.OpenRead(fileName)))
			{
				if (new string(r.ReadChars(4)) != "LASF")
					throw new InvalidDataException("Not a LAS file: " + Path.GetFileName(fileName));
				// The header values read at fixed offsets are the byte position of the first point
				// record, the record length and the point count. The X, Y and Z scales and the X,
				// Y and Z offsets are read from offset 131.
				r.BaseStream.Seek(96, SeekOrigin.Begin);
				uint offsetToPoints = r.ReadUInt32();
				r.ReadUInt32();
				byte format = (byte)(r.ReadByte() & 0x3F);
				ushort recordLength = r.ReadUInt16();
				uint count = r.ReadUInt32();
				r.BaseStream.Seek(131, SeekOrigin.Begin);
				double sx = r.ReadDouble(), sy = r.ReadDouble(), sz = r.ReadDouble();
				double ox = r.ReadDouble(), oy = r.ReadDouble(), oz = r.ReadDouble();
				// When the 32-bit count is zero and the file is long enough, a 64-bit count
				// further in the header is used instead.
				if (count == 0 && r.BaseStream.Length >= 255)
				{
					r.BaseStream.Seek(247, SeekOrigin.Begin);
					count = (uint)r.ReadUInt64();
				}
				// Integer division sets the stride. 1,000,000 points with maxPoints 200,000 give
				// step 5 and 200,000 points; 450,000 points give step 2 and 225,000 points. The
				// result can therefore reach just under twice maxPoints.
				int step = Math.Max(1, (int)(count / (uint)Math.Max(1, maxPoints)));
				var points = new List<T3DVector>();
				for (uint i = 0; i < count; i += (uint)step)
				{
					long pos = offsetToPoints + (long)i * recordLength;
					// A record that would run past the end of the file stops the read, so a
					// truncated file yields the points before the cut.
					if (pos + 12 > r.BaseStream.Length)
						break;
					r.BaseStream.Seek(pos, SeekOrigin.Begin);
					int x = r.ReadInt32(), y = r.ReadInt32(), z = r.ReadInt32();
					points.Add(new T3DVector(x * sx + ox, y * sy + oy, z * sz + oz));
				}
				return points;
			}
		}

		/// <summary>
		/// Asks for a file when none is given, reads up to about 200,000 sampled points and adds
		/// them in a single undo step as one surface named after the file, marked as actual data.
		/// I/O, format and access errors are shown to the user and return false; other exceptions
		/// propagate.
		/// </summary>
		public static bool Execute(IWin32Window owner, SPBaseBlast project, string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				using (var dlg = new OpenFileDialog { Filter = "LAS files (*.las)|*.las|All files (*.*)|*.*" })
				{
					if (dlg.ShowDialog(owner) != DialogResult.OK)
						return false;
					fileName = dlg.FileName;
				}
			}
			List<T3DVector> points;
			try
			{
				points = ReadPoints(fileName, 200000);
			}
			catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException)
			{
				MessageBox.Show(owner, ex.Message);
				return false;
			}
			// The surface is built from the points with an empty triangle list.
			var cloud = new SPSurfaceClass(project.LayerManager.LayerByID(SPBaseBlast.LAYER_SURFACES))
			{
				Delaunay = new EVDelaunay(points, new List<int[]>()),
				Name = Path.GetFileNameWithoutExtension(fileName),
				ActualData = true,
			};
			project.UndoManager.BeginTransaction("Import LAS");
			project.AddEntity(cloud, false);
			project.UndoManager.MarkForAddUndo(cloud);
			project.UndoManager.CommitTransaction();
			project.RefreshViews();
			return true;
		}
	}
}

namespace Galmevo.SPCommon.Imports
{
	/// <summary>
	/// Raised with every hole ID the timing plan names that neither exists in the project nor has
	/// collar data in the file; ResourceNames keeps that list for the caller.
	/// </summary>
	public class MissingResourceException : Exception
	{
		public MissingResourceException(IEnumerable<string> resourceNames)
			: base("Missing: " + string.Join(", ", resourceNames))
		{
			ResourceNames = resourceNames.ToList();
		}

		public List<string> ResourceNames { get; }
	}

	public class InsufficientLoggersSupportedByBlasterTypeException : Exception
	{
		public InsufficientLoggersSupportedByBlasterTypeException(int loggersNeeded, int loggersSupported)
			: base(string.Format(CultureInfo.InvariantCulture, "The plan needs {0} loggers; the blaster supports {1}.", loggersNeeded, loggersSupported))
		{
			LoggersNeeded = loggersNeeded;
			LoggersSupported = loggersSupported;
		}

		public int LoggersNeeded { get; }

		public int LoggersSupported { get; }
	}

	public static class ikonTimingPlanFileV1Importer
	{
		/// <summary>
		/// Logger capacity by blaster model; any model not listed is given one logger.
		/// </summary>
		public static int LoggersSupported(CDDefinitions.EBSBlasterType blaster)
		{
			switch (blaster)
			{
				case CDDefinitions.EBSBlasterType.ikon:
					return 4;
				case CDDefinitions.EBSBlasterType.iKonNew:
					return 12;
				case CDDefinitions.EBSBlasterType.Encoder3:
				case CDDefinitions.EBSBlasterType.Encoder4:
					return 24;
				default:
					return 1;
			}
		}

		/// <summary>
		/// Reads a version 1 timing plan into the open project. Every line is parsed and checked,
		/// and the missing holes and logger capacity are tested, before the project changes inside
		/// one undo transaction, so a bad file throws before anything is modified. Each hole named
		/// in the plan gets its initiators replaced by those in the file and its firing time set to
		/// their earliest delay.
		/// </summary>
		public static void ImportFromIKNFile(string fileName)
		{
			var project = BlastContext.Context as SPBlast;
			if (project == null)
				throw new InvalidOperationException("No project is open.");
			string[] lines = File.ReadAllLines(fileName).Where(l => l.Trim().Length > 0).ToArray();
			// Blank lines are removed first, so they may appear anywhere; the first remaining line
			// must start with IKN,1 in any letter case.
			if (lines.Length == 0 || !lines[0].Trim().StartsWith("IKN,1", StringComparison.OrdinalIgnoreCase))
				throw new InvalidOperationException("Not a version 1 timing plan: " + Path.GetFileName(fileName));
			var plan = new List<Tuple<string, SPEBSInit>>();
			// A line is HoleID,DetID,Delay,Logger and, for a hole not yet in the project, its collar X,Y,Z and length.
			var collars = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase);
			foreach (string line in lines.Skip(1))
			{
				string[] f = line.Split(',');
				double delay;
				int logger;
				// Fields after the fourth are the optional collar data; a field that is not a
				// number becomes NaN, so the check below rejects it.
				double[] collar = f.Skip(4).Select(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
				// A line needs at least four fields, a numeric delay, an integer logger, and
				// either no collar fields or exactly four numbers. For example, H1,D1,25,2 and
				// H1,D1,25,2,100,200,50,12 pass, but H1,D1,25,2,100 does not.
				if (f.Length < 4 || !double.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out delay) || !int.TryParse(f[3].Trim(), out logger)
					|| (collar.Length > 0 && (collar.Length != 4 || collar.Any(double.IsNaN))))
					throw new InvalidOperationException("Line not understood: " + line);
				// Loggers are numbered from 1 in the file and stored from 0, so logger 2 becomes
				// Encoder 1.
				plan.Add(Tuple.Create(f[0].Trim(), new SPEBSInit { InitID = f[1].Trim(), ProgramTime = delay, Encoder = logger - 1 }));
				if (collar.Length == 4)
					collars[f[0].Trim()] = collar;
			}
			// All missing holes are gathered before failing, so the exception lists them together.
			List<string> missing = plan.Select(p => p.Item1).Distinct().Where(id => project.FindHoleByID(id) == null && !collars.ContainsKey(id)).ToList();
			if (missing.Count > 0)
				throw new MissingResourceException(missing);
			// The number of loggers needed is the highest encoder plus one. Loggers 1 to 5 give
			// encoders 0 to 4 and need 5, which exceeds the 4 an ikon blaster supports.
			int loggers = plan.Count == 0 ? 0 : plan.Max(p => p.Item2.Encoder) + 1;
			int supported = LoggersSupported(project.SPDefaultValues.EBSBlasterModel);
			if (loggers > supported)
				throw new InsufficientLoggersSupportedByBlasterTypeException(loggers, supported);
			project.UndoManager.BeginTransaction("Import timing plan");
			// Lines are grouped by hole ID, ignoring case, so all lines for one hole are applied
			// together.
			foreach (IGrouping<string, Tuple<string, SPEBSInit>> hole in plan.GroupBy(p => p.Item1, StringComparer.OrdinalIgnoreCase))
			{
				var h = project.FindHoleByID(hole.Key) as SPHole;
				if (h == null && collars.TryGetValue(hole.Key, out double[] c))
				{
					// A new hole is vertical: its toe lies straight below the collar by the given
					// length.
					h = SPHole.AddHole(project, new T3DVector(c[0], c[1], c[2]), new T3DVector(c[0], c[1], c[2] - c[3]), null, Guid.NewGuid());
					h.HoleID = hole.Key;
				}
				if (h == null)
					continue;
				project.UndoManager.MarkForEditUndo(h);
				// Existing initiators are replaced, not merged.
				h.EBSInits.Clear();
				foreach (SPEBSInit init in hole.Select(p => p.Item2))
				{
					// Each initiator sits 0.5 above the bottom of the hole but never above the
					// collar: a length of 12 gives a depth of 11.5, and a length of 0.3 gives 0.
					init.Depth = Math.Max(0.0, h.Length - 0.5);
					h.EBSInits.Add(init);
				}
				// The hole fires at its earliest programmed delay; delays of 25 and 42 give 25.
				h.FiringTime = h.EBSInits.Min(i => i.ProgramTime);
				h.InvalidateDisplay();
			}
			project.UndoManager.CommitTransaction();
			project.Invalidate(SPInvalidationSet.INVLD_TIMING);
			project.SetModified();
		}
	}
}
