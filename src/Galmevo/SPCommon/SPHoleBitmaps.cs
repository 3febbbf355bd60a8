// The hole symbols that a plan view's textures are made from; the plan view stand-in draws its holes itself and reads none.
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	public class SPHoleBitmaps
	{
		public SPHoleBitmaps(EVOpenGLControl view)
		{
		}
	}
}
