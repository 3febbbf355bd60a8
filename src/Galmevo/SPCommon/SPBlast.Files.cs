// The import and export operations of a blast project: intercepts, hole strings, XOL, quantities, deck tables, timing lists, histories and plain text formats.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	public partial class SPBlast
	{
		/// <summary>
		/// Parsing and formatting use the invariant culture, so files always carry '.' as the
		/// decimal separator whatever the user's locale.
		/// </summary>
		private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>
		/// Formats to at most three decimals with trailing zeros dropped: 2.5 gives "2.5", 1.23456
		/// gives "1.235" and 3.0 gives "3".
		/// </summary>
		private static string F(double v) => v.ToString("0.###", Inv);

		public T3DVector CoordinateOrigin() => LocalOrigin.Clone();

		/// <summary>
		/// Written as the Origin attribute by WriteExtra and parsed back by ReadExtra.
		/// </summary>
		public T3DVector LocalOrigin { get; set; } = new T3DVector();

		/// <summary>
		/// Each line holds a hole ID and then depths separated by commas, semicolons or tabs. For
		/// example, "H12,3.5;1.2" maps H12 to the depths 1.2 and 3.5. IDs are trimmed and matched
		/// without regard to case.
		/// </summary>
		public void ImportIntercepts(IWin32Window owner, string fileName)
		{
			var byId = new Dictionary<string, List<double>>(StringComparer.OrdinalIgnoreCase);
			foreach (string line in File.ReadAllLines(fileName))
			{
				string[] f = line.Split(new[] { ',', ';', '\t' });
				var depths = new List<double>();
				foreach (string s in f.Skip(1))
				{
					double d;
					// Fields that do not parse as numbers are dropped one by one, so the rest of
					// the line still counts.
					if (double.TryParse(s.Trim(), NumberStyles.Float, Inv, out d))
						depths.Add(d);
				}
				// A line with no usable depth, such as a header row, is ignored. A repeated ID
				// keeps the depths of its last line.
				if (f.Length > 1 && depths.Count > 0)
					byId[f[0].Trim()] = depths;
			}
			// Only holes whose trimmed ID appears in the file change, all in one undoable change.
			// Their intercepts are replaced by the file's depths, sorted in ascending order.
			Change("Import intercepts", Holes().Where(h => byId.ContainsKey(h.HoleID?.Trim() ?? "")), h =>
			{
				h.Intercepts.Clear();
				h.Intercepts.AddRange(byId[h.HoleID.Trim()].OrderBy(d => d));
			});
			Invalidate(SPInvalidationSet.INVLD_STRATA_SURF);
			// The first number counts project holes whose ID matched. The second counts the
			// distinct IDs read from the file.
			MessageBox.Show(owner, string.Format("Intercepts read for {0} of {1} holes.", Holes().Count(h => byId.ContainsKey(h.HoleID?.Trim() ?? "")), byId.Count));
		}

		/// <summary>
		/// A string with at least two points is taken as a track. Its first point selects the
		/// nearest hole in plan within 1.0 unit, and that hole's toe moves to the track's last
		/// point. The track is always added as a polyline, named by the matched hole's ID or left
		/// empty.
		/// </summary>
		public void ImportDeviShotSurpacBoretrakStrings(List<List<T3DVector>> strings)
		{
			// One transaction covers every toe edit and every added polyline, so a single undo
			// reverses the whole import.
			UndoManager.BeginTransaction("Import hole tracks");
			foreach (List<T3DVector> s in strings.Where(x => x.Count >= 2))
			{
				BaseHole hole = Holes().OrderBy(h => h.Coords.PlanDistance(s[0])).FirstOrDefault(h => h.Coords.PlanDistance(s[0]) <= 1.0);
				if (hole != null)
				{
					UndoManager.MarkForEditUndo(hole);
					hole.Toe = s[s.Count - 1].Clone();
					hole.InvalidateDisplay();
				}
				AddNew(new PolylineClass(PolylineClassType.pctHoleTrack, s.Select(p => p.Clone()), LayerManager.LayerByID(LAYER_LINES)) { Name = hole?.HoleID ?? "" }, LAYER_LINES);
			}
			UndoManager.CommitTransaction();
			SetModified();
		}

		/// <summary>
		/// Walks every element of the document. Polyline elements become polylines. Text and Circle
		/// elements that carry X and Y become texts and circles. Any other element with X and Y
		/// becomes a hole if it has a Depth or Length, and otherwise a point. A file that is not
		/// well-formed XML shows an error and imports nothing.
		/// </summary>
		public void ImportXol(string fileName)
		{
			XDocument doc;
			try
			{
				doc = XDocument.Load(fileName);
			}
			catch (System.Xml.XmlException ex)
			{
				MessageBox.Show("The XOL file cannot be read: " + ex.Message, Path.GetFileName(fileName), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// Looks a value up by name among attributes first and then child elements, ignoring
			// case; the first match wins. For example, <Hole x="10"><Y>20</Y></Hole> gives X 10
			// and Y 20. Returns null when the value is absent or not a number.
			Func<XElement, string, double?> num = (e, name) =>
			{
				string v = e.Attributes().Concat<XObject>(e.Elements()).Select(o => o is XAttribute ? (((XAttribute)o).Name.LocalName.Equals(name, StringComparison.OrdinalIgnoreCase) ? ((XAttribute)o).Value : null)
					: (((XElement)o).Name.LocalName.Equals(name, StringComparison.OrdinalIgnoreCase) ? ((XElement)o).Value : null)).FirstOrDefault(x => x != null);
				double d;
				return v != null && double.TryParse(v, NumberStyles.Float, Inv, out d) ? d : (double?)null;
			};
			UndoManager.BeginTransaction("Import XOL");
			foreach (XElement e in doc.Descendants())
			{
				double? x = num(e, "X"), y = num(e, "Y"), z = num(e, "Z");
				string kind = e.Name.LocalName;
				if (kind == "Polyline")
				{
					// A vertex that lacks a coordinate gets 0 for it.
					var coords = e.Elements().Select(c => new T3DVector(num(c, "X") ?? 0.0, num(c, "Y") ?? 0.0, num(c, "Z") ?? 0.0));
					// A polyline is closed only when the Closed attribute equals "true" exactly.
					AddNew(new PolylineClass((string)e.Attribute("Closed") == "true" ? PolylineClassType.Closed : PolylineClassType.Open, coords, null) { Name = (string)e.Attribute("Name") ?? "" }, LAYER_LINES);
				}
				// Vertices of a Polyline are skipped here so they are not imported a second time
				// as points. Elements without both X and Y, such as the root or a Polyline itself,
				// add nothing more.
				if (!x.HasValue || !y.HasValue || e.Parent?.Name.LocalName == "Polyline")
					continue;
				var collar = new T3DVector(x.Value, y.Value, z ?? 0.0);
				if (kind == "Text" || kind == "Circle")
				{
					AddNew(kind == "Text" ? new TextClass(collar, new T3DVector(1, 0, 0), new T3DVector(0, 0, 1), null) { Text = (string)e.Attribute("Text") ?? "" } : (BaseEntity)new CircleClass(collar, num(e, "Radius") ?? 1.0, null), LAYER_LINES);
					continue;
				}
				// Depth is preferred over Length. The hole runs from the collar to Below(collar,
				// depth).
				double? depth = num(e, "Depth") ?? num(e, "Length");
				if (depth.HasValue)
				{
					SPHole h = NewHole(collar, Below(collar, depth.Value));
					// The ID attribute is preferred over Name. With neither, the hole keeps the ID
					// that NewHole gave it.
					string id = (string)e.Attribute("ID") ?? (string)e.Attribute("Name");
					if (!string.IsNullOrEmpty(id))
						h.HoleID = id;
					double? dia = num(e, "Diameter");
					if (dia.HasValue)
						h.Diameter = dia.Value;
				}
				else
					AddNew(new PointClass(collar, LayerManager.LayerByID(LAYER_POINTS)) { Name = (string)e.Attribute("Name") }, LAYER_POINTS);
			}
			UndoManager.CommitTransaction();
			SetModified();
		}

		/// <summary>
		/// Writes one CSV row per hole and then a Total row holding only the summed length and
		/// explosive mass. Product names are joined with spaces. The caller gets a new UTF-8 stream
		/// positioned at its start.
		/// </summary>
		public void ExportQuantitiesList(out MemoryStream quantities)
		{
			var sb = new StringBuilder("HoleID,Diameter,Length,ExplosiveMass,Products\r\n");
			foreach (BaseHole h in Holes())
			{
				sb.AppendFormat(Inv, "{0},{1},{2},{3},{4}\r\n", h.HoleID, F(h.Diameter), F(h.Length), F(h.Loading.ExplosiveMass(h.Diameter)),
					string.Join(" ", h.Loading.Decks.Where(d => d.Explosive != null).Select(d => d.Explosive.Name)));
			}
			sb.AppendFormat(Inv, "Total,,{0},{1},\r\n", F(Holes().Sum(h => h.Length)), F(Holes().Sum(h => h.Loading.ExplosiveMass(h.Diameter))));
			quantities = new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString()));
		}

		/// <summary>
		/// Decks are numbered from 1 within each hole in their stored order. The product is blank
		/// for a deck with no explosive, and each deck's mass uses its hole's diameter.
		/// </summary>
		public void WriteDeckTable(out MemoryStream table)
		{
			var sb = new StringBuilder("HoleID,Deck,Top,Bottom,Product,Mass\r\n");
			foreach (BaseHole h in Holes())
			{
				int n = 1;
				foreach (HoleLoadingDeck d in h.Loading.Decks)
				{
					sb.AppendFormat(Inv, "{0},{1},{2},{3},{4},{5}\r\n", h.HoleID, n++, F(d.Top), F(d.Bottom), d.Explosive?.Name, F(d.Mass(h.Diameter)));
				}
			}
			table = new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString()));
		}

		/// <summary>
		/// Format 2 uses tabs and any other value uses commas. Unloaded holes are listed only when
		/// includeUnloaded is set. A non-zero LinkListHorizon keeps only holes with at least that
		/// many intercepts.
		/// </summary>
		public string WriteTimingLinkedList(out int holeCount, out int errorCount, bool header, int format, bool includeUnloaded)
		{
			string sep = format == 2 ? "\t" : ",";
			List<BaseHole> holes = Holes().Where(h => (includeUnloaded || !h.Loading.IsEmpty) && (LinkListHorizon == 0 || h.Intercepts.Count >= LinkListHorizon))
				.OrderBy(h => h.FiringTime).ThenBy(h => h, Comparer<BaseHole>.Create(BaseHole.BaseHoleIDComparisonEx)).ToList();
			var sb = new StringBuilder();
			if (header)
				sb.AppendLine(string.Join(sep, "HoleID", "Time", "Next"));
			for (int i = 0; i < holes.Count; i++)
				sb.AppendLine(string.Join(sep, holes[i].HoleID, F(holes[i].FiringTime), i + 1 < holes.Count ? holes[i + 1].HoleID : ""));
			holeCount = holes.Count;
			// Counts listed holes whose ID is blank.
			errorCount = holes.Count(h => string.IsNullOrWhiteSpace(h.HoleID));
			return sb.ToString();
		}

		/// <summary>
		/// Writes one space-separated line per hole: the ID, the collar X Y Z, the toe X Y Z and
		/// the diameter.
		/// </summary>
		public void ExportMineSight3D(string fileName) => File.WriteAllLines(fileName, Holes().Select(h => string.Join(" ", h.HoleID, F(h.Coords.X), F(h.Coords.Y), F(h.Coords.Z), F(h.Toe.X), F(h.Toe.Y), F(h.Toe.Z), F(h.Diameter))));

		// The selected lines, points, texts and circles as an XOL overlay, which ImportXol reads back.
		public void ExportBlisOverlay(string fileName)
		{
			// The X, Y and Z attribute names match those that ImportXol looks up.
			Func<T3DVector, object[]> xyz = v => new object[] { new XAttribute("X", F(v.X)), new XAttribute("Y", F(v.Y)), new XAttribute("Z", F(v.Z)) };
			// Selected entities of other types map to null, which XElement ignores as content.
			// Polyline vertices are written as Point children, which ImportXol skips because their
			// parent is a Polyline.
			var overlay = new XElement("Overlay", Selected().Select(e =>
				e is PolylineClass p ? new XElement("Polyline", new XAttribute("Name", p.Name ?? ""), new XAttribute("Closed", p.IsClosed ? "true" : "false"), p.CoordsList.Select(v => new XElement("Point", xyz(v))))
				: e is PointClass pt ? new XElement("Point", new XAttribute("Name", pt.Name ?? ""), xyz(pt.Coords))
				: e is TextClass t ? new XElement("Text", new XAttribute("Text", t.Text), xyz(t.Coords))
				: e is CircleClass c ? new XElement("Circle", new XAttribute("Radius", F(c.Radius)), xyz(c.Centre)) : null));
			new XDocument(overlay).Save(fileName);
		}

		// The selected points, survey stations and monitor points as points of interest.
		public void ExportBlisPOI(string fileName)
		{
			// Entities of other types give null rows, which are filtered out. The header row is
			// always written first, even when nothing is selected.
			IEnumerable<string> rows = Selected().Select(e =>
				e is PointClass ? Row(((PointClass)e).Name, ((PointClass)e).Coords)
				: e is SPSurveyStationClass ? Row(((SPSurveyStationClass)e).Name, ((SPSurveyStationClass)e).Coords)
				: e is SPMonitorPointClass ? Row(((SPMonitorPointClass)e).Name, ((SPMonitorPointClass)e).Coords) : null).Where(r => r != null);
			File.WriteAllLines(fileName, new[] { "Name,X,Y,Z" }.Concat(rows));
		}

		private static string Row(string name, T3DVector p) => string.Join(",", name, F(p.X), F(p.Y), F(p.Z));

		/// <summary>
		/// Each snapshot's stored state is read into a scratch hole to recover the hole's length at
		/// that time. Times use the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss. Only snapshots are
		/// written, not the hole's current state.
		/// </summary>
		public void ExportHoleHistories(string fileName)
		{
			var sb = new StringBuilder("HoleID,Time,Source,Description,Length\r\n");
			foreach (SPHole h in Holes().OfType<SPHole>())
			{
				foreach (SPHoleSnapshot s in h.Snapshots)
				{
					var then = new SPHole();
					then.ReadXml(s.State);
					sb.AppendFormat(Inv, "{0},{1:s},{2},{3},{4}\r\n", h.HoleID, s.Time, s.Source, s.Description, F(then.Length));
				}
			}
			File.WriteAllText(fileName, sb.ToString());
		}

		public void ExportDeckHistories(string fileName)
		{
			var sb = new StringBuilder("HoleID,Time,Deck,Top,Bottom,Product\r\n");
			foreach (SPHole h in Holes().OfType<SPHole>())
			{
				// The current state, stamped with the present time, follows the snapshots. The
				// last group of rows for each hole therefore shows its present loading.
				var states = h.Snapshots.Select(s => Tuple.Create(s.Time, s.State)).Concat(new[] { Tuple.Create(DateTime.Now, h.ToXml()) });
				foreach (var state in states)
				{
					var then = new SPHole();
					then.ReadXml(state.Item2);
					int n = 1;
					foreach (HoleLoadingDeck d in then.Loading.Decks)
					{
						sb.AppendFormat(Inv, "{0},{1:s},{2},{3},{4},{5}\r\n", h.HoleID, state.Item1, n++, F(d.Top), F(d.Bottom), d.Explosive?.Name);
					}
				}
			}
			File.WriteAllText(fileName, sb.ToString());
		}

		/// <summary>
		/// All blast settings go under one Blast element that ReadExtra reads back. SiteLaw is
		/// omitted when there is no model. Group members are joined with ';'.
		/// </summary>
		protected override void WriteExtra(XElement root)
		{
			root.Add(new XElement("Blast", new XAttribute("Bearing", BlastBearing), new XAttribute("UseBearing", UseBlastBearing),
				new XAttribute("ActiveHorizon", ActiveHorizon), new XAttribute("Origin", LocalOrigin.ToString()),
				new XAttribute("HoleSpacing", HoleSpacing), new XAttribute("HoleLength", DefaultHoleLength), new XAttribute("ContourInterval", ContourInterval),
				new XElement("Rules", LoadingRules.Rules.Select(r => r.ToXml())),
				new XElement("Groups", Groups.Select(g => new XElement("Group", new XAttribute("Name", g.Name), string.Join(";", g.Members)))),
				MSWModel == null ? null : new XElement("SiteLaw", new XAttribute("K", MSWModel.K), new XAttribute("B", MSWModel.B)),
				new XElement("Transform", new XAttribute("Valid", SpatialTransform.IsValid), new XAttribute("Lat", SpatialTransform.OriginLatitude),
					new XAttribute("Lon", SpatialTransform.OriginLongitude), new XAttribute("X", SpatialTransform.OriginX), new XAttribute("Y", SpatialTransform.OriginY),
					new XAttribute("Convergence", SpatialTransform.Convergence)),
				new XElement("Costs", new XAttribute("Drilling", ResourceCostMgr.DrillingCostPerMetre),
					ResourceCostMgr.ProductCosts.Select(c => new XElement("Cost", new XAttribute("RID", c.Key), new XAttribute("Value", c.Value))))));
		}

		/// <summary>
		/// A missing Blast element leaves every setting unchanged. Bearing, spacing, hole length
		/// and contour interval keep their current values when their attributes are absent, while
		/// UseBearing and ActiveHorizon fall back to false and 0. Rules and groups are always
		/// cleared and rebuilt. Transform, Costs and SiteLaw are replaced only when their elements
		/// exist. Cost values and the SiteLaw K and B are cast directly and must be present.
		/// </summary>
		protected override void ReadExtra(XElement root)
		{
			XElement b = root.Element("Blast");
			if (b == null)
				return;
			BlastBearing = (double?)b.Attribute("Bearing") ?? BlastBearing;
			UseBlastBearing = (bool?)b.Attribute("UseBearing") ?? false;
			ActiveHorizon = (int?)b.Attribute("ActiveHorizon") ?? 0;
			HoleSpacing = (double?)b.Attribute("HoleSpacing") ?? HoleSpacing;
			DefaultHoleLength = (double?)b.Attribute("HoleLength") ?? DefaultHoleLength;
			ContourInterval = (double?)b.Attribute("ContourInterval") ?? ContourInterval;
			string origin = (string)b.Attribute("Origin");
			if (origin != null)
				LocalOrigin = T3DVector.Parse(origin);
			LoadingRules.Rules.Clear();
			LoadingRules.Rules.AddRange(b.Element("Rules")?.Elements("Rule").Select(SPLoadingRule.FromXml) ?? Enumerable.Empty<SPLoadingRule>());
			Groups.Clear();
			foreach (XElement g in b.Element("Groups")?.Elements("Group") ?? Enumerable.Empty<XElement>())
			{
				var group = new SPGroup((string)g.Attribute("Name"));
				// Members are parsed as GUIDs with empty entries dropped, so "a;;b" yields two
				// members.
				group.Members.AddRange(g.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Guid.Parse));
				Groups.Add(group);
			}
			XElement tr = b.Element("Transform");
			if (tr != null)
			{
				SpatialTransform.IsValid = (bool?)tr.Attribute("Valid") ?? false;
				SpatialTransform.OriginLatitude = (double?)tr.Attribute("Lat") ?? 0.0;
				SpatialTransform.OriginLongitude = (double?)tr.Attribute("Lon") ?? 0.0;
				SpatialTransform.OriginX = (double?)tr.Attribute("X") ?? 0.0;
				SpatialTransform.OriginY = (double?)tr.Attribute("Y") ?? 0.0;
				SpatialTransform.Convergence = (double?)tr.Attribute("Convergence") ?? 0.0;
			}
			XElement costs = b.Element("Costs");
			if (costs != null)
			{
				ResourceCostMgr.DrillingCostPerMetre = (double?)costs.Attribute("Drilling") ?? 0.0;
				ResourceCostMgr.ProductCosts.Clear();
				foreach (XElement c in costs.Elements("Cost"))
					ResourceCostMgr.ProductCosts[(string)c.Attribute("RID")] = (double)c.Attribute("Value");
			}
			XElement law = b.Element("SiteLaw");
			if (law != null)
			{
				MSWModel = new Vibration.SPMSWModel { K = (double)law.Attribute("K"), B = (double)law.Attribute("B") };
			}
		}
	}
}
