// The site law vibration model of a project: peak particle velocity from scaled distance.
using System;

namespace Galmevo.SPCommon.Vibration
{
	public class SPMSWModel
	{
		public SPMSWModel()
		{
			K = 1140.0;
			B = 1.6;
		}

		public double K { get; set; }

		public double B { get; set; }

		public int NumRuns { get; private set; }

		public double PPV(double distance, double chargeMass)
		{
			if (chargeMass <= 0.0)
				return 0.0;
			NumRuns++;
			double sd = Math.Max(distance, 0.1) / Math.Sqrt(chargeMass);
			return K * Math.Pow(sd, -B);
		}

		public double DistanceFor(double ppv, double chargeMass) => Math.Sqrt(chargeMass) * Math.Pow(ppv / K, -1.0 / B);
	}
}
