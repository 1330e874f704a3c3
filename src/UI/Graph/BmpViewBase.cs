/*
 * Base for graph views that draw into a cached Bitmap. Changes to size, orientation or the series
 * list set m_bGraphChanged. Reading ViewBmp or GetBmp calls the subclass's CreateBitmap only while
 * that flag is set, with width and height swapped in landscape mode. ViewBmp returns
 * m_DrawnBitmap, which CreateBitmap must fill. Nothing here resets the flag, so that is left to
 * the subclass. Static helpers reuse and dispose bitmaps, hand out series colours from a fixed
 * rotating list, and overlay several bitmaps using a transparent key colour.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace UI.Graph
{
	public abstract class BmpViewBase
	{
		public enum E_XCOL_MODE
		{
			NUMERIC = 0,
			DATE = 1,
			TEXT = 2,
		}

		/// <summary>
		/// Both the palette and m_ColIndex are static, so colours rotate across every graph
		/// instance until ResetColourList is called.
		/// </summary>
		private static Color[] m_ColList = new Color[] { Color.Blue, Color.DarkCyan, Color.Red, Color.Firebrick, Color.Green, Color.Gold };
		private static int m_ColIndex;

		public bool m_bWriteToFile;
		internal string m_DateFmtStr;
		protected bool m_bDateMode;
		public DateTime StartTime;
		protected E_XCOL_MODE m_XColMode;
		protected bool m_bLandScape;
		private Size m_BmSize;
		protected Bitmap m_DrawnBitmap;

		/// <summary>
		/// Starts true so the first read of ViewBmp draws.
		/// </summary>
		protected bool m_bGraphChanged = true;
		protected Font m_Font = new Font("Arial Unicode MS", 8f, FontStyle.Bold);
		protected List<DataSeries> m_DataSeries = new List<DataSeries>();
		internal Color m_BackColor = Color.White;
		protected Color m_ForeColor = Color.Black;
		protected Color m_BorderColor = Color.Gray;
		protected Color m_LineColor = Color.Gray;
		protected Color m_SelColor = Color.Gray;
		public int m_NumDataGroups = 1;

		public BmpViewBase(Size sz)
		{
			Resize(sz);
		}

		public BmpViewBase()
		{
		}

		protected abstract void CreateBitmap(bool bReCreateBm, int width, int height);

		public bool DateMode
		{
			get
			{
				return m_bDateMode;
			}
			// Setting DateMode also overwrites XColMode, with true giving DATE and false giving
			// NUMERIC, so TEXT must be set after DateMode.
			set
			{
				m_bDateMode = value;
				if (value)
				{
					XColMode = E_XCOL_MODE.DATE;
				}
				else
				{
					XColMode = E_XCOL_MODE.NUMERIC;
				}
			}
		}

		public E_XCOL_MODE XColMode
		{
			get
			{
				return m_XColMode;
			}
			set
			{
				m_XColMode = value;
			}
		}

		public int NumDataSeries
		{
			get
			{
				return m_DataSeries.Count;
			}
		}

		public virtual void SetLandScapeMode(bool bSet)
		{
			// Only an actual change marks the graph dirty, so repeating the same setting triggers
			// no redraw.
			if (bSet != m_bLandScape)
			{
				m_bLandScape = bSet;
				m_bGraphChanged = true;
			}
		}

		public static void ResetColourList()
		{
			m_ColIndex = 0;
		}

		public static Color GetNextColour()
		{
			// Wraps before reading: the seventh call after a reset returns Blue again.
			if (m_ColIndex >= m_ColList.Length)
			{
				m_ColIndex = 0;
			}
			return m_ColList[m_ColIndex++];
		}

		public Bitmap GetBmp()
		{
			return ViewBmp;
		}

		public void Resize(Size sz)
		{
			Size = sz;
		}

		public Bitmap ViewBmp
		{
			get
			{
				if (ChkRedrawNeeded())
				{
					if (m_bLandScape)
					{
						// Landscape swaps the dimensions: a 320x240 Size draws a 240x320 bitmap.
						CreateBitmap(true, m_BmSize.Height, m_BmSize.Width);
					}
					else
					{
						CreateBitmap(true, m_BmSize.Width, m_BmSize.Height);
					}
				}
				return m_DrawnBitmap;
			}
		}

		public virtual void Clear()
		{
			m_DataSeries.Clear();
			m_bGraphChanged = true;
		}

		public int AddDataSeries(DataSeries ds)
		{
			m_DataSeries.Add(ds);
			m_bGraphChanged = true;
			// Returns the new count, which is one more than the index of the series just added.
			return m_DataSeries.Count;
		}

		protected bool ChkRedrawNeeded()
		{
			return m_bGraphChanged;
		}

		public void ForceRedraw()
		{
			m_bGraphChanged = true;
		}

		public Size Size
		{
			get
			{
				return m_BmSize;
			}
			// Sets the dirty flag even when the new size equals the old one.
			set
			{
				m_BmSize.Width = value.Width;
				m_BmSize.Height = value.Height;
				m_bGraphChanged = true;
			}
		}

		/// <summary>
		/// Unlike Size, the font and colour setters leave m_bGraphChanged alone, so call
		/// ForceRedraw for such a change to show.
		/// </summary>
		public Font Font
		{
			get
			{
				return m_Font;
			}
			set
			{
				m_Font = value;
			}
		}

		public virtual Color BackColor
		{
			get
			{
				return m_BackColor;
			}
			set
			{
				m_BackColor = value;
			}
		}

		public virtual Color ForeColor
		{
			get
			{
				return m_ForeColor;
			}
			set
			{
				m_ForeColor = value;
			}
		}

		public Color BorderColor
		{
			get
			{
				return m_BorderColor;
			}
			set
			{
				m_BorderColor = value;
			}
		}

		public Color LineColor
		{
			get
			{
				return m_LineColor;
			}
			set
			{
				m_LineColor = value;
			}
		}

		public Color SelectionColor
		{
			get
			{
				return m_SelColor;
			}
			set
			{
				m_SelColor = value;
			}
		}

		/// <summary>
		/// Keeps bm when it already has the requested size; otherwise disposes it and replaces it
		/// through the ref, so the caller's variable always ends up holding a bitmap of that size.
		/// </summary>
		internal static void GetNewBitmap(ref Bitmap bm, int width, int height)
		{
			if (bm != null)
			{
				if (bm.Width == width && bm.Height == height)
				{
					return;
				}
				bm.Dispose();
			}
			bm = new Bitmap(width, height);
		}

		internal static void ReleaseBitmap(ref Bitmap bm)
		{
			if (bm != null)
			{
				bm.Dispose();
				bm = null;
			}
		}

		/// <summary>
		/// Every source is drawn at the first bitmap's size from the origin, and pixels equal to
		/// transCol are skipped. Later images therefore cover earlier ones only where they are not
		/// that colour. Null entries are skipped, but the first entry must not be null.
		/// </summary>
		public static void MergeImages(ref Bitmap merged, Color transCol, Bitmap[] bmArr)
		{
			if (bmArr.Length <= 0)
			{
				return;
			}
			Bitmap firstBm = bmArr[0];
			if (merged == null || merged.Width != firstBm.Width || merged.Height != firstBm.Height)
			{
				merged = new Bitmap(firstBm.Width, firstBm.Height);
			}
			ImageAttributes imgAttr = new ImageAttributes();
			Rectangle destRect = new Rectangle(0, 0, firstBm.Width, firstBm.Height);
			imgAttr.SetColorKey(transCol, transCol);
			Graphics gfx = Graphics.FromImage(merged);
			// The background starts as the key colour, so uncovered pixels keep transCol and count
			// as transparent if the result is merged again with the same key.
			gfx.Clear(transCol);
			for (int i = 0; i < bmArr.Length; i++)
			{
				if (bmArr[i] != null)
				{
					gfx.DrawImage(bmArr[i], destRect, 0, 0, destRect.Width, destRect.Height, GraphicsUnit.Pixel, imgAttr);
				}
			}
			gfx.Dispose();
		}
	}
}
