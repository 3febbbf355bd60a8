// Stand-in for the 3D renderer: the part of the plan control that lays the project's image overlays under the plan.
using System.Drawing;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Forms;

namespace Galmevo.EVLibrary
{
    public partial class EVOpenGLControl
    {
        partial void DrawBackgroundCore(Graphics g)
        {
            SPBaseBlast project = _DataOwner as SPBaseBlast;
            if (project == null)
                return;
            foreach (SPImageOverlays.ImageOverlay overlay in SPImageOverlays.For(project))
            {
                Image image = SPImageOverlays.ImageOf(overlay.FileName);
                if (image == null)
                    continue;
                PointF[] corners =
                {
                    WorldToScreen(overlay.MinX, overlay.MaxY), WorldToScreen(overlay.MaxX, overlay.MaxY), WorldToScreen(overlay.MinX, overlay.MinY)
                };
                g.DrawImage(image, corners);
            }
        }
    }
}
