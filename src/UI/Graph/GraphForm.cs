/*
 * A plain holder with no logic for a chart selection: a validity flag, two DataPoint fields, a
 * DataSeries and a point number.
 */
using System.Windows.Forms;

using Resco.Controls.OutlookControls;
using Resco.Charting;

using Welvirix.Doc;


namespace UI.Graph
{
    public class SelectedGraphPoint
    {
        public bool m_bValid;
        public DataPoint m_Point;
        public DataPoint m_ChartPoint;
        public DataSeries m_DataSeries;
        public int m_PointNum;

        public SelectedGraphPoint()
        {
        }
    }
}
