/*
 * Holds one procedure step, which is either a test point (set point, tolerance, log flag) or a
 * message-only entry. m_PointType records which constructor built it. The fields are internal, so
 * other code in the assembly reads them directly.
 */
namespace Welvirix.Doc
{
    //-----------------------------------------------------
    class DuciProcTestPoint
    {
        internal E_DOC_TEST_POINT_TYPE m_PointType;
        internal double m_SetPoint;
        internal double m_Tolerance;
        internal bool m_bLogPoint;
        internal string m_TestMessage;

        /// <summary>
        /// Leaves every field at its default, so m_PointType takes the enum's zero value.
        /// </summary>
        public DuciProcTestPoint()
        {

        }
        /// <summary>
        /// a test point 
        /// </summary>
        public DuciProcTestPoint(double val, double tol, bool bLog)
        {
            m_SetPoint = val;
            m_Tolerance = tol;
            m_bLogPoint = bLog;
            m_PointType = Welvirix.Doc.E_DOC_TEST_POINT_TYPE.TEST_POINT;

        }
        /// <summary>
        /// a message only
        /// </summary>
        public DuciProcTestPoint(string msg)
        {
            // A message entry leaves set point and tolerance at 0 and the log flag false.
            m_TestMessage = msg;
            m_PointType = Welvirix.Doc.E_DOC_TEST_POINT_TYPE.MESSAGE;
        }

    }

}
