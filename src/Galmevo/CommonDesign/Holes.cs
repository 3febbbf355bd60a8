// The design nodes of a blast: the base of holes and other placed points, the hole with its geometry, loading and timing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;

namespace Galmevo.CommonDesign
{
	/// <summary>
	/// A design entity placed at a single point, Coords, which it writes to XML as
	/// invariant-culture text.
	/// </summary>
	public abstract class BaseNode : BaseEntity
	{
		/// <summary>
		/// A newly made node already has a point, so GetPoints yields a vector rather than null.
		/// </summary>
		protected BaseNode() => Coords = new T3DVector();

		public T3DVector Coords { get; set; }

		public override IEnumerable<T3DVector> GetPoints()
		{
			yield return Coords;
		}

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("Coords", InvariantText(Coords));
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			string c = (string)e.Attribute("Coords");
			// A missing Coords attribute reads as a default vector instead of failing.
			Coords = c == null ? new T3DVector() : T3DVector.Parse(c);
		}
	}

	/// <summary>
	/// One deck of product between depths Top and Bottom along the hole, the same measure
	/// AssignTemplate compares with the hole length.
	/// </summary>
	public class HoleLoadingDeck
	{
		public HoleLoadingDeck(ExplResource explosive, double top, double bottom)
		{
			Explosive = explosive;
			Top = top;
			Bottom = bottom;
		}

		public ExplResource Explosive { get; set; }

		public double Top { get; set; }

		public double Bottom { get; set; }

		/// <summary>
		/// A deck whose Bottom lies above its Top has length 0, so it adds no mass.
		/// </summary>
		public double Length => Math.Max(0.0, Bottom - Top);

		/// <summary>
		/// Air, products with no positive density and any product whose RID begins with "STEM" in
		/// any case are treated as inert, so they count toward neither IsEmpty nor ExplosiveMass.
		/// </summary>
		public bool IsExplosive => Explosive != null && Explosive.RID != ExplResource.RID_AIR && Explosive.Density > 0 && !Explosive.RID.StartsWith("STEM", StringComparison.OrdinalIgnoreCase);

		/// <summary>
		/// The result is in kg, from a diameter in mm, a length in m and a density in g/cc. For
		/// example, 102 mm and a 2–8 m deck at 0.85 g/cc give π·0.051²·6·0.85·1000 ≈ 41.7 kg.
		/// </summary>
		public double Mass(double diameterMM)
		{
			double r = diameterMM / 2000.0;
			return Explosive == null ? 0.0 : Math.PI * r * r * Length * Explosive.Density * 1000.0;
		}
	}

	public class HoleLoading
	{
		public HoleLoading() => Decks = new List<HoleLoadingDeck>();

		public List<HoleLoadingDeck> Decks { get; }

		public bool ManuallyEditted { get; set; }

		/// <summary>
		/// True when no deck is explosive, including when there are no decks at all.
		/// </summary>
		public bool IsEmpty => !Decks.Any(d => d.IsExplosive);

		/// <summary>
		/// Replaces the decks with the template's, clipped to this hole's length. For a 9 m hole,
		/// template decks 0–3 and 3–10 become 0–3 and 3–9, and a deck starting at 9 or deeper is
		/// dropped. The same ExplResource objects as the template's are reused. A null template
		/// leaves no decks.
		/// </summary>
		public void AssignTemplate(HoleLoading template, BaseHole hole)
		{
			Decks.Clear();
			if (template == null)
				return;
			double length = hole.Length;
			foreach (HoleLoadingDeck d in template.Decks.Where(d => d.Top < length))
				Decks.Add(new HoleLoadingDeck(d.Explosive, d.Top, Math.Min(d.Bottom, length)));
			ManuallyEditted = template.ManuallyEditted;
		}

		public double ExplosiveMass(double diameterMM) => Decks.Where(d => d.IsExplosive).Sum(d => d.Mass(diameterMM));

		/// <summary>
		/// Each deck stores its explosive's own XML as its first child element. A deck without an
		/// explosive writes no child.
		/// </summary>
		public XElement ToXml()
		{
			return new XElement("Loading", new XAttribute("Manual", ManuallyEditted),
				Decks.Select(d => new XElement("Deck", new XAttribute("Top", d.Top), new XAttribute("Bottom", d.Bottom),
					d.Explosive == null ? null : d.Explosive.ToXml())));
		}

		public void ReadXml(XElement e)
		{
			// Clearing first means that reading twice replaces the decks rather than appending to
			// them.
			Decks.Clear();
			if (e == null)
				return;
			ManuallyEditted = (bool?)e.Attribute("Manual") ?? false;
			foreach (XElement d in e.Elements("Deck"))
			{
				XElement r = d.Elements().FirstOrDefault();
				// Anything FromXml returns that is not an ExplResource becomes a deck with no
				// explosive. The Top and Bottom attributes are required, because the explicit
				// double casts throw when an attribute is absent.
				Decks.Add(new HoleLoadingDeck(r == null ? null : RMResource.FromXml(r) as ExplResource, (double)d.Attribute("Top"), (double)d.Attribute("Bottom")));
			}
		}
	}

	/// <summary>
	/// A drill hole from the collar (Coords) to the Toe. Length, Angle and Bearing are all derived
	/// from those two points, not stored.
	/// </summary>
	public class BaseHole : BaseNode
	{
		public BaseHole()
		{
			HoleID = "";
			Toe = new T3DVector();
			Diameter = 102.0;
			Loading = new HoleLoading();
			Intercepts = new List<double>();
		}

		public string HoleID { get; set; }

		public T3DVector Toe { get; set; }

		public double Diameter { get; set; }

		public bool Isolated { get; set; }

		/// <summary>
		/// The owner's hole filter hides a hole unless the hole is Isolated. An owner that is not
		/// an SPBaseBlast counts as having the filter off.
		/// </summary>
		public override bool IsVisible() => base.IsVisible() && (Isolated || !((Owner as Galmevo.SPCommon.SPBaseBlast)?.HoleVisibilityMgr.FilterSelected ?? false));

		public double? Temperature { get; set; }

		public HoleLoading Loading { get; }

		public double FiringTime { get; set; }

		public List<double> Intercepts { get; }

		public double Length
		{
			get { return Coords.MagnOfDifference(Toe); }
			set
			{
				// Keeps the current direction and moves only the toe. A zero-length hole points
				// straight down (see Direction), so setting a length on it makes a vertical hole.
				Toe = Coords + Direction() * value;
			}
		}

		public double Angle
		{
			get
			{
				double len = Length;
				// The angle is measured from vertical: 0 is straight down and 90 is horizontal.
				// The clamp keeps rounding from pushing Acos out of its range. A collar at z 100
				// and a toe at z 90 with length 10 give acos(1) = 0.
				return len == 0.0 ? 0.0 : Math.Acos(Math.Max(-1.0, Math.Min(1.0, (Coords.Z - Toe.Z) / len))) * 180.0 / Math.PI;
			}
		}

		public double Bearing
		{
			get
			{
				// The bearing is measured clockwise from +Y, in degrees from 0 to 360. A toe due
				// +X gives atan2(1, 0) = 90, and one due −X gives −90 + 360 = 270.
				double b = Math.Atan2(Toe.X - Coords.X, Toe.Y - Coords.Y) * 180.0 / Math.PI;
				return b < 0 ? b + 360.0 : b;
			}
		}

		public T3DVector Direction()
		{
			double len = Length;
			return len == 0.0 ? new T3DVector(0, 0, -1) : (Toe - Coords) * (1.0 / len);
		}

		/// <summary>
		/// The inverse of Angle and Bearing: length 10 at angle 90 and bearing 90 puts the toe 10
		/// along +X at collar height. Unlike the Length setter, this also invalidates the display.
		/// </summary>
		public void SetGeometry(double length, double angle, double bearing)
		{
			double a = angle * Math.PI / 180.0;
			double b = bearing * Math.PI / 180.0;
			Toe = new T3DVector(Coords.X + length * Math.Sin(a) * Math.Sin(b), Coords.Y + length * Math.Sin(a) * Math.Cos(b), Coords.Z - length * Math.Cos(a));
			InvalidateDisplay();
		}

		/// <summary>
		/// The depth runs along the hole axis from the collar, not vertically.
		/// </summary>
		public T3DVector PointAtDepth(double depth) => Coords + Direction() * depth;

		public bool HasIntercepts() => Intercepts.Count > 0;

		public override IEnumerable<T3DVector> GetPoints()
		{
			yield return Coords;
			yield return Toe;
		}

		public override string GetStatusString()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0} {1} L={2:0.00} D={3:0}", HoleID, Coords, Length, Diameter);
		}

		/// <summary>
		/// Numeric IDs sort before text IDs and compare by value, so "2" comes before "10". Text
		/// IDs compare ordinally, ignoring case. Surrounding spaces are trimmed, and a null hole or
		/// ID is treated as a blank ID.
		/// </summary>
		public static int BaseHoleIDComparisonEx(BaseHole a, BaseHole b)
		{
			string x = a?.HoleID?.Trim() ?? "";
			string y = b?.HoleID?.Trim() ?? "";
			double nx, ny;
			bool isNx = double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out nx);
			bool isNy = double.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out ny);
			if (isNx && isNy)
				return nx.CompareTo(ny);
			if (isNx != isNy)
				return isNx ? -1 : 1;
			return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
		}

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("HoleID", HoleID);
			e.SetAttributeValue("Toe", InvariantText(Toe));
			e.SetAttributeValue("Diameter", Diameter);
			e.SetAttributeValue("FiringTime", FiringTime);
			// Temperature is written only when set, so reading the file back restores null.
			if (Temperature.HasValue)
				e.SetAttributeValue("Temperature", Temperature.Value);
			// The round-trip "R" format in the invariant culture lets ReadXml parse each intercept
			// back to the same double.
			e.SetElementValue("Intercepts", string.Join(";", Intercepts.Select(d => d.ToString("R", CultureInfo.InvariantCulture))));
			e.Add(Loading.ToXml());
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			HoleID = (string)e.Attribute("HoleID") ?? "";
			string toe = (string)e.Attribute("Toe");
			// With no Toe attribute the toe is a copy of the collar, making a zero-length hole.
			Toe = toe == null ? Coords.Clone() : T3DVector.Parse(toe);
			Diameter = (double?)e.Attribute("Diameter") ?? 102.0;
			FiringTime = (double?)e.Attribute("FiringTime") ?? 0.0;
			Temperature = (double?)e.Attribute("Temperature");
			Intercepts.Clear();
			// An empty or missing Intercepts element gives an empty list. A malformed entry makes
			// double.Parse throw.
			Intercepts.AddRange(((string)e.Element("Intercepts") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(s => double.Parse(s, CultureInfo.InvariantCulture)));
			Loading.ReadXml(e.Element("Loading"));
		}
	}

	public class BaseLeadin : BaseSegmentEntity
	{
	}

	// An entity that is one straight segment from Start to End (lead-ins, baselines).
	public abstract class BaseSegmentEntity : BaseEntity
	{
		protected BaseSegmentEntity()
		{
			Start = new T3DVector();
			End = new T3DVector();
		}

		public T3DVector Start { get; set; }

		public T3DVector End { get; set; }

		public override IEnumerable<T3DVector> GetPoints()
		{
			yield return Start;
			yield return End;
		}

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("Start", Start.ToString());
			e.SetAttributeValue("End", End.ToString());
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			// A missing Start or End attribute reads as the origin.
			Start = T3DVector.Parse((string)e.Attribute("Start") ?? "0,0,0");
			End = T3DVector.Parse((string)e.Attribute("End") ?? "0,0,0");
		}
	}
}
