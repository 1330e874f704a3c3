using System.Windows.Forms;

using Resco.Controls.OutlookControls;
using Resco.Charting;

using Welvirix.SqlPersistence;
using Welvirix.Doc;
using Welvirix.CommonResources;
using Welvirix.ResourceMgr;

using UI.Menu;
using UI.ReportSelect;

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
