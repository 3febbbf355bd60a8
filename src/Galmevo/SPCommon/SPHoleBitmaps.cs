// The symbols holes are drawn with on a plan view, one bitmap per hole state.
using System;
using System.Collections.Generic;
using System.Drawing;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon
{
	public class SPHoleBitmaps : IDisposable
	{
		private readonly Dictionary<SPHoleState, Bitmap> _Bitmaps = new Dictionary<SPHoleState, Bitmap>();

		public SPHoleBitmaps(EVOpenGLControl view) => View = view;

		public EVOpenGLControl View { get; }

		public Bitmap Symbol(SPHoleState state)
		{
			Bitmap bmp;
			if (!_Bitmaps.TryGetValue(state, out bmp))
			{
				Color color = Color.Blue;
				foreach (Tuple<SPHoleState, Color> s in SPHoleViewObj.StateColours)
				{
					if (s.Item1 != SPHoleState.None && (state & s.Item1) != 0)
						color = s.Item2;
				}
				bmp = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(bmp))
				using (var pen = new Pen(color, 2f))
				{
					g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					if ((state & (SPHoleState.PartiallyLoaded | SPHoleState.FullyLoaded)) != 0)
					{
						using (var brush = new SolidBrush(color))
							g.FillEllipse(brush, 2, 2, 12, 12);
					}
					g.DrawEllipse(pen, 2, 2, 12, 12);
				}
				_Bitmaps[state] = bmp;
			}
			return bmp;
		}

		public void Dispose()
		{
			foreach (Bitmap b in _Bitmaps.Values)
				b.Dispose();
			_Bitmaps.Clear();
		}
	}
}
