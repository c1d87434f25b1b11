using Microsoft.Xna.Framework;

namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// Free camera. While it is in GameState.objects the view is taken from pos, xrot and yrot.
    /// </summary>
    public class Freecam : PhysObj
    {
        public static Vector3 pos;
        public static float xrot, yrot;
    }
}
