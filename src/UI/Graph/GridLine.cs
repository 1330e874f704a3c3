/*
 * Describes one graph grid line: its position, orientation flag, width, colour and mid-point flag,
 * plus the label text and the StringFormat used to draw it. Both constructors store their
 * arguments and call SetText. SetText sets the label from the position and picks the alignment
 * from m_bHoriz, and DataSeries may later overwrite that alignment.
 */
using System.Drawing;

namespace UI.Graph
{
    public class GridLine
    {

        internal float m_Posn;
        internal bool m_bHoriz;
        internal float m_LineWidth;
        internal Color m_LineColor;
        internal bool m_bVisible;
        internal SizeF m_TextSize;
        internal string m_Str;
        internal bool m_MidPoint;


        // Bit rubbish cos is same and is re assigned,  should set this text
        // when create bitmap later when know where it is
        internal StringFormat m_StrFmt = new StringFormat();

        /// <summary>
        /// The label is the default float ToString text, e.g. 2.5f gives "2.5" under the current
        /// culture. When m_bHoriz is true the label is right-aligned and vertically centred;
        /// otherwise it is centred horizontally and aligned to the top.
        /// </summary>
        void SetText()
        {
            m_Str = this.m_Posn.ToString();


            if (m_bHoriz)
            {
                m_StrFmt.Alignment = StringAlignment.Far; // Horizontal
                m_StrFmt.LineAlignment = StringAlignment.Center; // vertical
            }
            else
            {
                m_StrFmt.Alignment = StringAlignment.Center;
                m_StrFmt.LineAlignment = StringAlignment.Near;
            }

        }

        public GridLine(float posn, bool bHoriz, bool bMidPoint, float lineWidth, Color col)
        {
            this.m_Posn = posn;
            this.m_bHoriz = bHoriz;
            this.m_LineWidth = lineWidth;
            this.m_LineColor = col;
            this.m_Str = string.Empty;
            this.m_TextSize = SizeF.Empty;
            this.m_bVisible = true;
            this.m_MidPoint = bMidPoint;
            SetText();
        }

        /// <summary>
        /// This constructor fixes the width at 0.1 and the colour at black, and stores bDashed in
        /// m_MidPoint.
        /// </summary>
        public GridLine(double posn, bool bHoriz, bool bDashed)
        {
            this.m_Posn = (float)posn;
            this.m_bHoriz = bHoriz;
            this.m_LineWidth = 0.1F;
            this.m_LineColor = Color.Black;
            this.m_TextSize = SizeF.Empty;
            this.m_Str = string.Empty;
            this.m_bVisible = true;
            this.m_MidPoint = bDashed;
            SetText();

        }
    }
}
