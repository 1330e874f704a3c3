/*
 * Renders data series as a text table onto a bitmap, with optional group-title, series-title and
 * X/Y-title header rows above one row per data point. CreateBitmap first measures every title and
 * formatted value to size uniform columns and rows, enlarges the bitmap when the table doesn't
 * fit, then draws the outline and gray grid lines, and finally writes the text series by series
 * from left to right. In normal mode each data group shares one X column followed by one Y column
 * per series; in wide mode every series gets its own X and Y column pair. ShouldDrawXValues and
 * IsGroupXCol map series and column indices onto that layout, and CurSel highlights the same row
 * index in every series.
 */
namespace UI.Graph
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Security.Cryptography;

	/// <summary>
	/// Table renderer whose column layout depends on WideMode, the inherited data-group count and
	/// the group titles in m_TitleList.
	/// </summary>
	public class BmpTable : BmpViewBase {
		// Temporary variables for drawing.
		private Size m_TableBmSize;
		/// <summary>
		/// One title per column group, drawn centred over its group in an extra top row.
		/// </summary>
		public List<string> m_TitleList = new List<string>();
		private bool m_bWideMode = false;
		private bool m_bBestFitCol = false;
		/// <summary>
		/// Row index highlighted with the selection colour in every series; -1 matches no row,
		/// because row indices start at 0.
		/// </summary>
		private int m_CurSel = -1;
		public BmpTable(Size sz): base (sz){
			
		}

		public bool WideMode {
			get { return m_bWideMode; }
			set { m_bWideMode = value; }
		}

		public int CurSel {
			get { return m_CurSel; }
			set { m_CurSel = value; }
		}

		/// <summary>
		/// Draw the data the series data to the bitmap.
		/// </summary>
		/// <param name="bReCreateBm">Bitmap should be re-created on draw.</param>
		/// <param name="bmWidth">Bitmap width.</param>
		/// <param name="bmHeight">Bitmap height.</param>
		protected override void CreateBitmap(bool bReCreateBm, int bmWidth, int bmHeight) {
			if (m_DataSeries.Count <= 0) {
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

			// Determine the largest string (x, y axis titles included).
			// Determine the string height.
			// Determine the number of columns and rows.
			SizeF textSize;
			string tableColStr;
			string tableColYStr;
			DateTime dt;
			float tableRowHeight = 0;
			int maxNumDs = 0;
			double mxYt = 0, mxXt = 0, mxY = 0, mxX = 0, mxTextWid = 0;
			bool bWideTitleMode = false;
			int numCols;
			// Wide mode gives every series an X and Y column; otherwise each group adds one shared
			// X column, e.g. 6 series in 2 groups gives 8 columns.
			if (m_bWideMode) { numCols = m_DataSeries.Count * 2; }
			else { numCols = m_DataSeries.Count + m_NumDataGroups; }

			// First determine row height which is the height of the string.
			// Measure the string and calculate the height base on this.
			textSize = g.MeasureString("Qwerty", m_Font);
			// Every row uses this one height, measured from a sample string rather than from the
			// actual values.
			tableRowHeight = textSize.Height;

			// Get the column width which is the widest string.
			// Determine title heights.
			double maxGroupTitleWid = 0;
			double colPerGroup = numCols;
			if (m_TitleList.Count > 0) {
				// A group title spans colPerGroup columns, so only its width divided by that count
				// must fit in one column, e.g. 8 columns and 2 titles give 4 per group, and an
				// 80-pixel title needs 20 per column.
				colPerGroup = Math.Ceiling((double)numCols / (double)m_TitleList.Count);
				for (int i = 0; i < m_TitleList.Count; i++) {
					textSize = g.MeasureString(m_TitleList[i], m_Font);
					maxGroupTitleWid = Math.Max(textSize.Width / colPerGroup, maxGroupTitleWid); // width is always the width regardless of the orientation.
					bWideTitleMode = true;
				}
			}
			maxGroupTitleWid += 10;

			// Determine the number litle number out of the column titles if any.
			bool bShowTTitle = false;
			bool bShowXTitle = false;
			// Only one header row of each kind is reserved, so a single series with a title or an
			// X/Y title is enough to add that row for the whole table.
			for (int i = 0; i < m_DataSeries.Count; i++) {
				if (!string.IsNullOrEmpty(m_DataSeries[i].m_Title)) {
					bShowTTitle = true;
				}
				if (!string.IsNullOrEmpty(m_DataSeries[i].m_XTitle)) {
					bShowXTitle = true;
				}
				else if (!string.IsNullOrEmpty(m_DataSeries[i].m_YTitle)) {
					bShowXTitle = true;
				}

				if (bShowTTitle) {
					if (bShowXTitle) {
						break;
					}
				}
			}

			for (int i = 0; i < m_DataSeries.Count; i++) {
				string xFmtStr = m_DataSeries[i].m_XFormatString;
				string yFmtStr = m_DataSeries[i].m_YFormatString;

				if (!string.IsNullOrEmpty(m_DataSeries[i].m_Title)) {
					m_DataSeries[i].m_TitleTextSize = g.MeasureString(m_DataSeries[i].m_Title, m_Font);
				}
				textSize = g.MeasureString(m_DataSeries[i].m_XTitle, m_Font);
				m_DataSeries[i].m_XTitleTextSize = textSize;
				// The stored maxima are combined with their earlier values, so these widths only
				// grow across redraws of the same series.
				m_DataSeries[i].m_XmaxTextWidth = Math.Max(textSize.Width, m_DataSeries[i].m_XmaxTextWidth);

				textSize = g.MeasureString(m_DataSeries[i].m_YTitle, m_Font);
				m_DataSeries[i].m_YTitleTextSize = textSize;
				m_DataSeries[i].m_YmaxTextWidth = Math.Max(textSize.Width, m_DataSeries[i].m_YmaxTextWidth);
				for (int j = 0; j < m_DataSeries[i].m_DataPoints.Count; j++) {
					switch (m_XColMode) {
						case E_XCOL_MODE.TEXT:
							if (!m_DataSeries[i].m_TextList.TryGetValue((int)m_DataSeries[i].m_DataPoints[j].X, out tableColStr)) {
								tableColStr = string.Empty;
							}
							textSize = g.MeasureString(tableColStr, m_Font);
							m_DataSeries[i].m_XmaxTextWidth = Math.Max(textSize.Width, m_DataSeries[i].m_XmaxTextWidth);
							break;
						case E_XCOL_MODE.NUMERIC:
							textSize = g.MeasureString(m_DataSeries[i].m_DataPoints[j].X.ToString(xFmtStr), m_Font);
							m_DataSeries[i].m_XmaxTextWidth = Math.Max(textSize.Width, m_DataSeries[i].m_XmaxTextWidth);
							break;
						case E_XCOL_MODE.DATE:
							// In date mode the X value holds a DateTime tick count.
							dt = new DateTime((long)m_DataSeries[i].m_DataPoints[j].X);
							textSize = g.MeasureString(dt.ToString(m_DateFmtStr), m_Font);
							m_DataSeries[i].m_XmaxTextWidth = Math.Max(textSize.Width, m_DataSeries[i].m_XmaxTextWidth);
							break;
						default:
							break;
					}
					textSize = g.MeasureString(m_DataSeries[i].m_DataPoints[j].Y.ToString(yFmtStr), m_Font);
					m_DataSeries[i].m_YmaxTextWidth = Math.Max(textSize.Width, m_DataSeries[i].m_YmaxTextWidth);
				}
				mxYt = Math.Max(mxYt, m_DataSeries[i].m_TitleTextSize.Width);
				mxX = Math.Max(mxX, m_DataSeries[i].m_XmaxTextWidth);
				mxX = Math.Max(mxX, m_DataSeries[i].m_YmaxTextWidth); // Make width for both title and data value.
				mxXt = Math.Max(mxXt, m_DataSeries[i].m_XmaxTextWidth);
				mxXt = Math.Max(mxXt, m_DataSeries[i].m_YmaxTextWidth); // Make column width for both title and data value.
				maxNumDs = Math.Max(maxNumDs, m_DataSeries[i].m_DataPoints.Count);
			}

			int[] tableColWid = new int[numCols];
			if (m_bBestFitCol == false) {
				// Calculate the column width for all columns.
				mxTextWid = Math.Max(mxX, mxXt);
				// Columns are at least an even share of the bitmap width, e.g. 320 pixels over 4
				// columns gives 80, so a narrow table still fills the view.
				mxTextWid = Math.Max(mxTextWid, bmWidth / numCols);
				mxTextWid = Math.Max(mxTextWid, maxGroupTitleWid);
				mxTextWid = Math.Ceiling(mxTextWid);
				if (m_bWideMode) {
					// In wide mode a series title spans its two columns, so each column needs only
					// half the title width.
					mxTextWid = Math.Max(mxTextWid, mxYt * 0.5);
				}
				else {
					mxTextWid = Math.Max(mxTextWid, mxYt);
				}
				mxTextWid += 10;
				// All columns share one width, so the table width is the column count times it,
				// e.g. 4 columns of 90 give 360.
				m_TableBmSize.Width = (int)(((float)numCols) * mxTextWid);
				for (int i = 0; i < numCols; i++) {
					tableColWid[i] = (int)mxTextWid;
				}
			}

			// One row per point of the longest series, plus one row for each header kind in use.
			m_TableBmSize.Height = (int)(tableRowHeight * maxNumDs);
			if (bShowTTitle) {
				m_TableBmSize.Height += (int)tableRowHeight;
			}
			if (bShowXTitle) {
				m_TableBmSize.Height += (int)tableRowHeight;
			}
			if (bWideTitleMode) {
				m_TableBmSize.Height += (int)tableRowHeight;
			}

			// Check that the bitmap can fit the table.
			int origX, origY, viewWidth, viewHeight;
			int tableX, tableY;
			int border = 2; // Border width
			if (m_TableBmSize.Width > bmWidth || m_TableBmSize.Height > bmHeight) {
				// The replacement bitmap is never smaller than the requested size; the border is
				// added to the height so the bottom outline stays inside.
				viewWidth = Math.Max(m_TableBmSize.Width, bmWidth);
				viewHeight = Math.Max(m_TableBmSize.Height + border, bmHeight);
				m_DrawnBitmap.Dispose();

				m_DrawnBitmap = new Bitmap(viewWidth, viewHeight);
			}

			// Draw background.
			g = Graphics.FromImage(m_DrawnBitmap);
			g.Clear(BackColor);

			// Draw basic table.
			Pen outLine = new Pen(m_LineColor, border);
			int textHeight = (int)tableRowHeight;
			// Centres the table when it is smaller than the requested size; when larger it starts
			// at the origin.
			tableX = Math.Max(0, (bmWidth - m_TableBmSize.Width) / 2);
			tableY = Math.Max(0, (bmHeight - m_TableBmSize.Height) / 2);
			origX = tableX;
			origY = tableY;
			viewWidth = m_TableBmSize.Width;
			viewHeight = m_TableBmSize.Height;

			// Background for data table display.
			g.DrawRectangle(outLine, origX + 1, origY, viewWidth - 3, viewHeight);
			// The outer outline uses the thick line colour; the same pen then draws the thin gray
			// grid lines.
			outLine.Color = Color.Gray;
			outLine.Width = 0.05F;

			if (bWideTitleMode) { // Draw table title
				origY += textHeight;
				g.DrawLine(outLine, origX, origY, viewWidth, origY); // Draw line only once here.
				// Only the divider after the first group is drawn in the group-title row, at
				// colPerGroup column widths.
				origX = (int)(tableColWid[0] * colPerGroup);
				g.DrawLine(outLine, origX, origY, origX, origY - textHeight); // Draw line 
			}
			if (bShowTTitle) { // Draw outline and Data series titles.
				for (int i = 0; i < numCols; i++) {
					// Skips the boundary between a group's X column and the next column, so a
					// title that spans both columns has no line through it.
					if (IsGroupXCol(i, numCols)) {
						origX = tableX + i * tableColWid[i];
						g.DrawLine(outLine, origX, origY, origX, origY + textHeight); // Draw line 
						if (m_bWideMode) {
							i++; // skip the next since we want to skip the second column in wide mode.
						}
					}
				}
				origX = tableX;
				origY += textHeight;
				g.DrawLine(outLine, origX, origY, viewWidth, origY); // Draw line
			}
			if (bShowXTitle) { // Draw outline and XY title.
				for (int i = 1; i < numCols; i++) {
					origX = tableX + i * tableColWid[i];
					g.DrawLine(outLine, origX, origY, origX, origY + textHeight); // Draw line 
				}
				origX = tableX;
				origY += textHeight;
				g.DrawLine(outLine, origX, origY, viewWidth, origY); // Draw line
			}
			// Vertical grid lines for the data rows, at the left edge of every column after the
			// first.
			for (int i = 1; i < numCols; i++) {
				origX = tableX + i * tableColWid[i];
				g.DrawLine(outLine, origX, origY, origX, origY + textHeight * maxNumDs); // Draw line
			}

			//// Draw text
			SolidBrush drawBrush = new SolidBrush(m_ForeColor);
			SolidBrush selBrush = new SolidBrush(m_SelColor);
			SolidBrush rowBrush;
			StringFormat sf = new StringFormat(StringFormatFlags.NoClip);
			sf.Alignment = StringAlignment.Center;
			// With far line alignment the text's bottom sits on the given y, so each row advances
			// origY by a row height before drawing to place text inside that row.
			sf.LineAlignment = StringAlignment.Far;
			origX = tableX;
			origY = tableY;

			// Draw table group titles first. And then the subtitles for each data points.
			if (bWideTitleMode) {
				origY += textHeight;
				// Group titles are centred in equal slices of colPerGroup columns each.
				int perGroupWid = (int)(tableColWid[0] * colPerGroup);
				int textX = perGroupWid / 2;
				for (int i = 0; i < m_TitleList.Count; i++) {
					g.DrawString(m_TitleList[i], m_Font, drawBrush, textX, origY, sf);
					textX += perGroupWid;
				}
			}

			int curY = origY;
			int curtitleTextX = 0;
			int curXY = 0;
			int curYText = 0;
			int curCol = 0;
			for (int i = 0; i < m_DataSeries.Count; i++) {
				string xFmtStr = m_DataSeries[i].m_XFormatString;
				string yFmtStr = m_DataSeries[i].m_YFormatString;
				// Every series restarts at the row below the group titles; only origX moves across
				// the table.
				origY = curY;

				drawBrush.Color = m_DataSeries[i].m_LineColour;
				if (bShowTTitle) {
					origY += textHeight;
					if (ShouldDrawXValues(i)) {
						// A series with its own X column centres its title at the midpoint of its
						// first two column widths from origX.
						curtitleTextX = (int)((tableColWid[curCol] + tableColWid[curCol + 1]) / (float)2);
						g.DrawString(m_DataSeries[i].m_Title, m_Font, drawBrush, origX + curtitleTextX, origY, sf);
					}
					else {
						curtitleTextX = (int)(tableColWid[i] / (float)2);
						g.DrawString(m_DataSeries[i].m_Title, m_Font, drawBrush, origX + curtitleTextX, origY, sf);
					}
				}

				curXY = (int)(tableColWid[i] / (float)2);
				if (ShouldDrawXValues(i)) {
					// The Y value goes to the centre of the second column; without an X column X
					// and Y share one column position.
					curYText = tableColWid[i] + tableColWid[i + 1] / 2;
				}
				else {
					curYText = curXY;
				}
				if (bShowXTitle) {
					origY += textHeight;
					if (ShouldDrawXValues(i)) {
						g.DrawString(m_DataSeries[i].m_XTitle, m_Font, drawBrush, origX + curXY, origY, sf);
					}
					g.DrawString(m_DataSeries[i].m_YTitle, m_Font, drawBrush, origX + curYText, origY, sf);
				}
				tableColYStr = string.Empty;
				for (int j = 0; j < m_DataSeries[i].m_DataPoints.Count; j++) {
					origY += textHeight;
					// The same row index is highlighted in every series.
					if (j == m_CurSel) {
						rowBrush = selBrush;
					}
					else {
						rowBrush = drawBrush;
					}

					switch (m_XColMode) {
						case E_XCOL_MODE.TEXT:
							// Text mode looks up the label by the X value truncated to int, and
							// shows an empty cell when there is none.
							if (!m_DataSeries[i].m_TextList.TryGetValue((int)m_DataSeries[i].m_DataPoints[j].X, out tableColYStr)) {
								tableColYStr = string.Empty;
							}
							break;
						case E_XCOL_MODE.NUMERIC:
							double tmp = m_DataSeries[i].m_DataPoints[j].X;
							tableColYStr = tmp.ToString(xFmtStr);
							break;
						case E_XCOL_MODE.DATE:
							dt = new DateTime((long)m_DataSeries[i].m_DataPoints[j].X);
							tableColYStr = dt.ToString(m_DateFmtStr);
							break;
						default:
							break;
					}

					if (ShouldDrawXValues(i)) {
						g.DrawString(tableColYStr, m_Font, rowBrush, origX + curXY, origY, sf);
					}

					double tmpD1 = m_DataSeries[i].m_DataPoints[j].Y;
					g.DrawString(tmpD1.ToString(yFmtStr), m_Font, rowBrush, origX + curYText, origY, sf);
				}

				// Moves past the two columns of an X/Y pair or the single Y column, keeping origX
				// in step with the column layout.
				if (ShouldDrawXValues(i)) {
					origX += tableColWid[curCol] + tableColWid[curCol + 1];
					curCol += 2;
				}
				else {
					origX += tableColWid[curCol];
					curCol++;
				}
				m_bGraphChanged = false;
			}

			g.Dispose();
		}

		/// <summary>
		/// Tells whether series s starts an X/Y pair: always in wide mode, otherwise only the first
		/// series of each group. With 6 series and 2 groups there are 3 per group, so series 0 and
		/// 3 get X columns; m_NumDataGroups must be nonzero.
		/// </summary>
		private bool ShouldDrawXValues(int s) {
			// Check the number of columns and groups.
			if (m_bWideMode) {
				return true;
			}
			if (s % (m_DataSeries.Count / m_NumDataGroups) == 0) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// With 8 columns in 2 groups there are 4 per group, so columns 1 and 5, each right after a
		/// group's X column, return false and all others true.
		/// </summary>
		private bool IsGroupXCol(int s, int numCols) {
			int i = s % (numCols / m_NumDataGroups);
			if (i != 1) {
				return true;
			}
			return false;
		}
	}

}
