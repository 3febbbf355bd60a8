// 3D points and boxes of the design.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// A mutable class: the operators return new vectors, but the setters and AssignData change it
	/// in place, so a shared instance shares every change.
	/// </summary>
	public class T3DVector
	{
		public T3DVector() { }

		public T3DVector(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public T3DVector(T3DVector source) : this(source.X, source.Y, source.Z) { }

		public double X { get; set; }

		public double Y { get; set; }

		public double Z { get; set; }

		public double Magnitude => Math.Sqrt(X * X + Y * Y + Z * Z);

		/// <summary>
		/// Full 3D distance; PlanDistance below ignores Z.
		/// </summary>
		public double MagnOfDifference(T3DVector other) => (this - other).Magnitude;

		public double PlanDistance(T3DVector other)
		{
			double dx = X - other.X;
			double dy = Y - other.Y;
			return Math.Sqrt(dx * dx + dy * dy);
		}

		public void AssignData(T3DVector source)
		{
			X = source.X;
			Y = source.Y;
			Z = source.Z;
		}

		public T3DVector Clone() => new T3DVector(X, Y, Z);

		public T3DVector Normalised()
		{
			double m = Magnitude;
			// A zero-length vector gives the zero vector instead of NaN components.
			return m == 0.0 ? new T3DVector() : new T3DVector(X / m, Y / m, Z / m);
		}

		public static T3DVector operator +(T3DVector a, T3DVector b) => new T3DVector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

		public static T3DVector operator -(T3DVector a, T3DVector b) => new T3DVector(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

		public static T3DVector operator *(T3DVector a, double f) => new T3DVector(a.X * f, a.Y * f, a.Z * f);

		/// <summary>
		/// t = 0 gives a, 1 gives b; e.g. (0,0,0) and (2,4,0) at 0.5 give (1,2,0).
		/// </summary>
		public static T3DVector Lerp(T3DVector a, T3DVector b, double t) => a + (b - a) * t;

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###},{2:0.###}", X, Y, Z);
		}

		/// <summary>
		/// Reads the invariant comma form ToString writes; Z is optional, so "1.5,2" gives (1.5, 2,
		/// 0), and fewer than two parts throws.
		/// </summary>
		public static T3DVector Parse(string text)
		{
			string[] parts = text.Split(',');
			return new T3DVector(
				double.Parse(parts[0], CultureInfo.InvariantCulture),
				double.Parse(parts[1], CultureInfo.InvariantCulture),
				parts.Length > 2 ? double.Parse(parts[2], CultureInfo.InvariantCulture) : 0.0);
		}
	}

	public class T3DRectPrism
	{
		public T3DRectPrism()
		{
			// Starts inverted so the first Include sets both corners to that point; IsEmpty only
			// compares X.
			Min = new T3DVector(double.MaxValue, double.MaxValue, double.MaxValue);
			Max = new T3DVector(double.MinValue, double.MinValue, double.MinValue);
		}

		public T3DRectPrism(IEnumerable<T3DVector> points)
			: this()
		{
			foreach (T3DVector p in points)
				Include(p);
		}

		public T3DVector Min { get; }

		public T3DVector Max { get; }

		public bool IsEmpty => Min.X > Max.X;

		public T3DVector Centre => IsEmpty ? new T3DVector() : (Min + Max) * 0.5;

		public void Include(T3DVector p)
		{
			Min.X = Math.Min(Min.X, p.X);
			Min.Y = Math.Min(Min.Y, p.Y);
			Min.Z = Math.Min(Min.Z, p.Z);
			Max.X = Math.Max(Max.X, p.X);
			Max.Y = Math.Max(Max.Y, p.Y);
			Max.Z = Math.Max(Max.Z, p.Z);
		}

		public void Include(T3DRectPrism other)
		{
			// An empty box is skipped, as its inverted corners would stretch this box to the
			// extreme values.
			if (!other.IsEmpty)
			{
				Include(other.Min);
				Include(other.Max);
			}
		}
	}
}
