using System;
using System.Drawing;
using System.Windows.Forms;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// Level editor window. Its one control is the surface the game can draw on; current is the
    /// name of the level file last picked in GameState.load's dialog.
    /// </summary>
    public class Editor : Form
    {
        public static string current = "";
        private PictureBox drawSurface = new PictureBox();

        public Editor()
        {
            Text = "Editor";
            ClientSize = new Size(640, 480);
            drawSurface.Dock = DockStyle.Fill;
            Controls.Add(drawSurface);
        }

        public IntPtr getDrawSurface()
        {
            return drawSurface.Handle;
        }
    }
}
