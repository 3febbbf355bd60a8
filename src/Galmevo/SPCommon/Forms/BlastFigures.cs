using System;
using System.Collections.Generic;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // The figures of a set of holes that the calculation windows show: drilling, explosive per product, the volume broken (each hole's spacing times burden times the bench height) and the charge firing together.
    public class BlastFigures
    {
        public const double DefaultWindowMs = 8.0;

        public BlastFigures(IEnumerable<BaseHole> holes)
        {
            Holes = holes.ToList();
            HoleCount = Holes.Count;
            DrilledLength = Holes.Sum(h => h.Length);
            ExplosiveMass = Holes.Sum(h => h.Loading.ExplosiveMass(h.Diameter));
            Area = Holes.Sum(h => HoleArea(h, Holes));
            BenchHeight = HoleCount == 0 ? 0.0 : Holes.Average(h => Math.Abs(h.Coords.Z - h.Toe.Z));
            Volume = Area * BenchHeight;
            PowderFactor = Volume > 0.0 ? ExplosiveMass / Volume : 0.0;
            FirstFiring = HoleCount == 0 ? 0.0 : Holes.Min(h => h.FiringTime);
            LastFiring = HoleCount == 0 ? 0.0 : Holes.Max(h => h.FiringTime);
        }

        // A hole's share of the pattern, its spacing times its burden: the plan distance to its nearest hole times that to the nearest hole off that first direction (on a single row, the first distance again).
        public static double HoleArea(BaseHole hole, IEnumerable<BaseHole> holes)
        {
            Func<BaseHole, double> distance = o => o.Coords.PlanDistance(hole.Coords);
            List<BaseHole> near = holes.Where(o => distance(o) > 0.0).OrderBy(distance).ToList();
            if (near.Count == 0)
                return 0.0;
            double first = distance(near[0]);
            T3DVector a = near[0].Coords - hole.Coords;
            // Off the first direction: the sine of the angle between the two directions is not nil.
            return first * near.Where(o => Math.Abs(a.X * (o.Coords.Y - hole.Coords.Y) - a.Y * (o.Coords.X - hole.Coords.X)) > 1e-6 * first * distance(o)).Select(distance).DefaultIfEmpty(first).First();
        }

        public List<BaseHole> Holes { get; }
        public int HoleCount { get; }
        public double DrilledLength { get; }
        public double ExplosiveMass { get; }
        public double Area { get; }
        public double BenchHeight { get; }
        public double Volume { get; }
        public double PowderFactor { get; }
        public double FirstFiring { get; }
        public double LastFiring { get; }

        public List<Tuple<string, double, double>> ProductTotals()
        {
            return Holes.SelectMany(h => h.Loading.Decks.Where(d => d.Explosive != null).Select(d => new { Name = d.Explosive.Name, Mass = d.Mass(h.Diameter), d.Length }))
                .GroupBy(x => x.Name)
                .OrderBy(g => g.Key)
                .Select(g => Tuple.Create(g.Key, g.Sum(x => x.Mass), g.Sum(x => x.Length)))
                .ToList();
        }

        public List<Tuple<double, int, double>> FiringWindows(double windowMs)
        {
            List<BaseHole> ordered = Holes.OrderBy(h => h.FiringTime).ToList();
            List<Tuple<double, int, double>> windows = new List<Tuple<double, int, double>>();
            for (int i = 0; i < ordered.Count; i++)
            {
                double start = ordered[i].FiringTime;
                if (i > 0 && ordered[i - 1].FiringTime == start)
                    continue;
                int count = 0;
                double mass = 0.0;
                for (int j = i; j < ordered.Count && ordered[j].FiringTime < start + windowMs; j++)
                {
                    count++;
                    mass += ordered[j].Loading.ExplosiveMass(ordered[j].Diameter);
                }
                windows.Add(Tuple.Create(start, count, mass));
            }
            return windows;
        }

        public double MaxInstantaneousCharge(double windowMs)
        {
            List<Tuple<double, int, double>> windows = FiringWindows(windowMs);
            return windows.Count == 0 ? 0.0 : windows.Max(w => w.Item3);
        }

        public static double PeakParticleVelocity(double k, double b, double distance, double charge)
        {
            if (charge <= 0.0 || distance <= 0.0)
                return 0.0;
            return k * Math.Pow(distance / Math.Sqrt(charge), -b);
        }
    }
}
