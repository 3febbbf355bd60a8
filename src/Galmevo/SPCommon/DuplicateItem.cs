// A hole whose ID repeats another's, as the duplicate check lists it.
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
	public class DuplicateItem
	{
		public DuplicateItem(BaseHole hole)
		{
			Hole = hole;
			OriginalID = hole.HoleID;
		}

		public BaseHole Hole { get; }

		public string OriginalID { get; }

		public override string ToString() => OriginalID + " (" + Hole.Coords + ")";
	}
}
