/*
 * Holds one single-precision X,Y pair. Code inside UI.Graph resolves PointF to this type ahead of
 * any imported System.Drawing.PointF.
 */
namespace UI.Graph
{
    public struct PointF
    {
        public float X;
        public float Y;

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}
