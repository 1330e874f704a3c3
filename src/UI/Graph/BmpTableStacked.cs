namespace UI.Graph
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Security.Cryptography;

	/// <summary>
	/// Height is left at 0 here and filled in by the stacked table's layout pass.
	/// </summary>
	public struct DataPointText { 
		public string XStr;//0
		public string YStr;//1 value formatted to display the bit fractionally.
		public float Height;
		/// <summary>
		/// Create a data point by a x string, y string.
		/// </summary>
		/// <param name="strX"></param>
		/// <param name="strY"></param>
		public DataPointText(string strX, string strY)
		{
			XStr = strX;
			YStr = strY;
			Height = 0;
		}
	}

	public class DataSeriesText {
		internal Color m_LineColour = Color.Empty;
		internal List<DataPointText> m_DataPoints = new List<DataPointText>();

		internal void AddDataPoint(string p, string p_2) {
			m_DataPoints.Add(new DataPointText(p, p_2));
		}
	}

	/// <summary>
	/// Each text series is drawn as its own two-column table, with labels on the left and values on
	/// the right, stacked top to bottom with gaps between them.
	/// </summary>
	internal class BmpTableStacked : BmpViewBase {
		private Size m_TableBmSize;
		internal List<DataSeriesText> m_TextDataSeries = new List<DataSeriesText>();
		internal List<DataSeriesText> m_DataSeries = new List<DataSeriesText>();
		
		private int m_TableGap = 5; // top size of each table.
		private int m_TableHMargin = 10;
		public BmpTableStacked(Size sz): base(sz) {
			m_Font = new Font("Arial Unicode MS", 10, FontStyle.Bold);
		}

		/// <summary>
		/// Add a data series and set a flag to update the chart.
		/// </summary>
		/// <param name="ds">DataSeries to add to the chart.</param>
		/// <returns>Number of data series there are in the chart.</returns>
		public int AddDataSeries(DataSeriesText ds) {
			m_TextDataSeries.Add(ds);
			m_bGraphChanged = true;
			return m_TextDataSeries.Count;
		}

		/// <summary>
		/// Set flag to update when data is cleared.
		/// </summary>
		public override void Clear() {
			m_TextDataSeries.Clear();
			m_DataSeries.Clear();
			m_bGraphChanged = true;
		}

		/// <summary>
		/// Draw the data the series data to the bitmap.
		/// </summary>
		/// <param name="bReCreateBm">Bitmap should be re-created on draw.</param>
		/// <param name="bmWidth">Bitmap width.</param>
		/// <param name="bmHeight">Bitmap height.</param>
		protected override void CreateBitmap(bool bReCreateBm, int bmWidth, int bmHeight) {
			if (m_TextDataSeries.Count <= 0) {
				m_DrawnBitmap = null;
				return;
			}
			if (m_DrawnBitmap == null || bReCreateBm) {
				GC.Collect();

				m_DrawnBitmap = null;
				// Create the drawn bitmap.
				m_DrawnBitmap = new Bitmap(bmWidth, bmHeight);
			}

			// Draw background.
			Graphics g = Graphics.FromImage(m_DrawnBitmap);
			g.Clear(m_BackColor);

			SizeF textSize;
			// These start at 50 so narrow text still gets columns of at least 50 pixels plus
			// margins.
			float maxXTitleWidth = 50;
			float maxYFormattedTextWidth = 50;
			// The height starts with one gap, adds one gap after each table and one more at the
			// end, e.g. 2 tables of 3 rows at 16 give 5 + 53 + 53 + 5 = 116.
			float perTableHeight = m_TableGap;
			float tableHeight = 0;
			for (int i = 0; i < m_TextDataSeries.Count; i++) { // compute table height and width.
				var curDSeries = m_TextDataSeries[i];
				for (int j = 0; j < curDSeries.m_DataPoints.Count; j++) {
					var curData = curDSeries.m_DataPoints[j];
					textSize = g.MeasureString(curData.XStr, m_Font);
					maxXTitleWidth = Math.Max(maxXTitleWidth, textSize.Width);//Title
					// The row height is the taller of the label and value measurements.
					tableHeight = textSize.Height;

					textSize = g.MeasureString(curData.YStr, m_Font);
					maxYFormattedTextWidth = Math.Max(maxYFormattedTextWidth, textSize.Width);
					tableHeight = Math.Max(tableHeight, textSize.Height);
					perTableHeight += tableHeight;
					curData.Height = tableHeight;
					// DataPointText is a struct, so the changed copy must be written back or the
					// height is lost.
					curDSeries.m_DataPoints[j] = curData;
				}
				perTableHeight += m_TableGap;
			}
			perTableHeight += m_TableGap; // last table
			// The margin is added on both sides of each column.
			maxXTitleWidth += m_TableHMargin * 2;
			maxYFormattedTextWidth += m_TableHMargin * 2;

			m_TableBmSize.Width = (int)(maxYFormattedTextWidth + maxXTitleWidth);
			m_TableBmSize.Height = (int)perTableHeight;

			int origX, origY, viewWidth, viewHeight; //Draw Table
			int border = 2; // Border width
			if(m_TableBmSize.Width>bmWidth || m_TableBmSize.Height > bmHeight) {
				viewWidth = Math.Max(m_TableBmSize.Width, bmWidth) ;
				viewHeight = Math.Max(m_TableBmSize.Height + border, bmHeight);
				m_DrawnBitmap.Dispose();

				m_DrawnBitmap = new Bitmap(viewWidth, viewHeight);
			}

			g = Graphics.FromImage(m_DrawnBitmap);
			g.Clear(BackColor);

			Pen outLine = new Pen(m_LineColor, border);
			origX = Math.Max(0, (bmWidth - m_TableBmSize.Width) / 2);
			origY = Math.Max(0, (bmHeight - m_TableBmSize.Height) / 2);
			viewWidth = m_TableBmSize.Width;
			viewHeight = m_TableBmSize.Height;

			outLine.Color = Color.Gray;
			outLine.Width = 0.05F;

			SolidBrush drawBrush = new SolidBrush(Color.MediumPurple);
			origY += m_TableGap;
			int textX, textX2;
			StringFormat sfLeftAlign = new StringFormat();
			StringFormat sfRightAlign = new StringFormat();
			sfLeftAlign.Alignment = StringAlignment.Near;
			sfRightAlign.Alignment = StringAlignment.Far;
			
			textX = origX + m_TableHMargin;
			// Right-aligned values end one margin inside the table's right edge.
			textX2 = origX + viewWidth - m_TableHMargin;
			for (int i = 0; i < m_TextDataSeries.Count; i++) {
				int perTableY = origY;
				var dseries = m_TextDataSeries[i];
				drawBrush.Color = dseries.m_LineColour;
				for (int j = 0; j < dseries.m_DataPoints.Count; j++) {
					var curData = dseries.m_DataPoints[j];

					// With no line alignment set, the point is the top of the text, so origY moves
					// down after drawing.
					g.DrawString(curData.XStr,  m_Font, drawBrush, textX, origY, sfLeftAlign);
					g.DrawString(curData.YStr, m_Font, drawBrush, textX2, origY, sfRightAlign);
					origY += (int)curData.Height;
					// Only the first row is underlined, which sets it apart as the table's header.
					if(j == 0)
						g.DrawLine(outLine, origX, origY, origX + m_TableBmSize.Width, origY);
				}
				// Each table is framed as two rectangles, one for the label column and one for the
				// value column.
				g.DrawRectangle(outLine, origX, perTableY, (int)maxXTitleWidth, origY - perTableY);
				g.DrawRectangle(outLine, origX + (int)maxXTitleWidth, perTableY, (int)maxYFormattedTextWidth, origY - perTableY);


				origY += m_TableGap;
			}
		}
	}
}
