using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

// Example interfaces

// Used to supply the class with a Method to provide bitmap of Control to be viewed
public delegate Bitmap GetDataViewBitmap();
// Called when display size has changed - Class can then resize control you want displayed
public delegate void ResizeDataViewBitmap();

namespace UI.Graph
{///<summary>
	/// Class providing scrollable view of a control.
	/// </summary>
	public class DataViewControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		// Mouse has been pressed
		private bool m_bMouseDown;
		// Whether bitmap can be scrolled
		private bool m_bScrollable;
		// current scroll X
		private int m_ScrollX;
		// Current Scroll Y
		private int m_ScrollY;
		// Point Mouse was pressed
		private Point m_MouseDownPosn;
		// Bitmap of control
		private Bitmap m_CtrlBitmap;
		// Bitmap result
		private Bitmap m_BmScreen;
		// whether Control is landscape - if so the right hand side is shown.
		public bool m_bLandScape;

		// Background image provided by graph view to draw around the crop area when a scroll is active
		protected Bitmap m_BackGndImage;
		// Called by user to take bitmap
		public GetDataViewBitmap GetBmpDel;
		// Called to let the class view control know that the display has changed
		// in size required for a VGA landscape etc.
		public ResizeDataViewBitmap ResizeBmpDel;
		
		// Scroll timer used to scroll while the mouse is held down.
		private System.Windows.Forms.Timer m_ScrollTimer;
		
