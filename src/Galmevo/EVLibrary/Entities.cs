// The drawing entities of a project (points, text, circles, polylines, surfaces) and their owners.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Galmevo.EVLibrary
{
	public interface IEntityOwner
	{
		IEnumerable<BaseEntity> Entities();

		void AddEntity(BaseEntity entity, bool select = false);

		void RemoveEntity(BaseEntity entity);
	}

	/// <summary>
	/// Entities are stored as XML elements named after their class. The static factory table maps
	/// those names back to constructors, and Clone uses that same round trip.
	/// </summary>
	public abstract class BaseEntity
	{
		private static readonly Dictionary<string, Func<BaseEntity>> _Factories = new Dictionary<string, Func<BaseEntity>>();

		/// <summary>
		/// Each new entity gets a fresh ID and starts visible.
		/// </summary>
		protected BaseEntity()
		{
			ID = Guid.NewGuid();
			Visible = true;
		}

		public Guid ID { get; set; }

		public ILayer Layer { get; set; }

		public IEntityOwner Owner { get; set; }

		public bool Selected { get; set; }

		public bool Visible { get; set; }

		// The plan view draws every entity anew on each paint, so an entity keeps nothing to invalidate.
		public virtual void InvalidateDisplay() { }

		/// <summary>
		/// An entity shows only when it and its layer, if any, are visible. Selection also needs
		/// the layer unlocked.
		/// </summary>
		public virtual bool IsVisible() => Visible && (Layer == null || Layer.Visible);

		public virtual bool IsSelectable() => IsVisible() && (Layer == null || !Layer.Locked);

		public abstract IEnumerable<T3DVector> GetPoints();

		/// <summary>
		/// Moves the vectors in place through AssignData, relying on GetPoints yielding the stored
		/// vectors themselves. TextClass yields only Coords, so its Direction and Normal stay
		/// unchanged, and a circle moves its centre without a change of radius.
		/// </summary>
		public virtual void Translate(T3DVector offset)
		{
			foreach (T3DVector p in GetPoints())
				p.AssignData(p + offset);
			InvalidateDisplay();
		}

		/// <summary>
		/// The text is the class name, the layer name in brackets when there is a layer, and the
		/// first point when there is one.
		/// </summary>
		public virtual string GetStatusString()
		{
			T3DVector p = GetPoints().FirstOrDefault();
			string layer = Layer == null ? "" : " [" + Layer.Name + "]";
			return GetType().Name + layer + (p == null ? "" : " " + p);
		}

		public virtual IViewObject GetViewObject(System.Windows.Forms.Control view)
		{
			var plan = view as EVOpenGLControl;
			// Returns null for any view that is not an EVOpenGLControl.
			return plan == null ? null : new EntityViewObject(this, plan);
		}

		public T3DRectPrism GetExtents() => new T3DRectPrism(GetPoints());

		/// <summary>
		/// The copy passes through WriteXml and ReadXml, so it holds only what serialisation keeps.
		/// It gets a new ID, and the layer object is set directly because ReadXml does not read
		/// Layer back. The class must be registered, because Create looks it up by ElementName.
		/// </summary>
		public BaseEntity Clone()
		{
			var e = new XElement(ElementName);
			WriteXml(e);
			BaseEntity copy = Create(ElementName);
			copy.ReadXml(e);
			copy.ID = Guid.NewGuid();
			copy.Layer = Layer;
			return copy;
		}

		/// <summary>
		/// The runtime class name, so a subclass such as NorthPointClass gets its own element and
		/// factory.
		/// </summary>
		public string ElementName => GetType().Name;

		public virtual void WriteXml(XElement e)
		{
			// Only the layer's ID is written. Resolving it back to a layer on loading is left to
			// the caller.
			e.SetAttributeValue("ID", ID);
			e.SetAttributeValue("Visible", Visible);
			if (Layer != null)
				e.SetAttributeValue("Layer", Layer.ID);
		}

		public virtual void ReadXml(XElement e)
		{
			// A missing ID attribute gets a new GUID and a missing Visible attribute reads as
			// true.
			ID = (Guid?)e.Attribute("ID") ?? Guid.NewGuid();
			Visible = (bool?)e.Attribute("Visible") ?? true;
		}

		public XElement ToXml()
		{
			var e = new XElement(ElementName);
			WriteXml(e);
			return e;
		}

		/// <summary>
		/// Keyed by the class name alone; registering another class with the same name replaces the
		/// earlier factory.
		/// </summary>
		public static void Register<T>() where T : BaseEntity, new() => _Factories[typeof(T).Name] = () => new T();

		public static BaseEntity Create(string elementName)
		{
			Func<BaseEntity> factory;
			return _Factories.TryGetValue(elementName, out factory) ? factory() : null;
		}

		static BaseEntity()
		{
			Register<PointClass>();
			Register<TextClass>();
			Register<CircleClass>();
			Register<NorthPointClass>();
			Register<PolylineClass>();
			Register<EVSurfaceClass>();
		}

		/// <summary>
		/// Round-trip format in the invariant culture, so values reload exactly and always use '.'
		/// as the decimal mark, which keeps the ',' and ';' separators in Points unambiguous.
		/// </summary>
		protected static string InvariantText(double v) => v.ToString("R", CultureInfo.InvariantCulture);

		protected static double ReadDouble(XAttribute a, double defaultValue = 0.0)
		{
			// A missing attribute gives defaultValue; text that is not a number makes double.Parse
			// throw.
			return a == null ? defaultValue : double.Parse(a.Value, CultureInfo.InvariantCulture);
		}

		protected static string InvariantText(T3DVector p) => InvariantText(p.X) + "," + InvariantText(p.Y) + "," + InvariantText(p.Z);

		/// <summary>
		/// Writes a Points child such as "1,2,3;4,5,6", with each vector's X, Y and Z separated by
		/// commas and vectors by semicolons.
		/// </summary>
		protected static void WritePoints(XElement e, IEnumerable<T3DVector> points) => e.SetElementValue("Points", string.Join(";", points.Select(InvariantText)));

		protected static List<T3DVector> ReadPoints(XElement e)
		{
			// A missing Points element reads as an empty list, and empty entries such as a
			// trailing ';' are skipped.
			string text = (string)e.Element("Points") ?? "";
			return text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(T3DVector.Parse).ToList();
		}
	}

	public class PointClass : BaseEntity
	{
		public PointClass()
		{
			Coords = new T3DVector();
			Name = "";
		}

		public PointClass(T3DVector coords, ILayer layer)
		{
			Coords = coords;
			Layer = layer;
			Name = "";
		}

		public T3DVector Coords { get; set; }

		public string Name { get; set; }

		public override IEnumerable<T3DVector> GetPoints()
		{
			yield return Coords;
		}

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("Name", Name);
			WritePoints(e, GetPoints());
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			Name = (string)e.Attribute("Name") ?? "";
			// With no stored point the coordinates default to a new T3DVector.
			Coords = ReadPoints(e).FirstOrDefault() ?? new T3DVector();
		}
	}

	public class TextClass : BaseEntity
	{
		public TextClass()
		{
			Coords = new T3DVector();
			Direction = new T3DVector(1, 0, 0);
			Normal = new T3DVector(0, 0, 1);
			Text = "";
			Height = 1.0;
		}

		public TextClass(T3DVector coords, T3DVector direction, T3DVector normal, ILayer layer)
			: this()
		{
			Coords = coords;
			Direction = direction;
			Normal = normal;
			Layer = layer;
		}

		public T3DVector Coords { get; set; }

		public T3DVector Direction { get; set; }

		public T3DVector Normal { get; set; }

		public string Text { get; set; }

		public double Height { get; set; }

		public override IEnumerable<T3DVector> GetPoints()
		{
			yield return Coords;
		}

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("Text", Text);
			e.SetAttributeValue("Height", InvariantText(Height));
			// Stored in the fixed order Coords, Direction, Normal. ReadXml applies them only when
			// exactly three are present; otherwise the defaults from the constructor remain.
			WritePoints(e, new[] { Coords, Direction, Normal });
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			Text = (string)e.Attribute("Text") ?? "";
			Height = ReadDouble(e.Attribute("Height"), 1.0);
			List<T3DVector> p = ReadPoints(e);
			if (p.Count == 3)
			{
				Coords = p[0];
				Direction = p[1];
				Normal = p[2];
			}
		}
	}

	public class CircleClass : BaseEntity
	{
		public CircleClass()
		{
			Centre = new T3DVector();
			Radius = 1.0;
		}

		public CircleClass(T3DVector centre, double radius, ILayer layer)
		{
			Centre = centre;
			Radius = radius;
			Layer = layer;
		}

		public T3DVector Centre { get; set; }

		public double Radius { get; set; }

		public override IEnumerable<T3DVector> GetPoints()
		{
			yield return Centre;
		}

		/// <summary>
		/// Returns count points evenly spaced, starting on the +X side and going anticlockwise at
		/// the centre's Z. Radius 2 about the origin with count 4 gives about (2,0), (0,2), (-2,0)
		/// and (0,-2). A count of zero or less gives an empty list.
		/// </summary>
		public List<T3DVector> ToPoints(int count)
		{
			var list = new List<T3DVector>();
			for (int i = 0; i < count; i++)
			{
				double a = 2 * Math.PI * i / count;
				list.Add(new T3DVector(Centre.X + Radius * Math.Cos(a), Centre.Y + Radius * Math.Sin(a), Centre.Z));
			}
			return list;
		}

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("Radius", InvariantText(Radius));
			WritePoints(e, GetPoints());
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			Radius = ReadDouble(e.Attribute("Radius"), 1.0);
			Centre = ReadPoints(e).FirstOrDefault() ?? new T3DVector();
		}
	}

	public class NorthPointClass : PointClass
	{
		/// <summary>
		/// Adds nothing to PointClass, but its own class name gives it a separate XML element and
		/// factory entry.
		/// </summary>
		public NorthPointClass() { }

		public NorthPointClass(T3DVector coords, ILayer layer) : base(coords, layer) { }
	}

	public enum PolylineClassType
	{
		Open,
		Closed,
		Single,
		Line,
		BlastBounds,
		pctHoleTrack,
		/// <summary>
		/// Aliases, so "Polyline" and "Polygon" parse to the same values as Open and Closed.
		/// </summary>
		Polyline = Open,
		Polygon = Closed,
	}

	public class EVPolyline
	{
		public EVPolyline() => CoordsList = new List<T3DVector>();

		public EVPolyline(bool single, List<T3DVector> coords)
		{
			Single = single;
			// The points are cloned, so the new polyline does not share vectors with the list
			// passed in.
			CoordsList = coords.Select(p => p.Clone()).ToList();
		}

		public bool Single { get; set; }

		public bool Closed { get; set; }

		public List<T3DVector> CoordsList { get; set; }

		public int Count => CoordsList.Count;

		public object Clone()
		{
			return new EVPolyline(Single, CoordsList) { Closed = Closed };
		}

		/// <summary>
		/// Sums the segments, adding the closing segment only when Closed and there are more than
		/// two points: the unit square (0,0), (1,0), (1,1), (0,1) gives 3 open and 4 closed.
		/// </summary>
		public double Length()
		{
			double len = 0.0;
			for (int i = 1; i < CoordsList.Count; i++)
				len += CoordsList[i].MagnOfDifference(CoordsList[i - 1]);
			if (Closed && CoordsList.Count > 2)
				len += CoordsList[0].MagnOfDifference(CoordsList[CoordsList.Count - 1]);
			return len;
		}

		public string CopyTextSpecial(int tag)
		{
			// Writes one line per point as tag,X,Y,Z, with up to three decimals in the invariant
			// culture: tag 7 and (1.23456, 2, 0) give "7,1.235,2,0".
			return string.Join(Environment.NewLine, CoordsList.Select(p => string.Join(",", tag.ToString(CultureInfo.InvariantCulture),
				p.X.ToString("0.###", CultureInfo.InvariantCulture), p.Y.ToString("0.###", CultureInfo.InvariantCulture), p.Z.ToString("0.###", CultureInfo.InvariantCulture))));
		}

		/// <summary>
		/// A Douglas–Peucker reduction: the first and last points are always kept, and Simplify
		/// marks the interior points that must stay. Each smoothing pass then replaces every
		/// interior point with the mean of itself and its two neighbours, reading from the previous
		/// pass, while the end points stay fixed.
		/// </summary>
		public void SimplifyPerpendicularDistance(double tolerance, int smoothing = 0)
		{
			if (CoordsList.Count > 2)
			{
				var keep = new bool[CoordsList.Count];
				keep[0] = keep[CoordsList.Count - 1] = true;
				Simplify(0, CoordsList.Count - 1, tolerance, keep);
				CoordsList = CoordsList.Where((p, i) => keep[i]).ToList();
			}
			for (int pass = 0; pass < smoothing && CoordsList.Count > 2; pass++)
			{
				var smoothed = new List<T3DVector> { CoordsList[0] };
				for (int i = 1; i < CoordsList.Count - 1; i++)
					smoothed.Add((CoordsList[i - 1] + CoordsList[i] + CoordsList[i + 1]) * (1.0 / 3.0));
				smoothed.Add(CoordsList[CoordsList.Count - 1]);
				CoordsList = smoothed;
			}
		}

		private void Simplify(int first, int last, double tolerance, bool[] keep)
		{
			double maxDist = 0.0;
			int index = -1;
			// Finds the interior point farthest from the chord from first to last, as measured by
			// DistanceToSegment.
			for (int i = first + 1; i < last; i++)
			{
				double d = EVGeometricAlgor.DistanceToSegment(CoordsList[i], CoordsList[first], CoordsList[last]);
				if (d > maxDist)
				{
					maxDist = d;
					index = i;
				}
			}
			// index stays -1 when there are no interior points or every distance is 0. A point at
			// exactly the tolerance is dropped, because the test is strict. Otherwise the farthest
			// point is kept and both halves are checked the same way.
			if (index >= 0 && maxDist > tolerance)
			{
				keep[index] = true;
				Simplify(first, index, tolerance, keep);
				Simplify(index, last, tolerance, keep);
			}
		}
	}

	public class PolylineClass : BaseEntity
	{
		public PolylineClass() : this(PolylineClassType.Open) { }

		public PolylineClass(PolylineClassType type)
		{
			PolylineType = type;
			CoordsList = new List<T3DVector>();
			Name = "";
		}

		public PolylineClass(PolylineClassType type, IEnumerable<T3DVector> coords, ILayer layer)
			: this(type)
		{
			CoordsList.AddRange(coords);
			Layer = layer;
		}

		/// <summary>
		/// With the layer given first, the result is a Closed polygon.
		/// </summary>
		public PolylineClass(ILayer layer, IEnumerable<T3DVector> coords) : this(PolylineClassType.Closed, coords, layer) { }

		public PolylineClassType PolylineType { get; set; }

		public List<T3DVector> CoordsList { get; set; }

		public string Name { get; set; }

		public int Count => CoordsList.Count;

		/// <summary>
		/// BlastBounds counts as closed as well as Closed.
		/// </summary>
		public bool IsClosed => PolylineType == PolylineClassType.Closed || PolylineType == PolylineClassType.BlastBounds;

		/// <summary>
		/// Returns the list itself, so Translate moves the stored points.
		/// </summary>
		public override IEnumerable<T3DVector> GetPoints() => CoordsList;

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("Type", PolylineType);
			e.SetAttributeValue("Name", Name);
			WritePoints(e, CoordsList);
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			PolylineClassType type;
			// A missing or unknown Type reads as Open.
			PolylineType = Enum.TryParse((string)e.Attribute("Type"), out type) ? type : PolylineClassType.Open;
			Name = (string)e.Attribute("Name") ?? "";
			CoordsList = ReadPoints(e);
		}
	}

	public class EVSurfaceClass : BaseEntity
	{
		public EVSurfaceClass()
		{
			Delaunay = new EVDelaunay();
			Name = "";
		}

		public EVSurfaceClass(ILayer layer)
			: this()
		{
			Layer = layer;
		}

		public EVDelaunay Delaunay { get; set; }

		public string Name { get; set; }

		public override IEnumerable<T3DVector> GetPoints() => Delaunay.Points;

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("Name", Name);
			WritePoints(e, Delaunay.Points);
			// Triangles are written as comma-joined triples separated by ';'. ReadXml parses each
			// triple back into an int array and passes them, with the points, to the EVDelaunay
			// constructor.
			e.SetElementValue("Triangles", string.Join(";", Delaunay.Triangles.Select(t => t[0] + "," + t[1] + "," + t[2])));
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			Name = (string)e.Attribute("Name") ?? "";
			string tris = (string)e.Element("Triangles") ?? "";
			Delaunay = new EVDelaunay(ReadPoints(e), tris.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(s => s.Split(',').Select(int.Parse).ToArray()).ToList());
		}
	}

	public class SmallEntityOwner : IEntityOwner
	{
		private readonly List<BaseEntity> _Entities = new List<BaseEntity>();

		public IEnumerable<BaseEntity> Entities() => _Entities;

		public void AddEntity(BaseEntity entity, bool select = false)
		{
			// The owner is set on every add. The same entity added twice appears twice, and
			// RemoveEntity takes out only its first occurrence and leaves Owner as it was.
			entity.Owner = this;
			_Entities.Add(entity);
		}

		public void RemoveEntity(BaseEntity entity) => _Entities.Remove(entity);
	}
}
