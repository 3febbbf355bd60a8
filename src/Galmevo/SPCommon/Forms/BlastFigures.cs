using System;
using System.Collections.Generic;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // The figures of a set of holes that the calculation windows show: drilling, explosive per product, the volume broken (each hole's square of nearest spacing times the bench height) and the charge firing together.
    public class BlastFigures
    {
        public const double DefaultWindowMs = 8.0;

        public BlastFigures(IEnumerable<BaseHole> holes)
        {
            Holes = holes.ToList();
            HoleCount = Holes.Count;
            DrilledLength = Holes.Sum(h => h.Length);
            ExplosiveMass = Holes.Sum(h => h.Loading.ExplosiveMass(h.Diameter));
            // Each hole breaks the square of the plan distance to its nearest neighbour (its burden times spacing on a square pattern).
            Area = Holes.Sum(h => Math.Pow(Holes.Where(o => o != h).Select(o => o.Coords.PlanDistance(h.Coords)).Where(d => d > 0.0).DefaultIfEmpty(0.0).Min(), 2));
            BenchHeight = HoleCount == 0 ? 0.0 : Holes.Average(h => Math.Abs(h.Coords.Z - h.Toe.Z));
            Volume = Area * BenchHeight;
            PowderFactor = Volume > 0.0 ? ExplosiveMass / Volume : 0.0;
            FirstFiring = HoleCount == 0 ? 0.0 : Holes.Min(h => h.FiringTime);
            LastFiring = HoleCount == 0 ? 0.0 : Holes.Max(h => h.FiringTime);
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
