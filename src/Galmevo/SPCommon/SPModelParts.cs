// The parts of a project that its operations keep besides entities: ties, groups, loading rules, costs, the site transform, the vibration model, the cloud vibration domain.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	/// <summary>
	/// A timing link between two holes, stored as the IDs of its end holes plus a delay; it has no
	/// coordinates of its own.
	/// </summary>
	public class SPTie : BaseEntity
	{
		public Guid FromHole { get; set; }

		public Guid ToHole { get; set; }

		public double Delay { get; set; }

		public override IEnumerable<T3DVector> GetPoints()
		{
			if (Owner == null)
				yield break;
			// Ordering by the test for ToHole puts the from-hole first and the to-hole last. An
			// end whose hole is missing yields no point.
			foreach (BaseNode n in Owner.Entities().OfType<BaseNode>().Where(x => x.ID == FromHole || x.ID == ToHole).OrderBy(x => x.ID == ToHole))
				yield return n.Coords;
		}

		/// <summary>
		/// Moving a tie only redraws it, since its ends are read from the holes each time.
		/// </summary>
		public override void Translate(T3DVector offset) => InvalidateDisplay();

		public override void WriteXml(XElement e)
		{
			base.WriteXml(e);
			e.SetAttributeValue("From", FromHole);
			e.SetAttributeValue("To", ToHole);
			e.SetAttributeValue("Delay", Delay);
		}

		public override void ReadXml(XElement e)
		{
			base.ReadXml(e);
			// Missing attributes read as Guid.Empty and a zero delay instead of failing.
			FromHole = (Guid?)e.Attribute("From") ?? Guid.Empty;
			ToHole = (Guid?)e.Attribute("To") ?? Guid.Empty;
			Delay = (double?)e.Attribute("Delay") ?? 0.0;
		}
	}

	public class SPGroup
	{
		public SPGroup(string name)
		{
			Name = name;
			Members = new List<Guid>();
		}

		public string Name { get; set; }

		public List<Guid> Members { get; }
	}

	public class SPLoadingRule
	{
		/// <summary>
		/// A negative hole type marks a rule that applies to any hole; -1 is the default.
		/// </summary>
		public int HoleType { get; set; } = -1;

		public string ProductRID { get; set; } = "";

		public string ProductName { get; set; } = "";

		public double ProductDensity { get; set; } = 1.0;

		public double Stemming { get; set; } = 2.5;

		public XElement ToXml()
		{
			return new XElement("Rule", new XAttribute("HoleType", HoleType), new XAttribute("RID", ProductRID), new XAttribute("Name", ProductName),
				new XAttribute("Density", ProductDensity), new XAttribute("Stemming", Stemming));
		}

		public static SPLoadingRule FromXml(XElement e)
		{
			return new SPLoadingRule
			{
				HoleType = (int?)e.Attribute("HoleType") ?? -1,
				ProductRID = (string)e.Attribute("RID") ?? "",
				ProductName = (string)e.Attribute("Name") ?? "",
				ProductDensity = (double?)e.Attribute("Density") ?? 1.0,
				Stemming = (double?)e.Attribute("Stemming") ?? 2.5,
			};
		}
	}

	public class SPLoadingRules
	{
		public SPLoadingRules() => Rules = new List<SPLoadingRule>();

		public List<SPLoadingRule> Rules { get; }

		/// <summary>
		/// A rule for the hole's exact type wins. Otherwise the first catch-all rule with a
		/// negative type is used, and the result is null when neither exists.
		/// </summary>
		public SPLoadingRule RuleFor(SPHole hole) => Rules.FirstOrDefault(r => r.HoleType == hole.HoleType) ?? Rules.FirstOrDefault(r => r.HoleType < 0);
	}

	public class ResourceCostMgr
	{
		public ResourceCostMgr() => ProductCosts = new Dictionary<string, double>();

		public Dictionary<string, double> ProductCosts { get; }

		public double DrillingCostPerMetre { get; set; }

		public double CostOf(string rid, double quantity)
		{
			double cost;
			// A null product ID is looked up as an empty key. A product with no price costs 0;
			// otherwise the cost is price times quantity, so 2.5 × 400 gives 1000.
			return ProductCosts.TryGetValue(rid ?? "", out cost) ? cost * quantity : 0.0;
		}
	}

	public class SPSpatialTransform
	{
		public double OriginLatitude { get; set; }

		public double OriginLongitude { get; set; }

		public double OriginX { get; set; }

		public double OriginY { get; set; }

		public double Convergence { get; set; }

		public bool IsValid { get; set; }

		/// <summary>
		/// Rotates the offset from the origin by Convergence degrees into east and north, then
		/// turns them into degrees on a flat approximation. Each 111320 units north adds one degree
		/// of latitude. East is also divided by the cosine of the origin latitude, so at 60° an
		/// east step counts for twice as much longitude.
		/// </summary>
		public void ToLatLon(double x, double y, out double latitude, out double longitude)
		{
			double c = Convergence * Math.PI / 180.0;
			double dx = x - OriginX;
			double dy = y - OriginY;
			double east = dx * Math.Cos(c) - dy * Math.Sin(c);
			double north = dx * Math.Sin(c) + dy * Math.Cos(c);
			latitude = OriginLatitude + north / 111320.0;
			longitude = OriginLongitude + east / (111320.0 * Math.Cos(OriginLatitude * Math.PI / 180.0));
		}
	}

	public class AvmDomain
	{
		public AvmDomain()
		{
			Boundary = new List<T3DVector>();
			K = 1140.0;
			B = 1.6;
		}

		public string GlobalID { get; set; }

		public string Name { get; set; }

		public bool Withdrawn { get; set; }

		public List<T3DVector> Boundary { get; }

		public double K { get; set; }

		public double B { get; set; }
	}
}