		// Double buffer bitmap
		protected Image m_DblBuffBmp;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "GraphCtrlCE";
			this.Size = new System.Drawing.Size(291, 259);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GraphCtrlCE_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GraphCtrlCE_MouseMove);
			this.Resize += new System.EventHandler(this.GraphCtrlCE_Resize);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GraphCtrlCE_MouseUp);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Base constructor initialise scroll timer
		/// </summary>
		public DataViewControl()
		{	InitializeComponent();
             
			// Ticks every 200 ms repeat the scroll while the mouse is held down. The timer is
			// started only on a mouse down while the view is scrollable.
			m_ScrollTimer = new System.Windows.Forms.Timer();
			m_ScrollTimer.Interval = 200;
			m_ScrollTimer.Tick += new EventHandler(TimedScroll);
		}

		/// <summary>
		/// Class Property supplied from owning control to use as a background to the Scrolled image if the image crops the control in 
		/// any way - can also be used to add overlays to the final image
		/// </summary>
		public Bitmap BackGroundImage
		{
			get
			{
				return m_BackGndImage;
			}
			set
			{
				m_BackGndImage = value;
			}

		}

		/// <summary>
		/// Paint Event - Makes copy of screen to create image rotation and cropping if applicable and then draws to the screen
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Every paint pulls a fresh bitmap from GetBmpDel before drawing the buffer.
			CreateBitmap();
			e.Graphics.DrawImage(m_DblBuffBmp, 0, 0, ClientRectangle, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Creates a temporary double buffer bitmap that will be drawn to when creating the new image, then will be drawn to the screen in one operation.
		/// </summary>
		private void CreateBitmap()
		{
			// Only resize bitmap if control size has changed
			if (m_DblBuffBmp == null || m_DblBuffBmp.Size != ClientSize)
				m_DblBuffBmp = new Bitmap(ClientSize.Width, ClientSize.Height);
			
			// With no delegate set, the double buffer is drawn as it stands.
			if (GetBmpDel != null)
			{
				Size szOld = new Size();
				if (m_CtrlBitmap != null)
					szOld = m_CtrlBitmap.Size;

				// Get new bitmap
				m_CtrlBitmap = GetBmpDel() as Bitmap;
				
				// A null bitmap turns scrolling off and leaves the buffer's previous content on
				// screen.
				if (m_CtrlBitmap == null)
				{
					m_bScrollable = false;
					return;
				}
				
				// If image dimensions have changed scroll back to a default position
				if (m_CtrlBitmap.Size != szOld)
				{		// Reset Scroll to start in lower left position for a landscape form 
					// with landscape display on device i.e VGA.
					m_ScrollX = m_ScrollY = 0;
					// A landscape view starts scrolled to the right edge. For example, a 640 wide
					// bitmap in a 320 wide control gives ScrollX 320. This value is not clamped
					// here.
					if (m_bLandScape)
					{
						m_ScrollX = m_CtrlBitmap.Size.Width - this.Width;
					}
				}
				
				// Ensure we have a screen image to draw onto
				if (m_BmScreen == null)
					m_BmScreen = new Bitmap(this.ClientRectangle.Width,
						this.ClientRectangle.Height);

				int nx, ny;
				// Any size difference makes the view scrollable, including a bitmap smaller than
				// the control.
				if (m_CtrlBitmap.Size == ClientSize)
				{	m_bScrollable = false;
					nx = ny = 0;
				}
				else
				{
					m_bScrollable = true;
					nx = (ClientSize.Width - m_CtrlBitmap.Size.Width)/2;
					ny = (ClientSize.Height - m_CtrlBitmap.Size.Height)/2;
					// Pass on the resize so that we can make a new bitmap for subsequent calls
					// - this control may be a splash screen etc.
					nx = ny = 0;
				}//if - else the image fits the screen size exactly

				Graphics gr = Graphics.FromImage(m_DblBuffBmp);
				gr.Clear(this.BackColor);

				ImageAttributes ia = new ImageAttributes();
				Rectangle dr = new Rectangle(nx, ny, m_BmScreen.Width, m_BmScreen.Height);

				// If the Scrolled image is not able to completely cover the control then there is an additinal check needed
				if (m_BackGndImage != null && m_bScrollable)
				{

					// Ensure transparencies are set
					Color cTransparent = m_BackGndImage.GetPixel(0,0);
					// The background's top-left pixel colour is keyed out, so that colour is not
					// drawn.
					ia.SetColorKey(cTransparent, cTransparent);

					// Centre background image.
					int x2 = (ClientRectangle.Width - m_BackGndImage.Width)/2;
					int y2 = (ClientRectangle.Height - m_BackGndImage.Height)/2;
					Rectangle drBack = new Rectangle(x2, y2, 
						m_BackGndImage.Width, m_BackGndImage.Height);

					// Background is always 0,0_>width,height
					gr.DrawImage(m_BackGndImage, drBack, 
						0,0, 
						m_BackGndImage.Width,
						m_BackGndImage.Height,
						GraphicsUnit.Pixel, ia);

				}//if background image provided

				// Next set the transparency of the returned control
				ia.SetColorKey(this.BackColor, this.BackColor);
				
				// Copy control to store bitmap
				Copy(m_CtrlBitmap, ref m_BmScreen, 
					new Rectangle(m_ScrollX, m_ScrollY,
					ClientSize.Width, ClientSize.Height));

				// The attributes now key out BackColor, so blank areas of the control image let
				// the background drawn above show through.
				gr.DrawImage(m_BmScreen, dr, ClientRectangle.X,
				    		(ClientRectangle.Y),
							ClientRectangle.Width, ClientRectangle.Height,
					    	GraphicsUnit.Pixel, ia);
			
				gr.Dispose();
			}//if Function supplied;

		}//CreateBitmap

		/// <summary>
		/// Makes a copy of a Bitmap usng drawing functions.
		/// </summary>
		/// <param name="srcBitmap">
		/// Existing Bitmap to copy
		/// </param>
		/// <param name="destBitmap">
		/// Destination to copy to 
		/// </param>
		/// <param name="section">
		/// Section to crop into destBitmap
		/// </param>
		public static void Copy (Bitmap srcBitmap, ref Bitmap destBitmap, Rectangle section)
		{
			// Draws the given section of the source at 0,0 of the destination. The destination
			// keeps its own size, so parts of the section beyond it are cut off.
			Graphics g = Graphics.FromImage(destBitmap);
			g.DrawImage(srcBitmap, 0, 0, section, GraphicsUnit.Pixel);
			g.Dispose();
			
		}//Copy
		
		/// <summary>
		/// Overridden to prevent repainting of parent image as double buffering could not be set by codestufff
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Dont repaint parent form background
		}// OnPaintBackGround

		private bool ScrollScreen()
		{
			bool bRedrawControl = false;

			// scroll screen region if not showing complete image (bScrollable)
			int iOldX = m_ScrollX;
			int iOldY = m_ScrollY;
			
			// The control is split into thirds on each axis. Pressing in an outer third scrolls a
			// quarter of the control size that way. For a 300 wide control, x below 100 moves
			// ScrollX by -75 and x above 200 moves it by +75. The middle third does not scroll.
			if (m_MouseDownPosn.X < (Width / 3))
			{
				m_ScrollX -= Width / 4;
				bRedrawControl = true;
			}
			else if (m_MouseDownPosn.X > ((Width / 3) * 2))
			{
				m_ScrollX += Width / 4;
				bRedrawControl = true;
			}

			if (m_MouseDownPosn.Y < (Height / 3))
			{
				m_ScrollY -= Height / 4;
				bRedrawControl = true;
			}
			else if (m_MouseDownPosn.Y > ((Height / 3) * 2))
			{
				m_ScrollY += Height / 4;
				bRedrawControl = true;
			}

			// Clamping comes before the comparison, so pressing at an edge reports no change and
			// skips Invalidate.
			CheckScrollPosn();

			// in case no change
			if (iOldX == m_ScrollX && iOldY == m_ScrollY)
				bRedrawControl = false;

			return bRedrawControl;
				
		}

		/// <summary>
		/// Clamps the scroll between 0 and the bitmap size minus the control size, with the upper
		/// limit applied last. If the bitmap is smaller than the control, the result is negative.
		/// For example, a 200 wide bitmap in a 300 wide control gives ScrollX -100.
		/// </summary>
		private void CheckScrollPosn()
		{
			m_ScrollX = Math.Max(0, m_ScrollX);
			m_ScrollY = Math.Max(0, m_ScrollY);

			if (m_ScrollX > m_CtrlBitmap.Size.Width - Width)
				m_ScrollX = m_CtrlBitmap.Size.Width - this.Width;
			if (m_ScrollY > m_CtrlBitmap.Size.Height - Height)
				m_ScrollY = m_CtrlBitmap.Size.Height - Height;
		}

		private void GraphCtrlCE_Resize(object sender, System.EventArgs e)
		{
			// Invalidate bitmaps to force new copies to be made by paint event
			m_BmScreen = null;
			Invalidate();
		}

		private void GraphCtrlCE_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bool bDraw = false; 
			m_bMouseDown = true;
			if (m_bScrollable)
			{
				m_ScrollTimer.Enabled = true;
				m_MouseDownPosn.X = e.X;
				m_MouseDownPosn.Y = e.Y;
			
				// The timer is started and the position stored before this bounds check. An
				// outside press therefore still scrolls on the next tick.
				if (e.X < 0 || e.X >= Width || e.Y < 0 || e.Y >= Height) 
					return;

				bDraw = ScrollScreen();
				
				if (bDraw)
					Invalidate();
			}

		}//GraphCtrlCe_MouseDown

		private void GraphCtrlCE_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (m_bMouseDown)
			{
				// Movement only updates the target position; the timer tick does the scrolling.
				m_MouseDownPosn.X = e.X;
				m_MouseDownPosn.Y = e.Y;
			}
		}

		private void GraphCtrlCE_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_bMouseDown = false;
			m_ScrollTimer.Enabled = false;
		}

		protected void TimedScroll(object sender, EventArgs e)
		{
			if (m_bMouseDown)
			{
				bool bRedraw = ScrollScreen();
				if (bRedraw)
					Invalidate();
			}
		}

    }//DataViewControl

}//namespace UI.Graph
