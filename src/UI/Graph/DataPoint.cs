/*
 * Holds one X,Y pair in double precision, the element type of a series point list.
 */
namespace UI.Graph
{
    public struct DataPoint
    {
        public double X;
        public double Y;

        public DataPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
