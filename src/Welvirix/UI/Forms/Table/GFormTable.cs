/*
 * Shows test results as fixed-size tables inside MainPagePanel, one page at a time, and uses
 * footer button 3 to step between pages. One addData overload sets up a switch test, which draws
 * one page per cycle from a list of text series. The other sets up an as-found or as-left table
 * drawn from a value series and an error series, TableSize rows per page. addData stores the data
 * and mode in fields, configures the footer buttons and builds the first page with createPanel.
 * The touch handlers then clear the page and call createPanel again, using the shared row cursors
 * and paging-direction flags. The result keys must be set through setAsFoundResult or
 * setAsLeftResult before addData, because they are read while a page is built.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

using Welvirix.UI.Panels;
using Welvirix.UI.Forms.Table;

using Resco.UIElements;
using Resco.Drawing;


namespace Welvirix.UI.Forms.Table
{
  /// <summary>
  /// Both display modes live in one form. IsSwitchTest, set by whichever addData overload ran last,
  /// decides which paging handler setButton3 wires to button 3, and so which createPanel overload
  /// later pages use.
  /// </summary>
  public class GFormTable : GFormPages
  {
    /// <summary>
    /// True selects the as-found side and false the as-left side. The result label's colour and
    /// text in both createPanel overloads read this field, not a parameter.
    /// </summary>
    bool asFound;
    bool IsSwitchTest;
    /// <summary>
    /// Number of data rows drawn per table page; every cursor calculation in UpDownPage_Touch works
    /// in multiples of this value.
    /// </summary>
    int TableSize;
    /// <summary>
    /// Caption and subtitle texts, with index 0 used for the as-found side and index 1 for the
    /// as-left side.
    /// </summary>
    String[] Title1;
    String[] Title2;
    /// <summary>
    /// Index of the next data point to draw for each side. createPanel advances it by ref, and
    /// UpDownPage_Touch moves it back when paging up.
    /// </summary>
    int NextAsFoundRow;
    int NextAsLeftRow;
    /// <summary>
    /// True while pages move toward the end of the data; createPanel sets it to false after drawing
    /// the last point.
    /// </summary>
    bool AsFoundPagingDown;
    bool AsLeftPagingDown;
    bool SwitchTablePagingDown;
    /// <summary>
    /// Each list holds the value series at index 0 and the matching error series at index 1.
    /// </summary>
    List<global::UI.Graph.DataSeries> graphDataAsLeft;
    List<global::UI.Graph.DataSeries> graphDataAsFound;
    List<global::UI.Graph.DataSeriesText> switchData;

    /// <summary>
    /// Number of switch cycles and the index of the cycle currently shown. switchData is indexed
    /// directly by cycle, so it must hold at least iRpt entries.
    /// </summary>
    int iRpt;
    int iCycleNo;
    /// <summary>
    /// Result keys passed to DInstrument.Translate for the result label; the key ID_DOC_RESULT_FAIL
    /// turns the label red in both page types.
    /// </summary>
    private String sAsFoundResult = "";
    private String sAsLeftResult = "";
    public void setAsFoundResult(string s) { sAsFoundResult = s; }
    public void setAsLeftResult(string s) { sAsLeftResult = s; }

    public GFormTable ()
     {

       MainPagePanel.SelectedPageIndexChanged +=new SelectedIndexChangedEventHandler(MainPagePanel_SelectedPageIndexChanged);
       
       // Scrolling is turned off because paging is done by rebuilding the single page each time
       // button 3 is pressed.
       MainPagePanel.EnableScroll = false;

       TableSize = 8;
       NextAsFoundRow = 0;
       NextAsLeftRow = 0;
       AsFoundPagingDown = true;
       AsLeftPagingDown = true;
       IsSwitchTest = false;
     }
    void MainPagePanel_SelectedPageIndexChanged(object sender, SelectedIndexChangedEventArgs e)
    {
    }
  
    
    /// <summary>
    /// Rebuilds the current side's page from its saved cursor, then sets the direction and icon for
    /// the next press. While paging down, createPanel leaves the cursor just past the rows it drew.
    /// Once the last point has been drawn, or while paging up, the cursor is moved back to the
    /// start of the page before the one just shown. Example: with 20 points and TableSize 8, the
    /// last page draws rows 16 to 19 and leaves the cursor at 20; iMod is 4, and the cursor becomes
    /// 20 - 4 - 8 = 8.
    /// </summary>
    private void UpDownPage_Touch(object sender, UIMouseEventArgs e)
    {
      int nextRow;
      Boolean pagingDown = true;
      // Removes the previous page so MainPagePanel holds only the page built below.
      clear();
      if( asFound )
      {
        UIPanel panel = createPanel( asFound, graphDataAsFound[0], graphDataAsFound[1], Title1[0], Title2[0], ref NextAsFoundRow, ref AsFoundPagingDown );
        MainPagePanel.Children.Add( panel );
        nextRow = NextAsFoundRow;
        pagingDown = AsFoundPagingDown;
      }
      else
      {
        UIPanel panel = createPanel( asFound, graphDataAsLeft[0], graphDataAsLeft[1], Title1[1], Title2[1], ref NextAsLeftRow, ref AsLeftPagingDown );
        MainPagePanel.Children.Add( panel );
        nextRow = NextAsLeftRow;
        pagingDown = AsLeftPagingDown;
      }
       
      // More rows remain below, so the icon stays page-down, and the cursor left by createPanel is
      // already the start of the next page.
      if( pagingDown )
      {
        gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageDown();
      }
      else
      {
        // The page just shown started at row 0, so nothing lies above it. The direction flips back
        // to down, and the cursor, which already points at the first row after that page, is kept.
        // With TableSize 8, drawing rows 0 to 7 leaves 8, and 8 - 8 = 0 takes this branch.
        if((nextRow - TableSize) <= 0)
        {
            pagingDown = true;
            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageDown();
         }
        else
        {      
            // iMod is the number of rows on the page just drawn. A full page gives 0 from the
            // modulo, so it is replaced by TableSize. Example: cursor 16 after rows 8 to 15 gives
            // iMod 8 and a new cursor of 16 - 8 - 8 = 0.
            int iMod = nextRow % TableSize;
            if( iMod == 0 )
            {
                iMod = TableSize;
            }
            nextRow = nextRow-iMod-TableSize;
            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageUp();
         }
         // Both sides' cursors and flags receive the same values, whichever side was drawn.
         NextAsFoundRow = nextRow;
         NextAsLeftRow = nextRow;
         AsFoundPagingDown = pagingDown;
         AsLeftPagingDown = pagingDown;
       }
            
    }

    /// <summary>
    /// Steps iCycleNo one cycle in the current direction, draws that cycle, then flips the
    /// direction at either end. With iRpt 3, presses move from 0 to 1 to 2; reaching iRpt-1
    /// switches to up, then 2 to 1 to 0, and reaching 0 switches back to down. The button is shown
    /// only when iRpt is above 1, so the two ends are distinct cycles.
    /// </summary>
    private void UpDownSwitchPage_Touch( object sender, UIMouseEventArgs e )
    {
        clear();
        if( SwitchTablePagingDown )
        {
            iCycleNo++;
            // switchData is indexed by cycle number; the end checks below keep iCycleNo between 0
            // and iRpt-1 while the button is used.
            UIPanel panel = createPanel( iCycleNo, switchData[iCycleNo] );
            MainPagePanel.Children.Add( panel );
        }
        else
        {
            iCycleNo--;
            UIPanel panel = createPanel( iCycleNo, switchData[iCycleNo] );
            MainPagePanel.Children.Add( panel );
        }
       
        if( iCycleNo==0 )
        {
            SwitchTablePagingDown = true;
            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageDown();
        }
        else if( iCycleNo == iRpt-1 )
        {
            SwitchTablePagingDown = false;
            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageUp();
        }
       

    }
    protected override void InitializeComponent()
    {
      base.InitializeComponent();


    }

   /// <summary>
   /// Cycle count passed to the switch-test addData; it stays 0 until that overload runs.
   /// </summary>
   public int RepeatCount
   {
       get { return iRpt; }
   }

    /// <summary>
    /// Switch-test setup: stores the cycle count and the per-cycle series, resets to cycle 0 and
    /// shows it. dsList needs at least one entry for the first page, and at least iRepeat entries
    /// for the paging handler.
    /// </summary>
    public void addData( bool asFound, int iRepeat, List<global::UI.Graph.DataSeriesText> dsList)
   {
       this.asFound = asFound;
       iRpt = iRepeat;
       int iPoints = dsList.Count;
       
       // These fields are set before setButton3 runs, because it reads IsSwitchTest and iRpt to
       // decide whether to show the page button.
       IsSwitchTest = true;
       iCycleNo = 0;
       switchData = dsList;
       
       clear();
       setButton3(); 
       setButton4();
       UIPanel panel = createPanel( iCycleNo, dsList[iCycleNo] );
       MainPagePanel.Children.Add( panel );

       // Children holds only the one page added above, so the divisor is 1 and the value set is
       // 272.
       ac.MinimalThumbSize = 272/MainPagePanel.Children.Count;
       SwitchTablePagingDown = true;
       MainPagePanel.ShowPage( 0 );
   }

    
    /// <summary>
    /// Table setup: stores both sides' series and titles but builds only the side selected by
    /// asFound, starting at row 0 and paging down. Each list needs a value series at index 0 and an
    /// error series at index 1. The title arrays need index 1 when the as-left side is shown.
    /// </summary>
    public void addData(bool asFound, 
                          List<global::UI.Graph.DataSeries> dsListAsFound, 
                          List<global::UI.Graph.DataSeries> dsListAsLeft, 
                          String[] titles1, 
                          String[] titles2,
                          Boolean IsPageOne
                   )
    {
     this.asFound = asFound;
     IsSwitchTest = false;
     this.Title1 = titles1;
     this.Title2 = titles2;
     graphDataAsFound = dsListAsFound;
     graphDataAsLeft = dsListAsLeft;
     int iTables = titles1.Length;
     int iTabsAdded = 0;
     // setButton3 runs here because it reads graphDataAsFound or graphDataAsLeft, which are
     // assigned just above.
     setButton3();
     setButton4();
   
      if(asFound)
     {
       // Cursor and direction for this side restart, so a repeated addData call begins again at
       // the top; the other side's cursor is left unchanged.
       NextAsFoundRow = 0;
       AsFoundPagingDown = true;
       UIPanel panel = createPanel(asFound, dsListAsFound[0], dsListAsFound[1], titles1[0], titles2[0], ref NextAsFoundRow, ref AsFoundPagingDown );
       MainPagePanel.Children.Add( panel );
       iTabsAdded  ++;
     }
     else
     {
       NextAsLeftRow = 0;
       AsLeftPagingDown = true;
       UIPanel panel = createPanel( asFound, dsListAsLeft[0], dsListAsLeft[1], titles1[1], titles2[1], ref NextAsLeftRow, ref AsLeftPagingDown );
       MainPagePanel.Children.Add( panel );
     }
  
     ac.MinimalThumbSize = 272/MainPagePanel.Children.Count;
     MainPagePanel.ShowPage( 0 );
    }

    /// <summary>
    /// Removes every page from MainPagePanel; each caller adds exactly one new page afterwards.
    /// </summary>
    public  void clear()
    {
       MainPagePanel.Children.Clear();
    }

   /// <summary>
   /// Builds one switch-cycle page. The first data point supplies the caption (XStr) and the
   /// centred heading (YStr). Each later point becomes a row, with its XStr right-aligned in the
   /// left column and its YStr centred in the right. The result label appears only on cycle 0. With
   /// no points the page is a bare themed background; with one point the heading is placed on the
   /// inner panel, but that panel is not attached.
   /// </summary>
   private UIPanel  createPanel( int iPanelNo, global::UI.Graph.DataSeriesText  dst )
   {
      UIPanel panelScrollData = new UIPanel();
      panelScrollData.AllowedScrollDirection = ScrollDirection.None;
      panelScrollData.EnableScroll = false;

      // The background follows the instrument theme, read each time a page is built: black for
      // Dark, white for any other theme.
      NorleVel.E_THEME appTheme = NorleVel.Program.Instrument.ReadInstrumentTheme();
      if( appTheme == NorleVel.E_THEME.Dark )
      {
          panelScrollData.BackColor = System.Drawing.Color.Black;
      }
      else
      {
          panelScrollData.BackColor = System.Drawing.Color.White;
      }
      
      
      System.Drawing.Font tableFont = new System.Drawing.Font("Arial Unicode MS", 
                                 16,
                                 System.Drawing.FontStyle.Bold);
      UIPanel panel = new UIPanel();
      panel.AllowedScrollDirection = ScrollDirection.None;
      // The outer page is 272 by 414. The inner table panel starts 78 pixels down, below the
      // caption at y 8 and the result label at y 62.
      panelScrollData.Layout = new ElementLayout( HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, 272, 414 );
      panel.Layout = new ElementLayout( HAlignment.Left, VAlignment.Top, 0, 78, 0, 0, 272, 414 ); 
      panel.EnableScroll = false;
      int rowHeight = 30;

      
      
        if (dst.m_DataPoints.Count > 0)
        {
            GPanelCaption caption = new GPanelCaption( this );
            panelScrollData.Children.Add( caption );
            caption.AllowedScrollDirection = ScrollDirection.None;
            caption.EnableScroll = false;
            caption.Location = new System.Drawing.Point( 3, 8 );
            caption.Size = new System.Drawing.Size( 266, 40 );
            caption.Name = "caption";
            caption.TabIndex = 2;
            caption.setCaption(dst.m_DataPoints[0].XStr);
            if (iPanelNo==0)
            {
                UILabel result = new UILabel();
                result.Font = tableFont;
                panelScrollData.Children.Add( result );
                result.Location = new System.Drawing.Point( 3, 62 );
                result.Size = new System.Drawing.Size( 266, rowHeight );
                result.Name = "result";
                result.TabIndex = 2;
                // Switch pages tell only FAIL (red) apart from every other key (green).
                if (asFound)
                {
                    if (sAsFoundResult == "ID_DOC_RESULT_FAIL")
                        result.ForeColor = System.Drawing.Color.Red;
                    else result.ForeColor = System.Drawing.Color.LawnGreen;
                    result.Text = DInstrument.Translate(sAsFoundResult).ToUpper();
                }
                else
                {
                    if (sAsLeftResult == "ID_DOC_RESULT_FAIL") result.ForeColor = System.Drawing.Color.Red;
                    else result.ForeColor = System.Drawing.Color.LawnGreen;
                    result.Text = DInstrument.Translate(sAsLeftResult).ToUpper();
                }
            }
            UILabel cpanel = new UILabel();
            panel.Children.Add(cpanel);
            cpanel.AutoSize = false;
            cpanel.Location = new System.Drawing.Point(3, 5);
            cpanel.Size = new System.Drawing.Size(266, 36);
            cpanel.Text = dst.m_DataPoints[0].YStr.Trim();
            cpanel.TextAlignment = Resco.Drawing.Alignment.MiddleCenter;
            cpanel.Font = NorleVel.Fonts.getInstance().aa22Bold;
        }

        if (dst.m_DataPoints.Count > 1)
        {
            // conRow is the y position of the next row inside the inner panel. It starts at 40 so
            // rows sit under the heading label. Names go at x 3 and values at x 136, each cell 133
            // wide.
            int conRow = 40;
            int col = 3;
            int col_width = 136;
            int colwidth = col_width - col;
            // The cast applies before the multiplication, so the font size is truncated and then
            // doubled: a size of 10.5 gives a row 20 high.
            int panelRowHeight = (int)NorleVel.Fonts.getInstance().aaDateEntry.Size * 2;

            // Starts at 1 because point 0 was already used for the caption and heading.
            for (int i = 1; i < dst.m_DataPoints.Count; i++)
            {

                UILabel conName = new UILabel();
                conName.TextAlignment = Resco.Drawing.Alignment.MiddleRight;
                conName.AutoSize = false;
                conName.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
                conName.BorderThickness = 1;
                conName.Location = new System.Drawing.Point( col, conRow );
                conName.Size = new System.Drawing.Size( colwidth, panelRowHeight );
                conName.Text = dst.m_DataPoints[i].XStr;
                conName.Font = NorleVel.Fonts.getInstance().aaDateEntry;
                conName.Padding = new Resco.UIElements.Thickness( 0, 0, 6, 0 );
                panel.Children.Add( conName );

                UILabel voltage = new UILabel();
                voltage.TextAlignment = Resco.Drawing.Alignment.MiddleCenter;
                voltage.AutoSize = false;
                voltage.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
                voltage.BorderThickness = 1;
                voltage.Location = new System.Drawing.Point( col_width, conRow );
                voltage.Size = new System.Drawing.Size( colwidth, panelRowHeight );
                voltage.Text = dst.m_DataPoints[i].YStr;
                voltage.Font = NorleVel.Fonts.getInstance().aaDateEntry;
                voltage.Padding = new Resco.UIElements.Thickness( 6, 0, 0, 0 );
                panel.Children.Add( voltage );


                conRow += panelRowHeight;
            }

            panelScrollData.Children.Add(panel);
        }
        return panelScrollData;
   }

    /// <summary>
    /// Builds one table page: caption, result label, subtitle and two header rows, then up to
    /// TableSize data rows starting at NextRow. NextRow and PagingDown are passed by ref, so the
    /// caller's cursor moves with each row drawn. When the last point is drawn while paging down,
    /// PagingDown becomes false and NextRow ends one past the last index.
    /// </summary>
    private UIPanel createPanel(bool asFound, global::UI.Graph.DataSeries dst, global::UI.Graph.DataSeries dstError, String title1, String title2, ref int NextRow, ref bool PagingDown)
    {
      int iRows = 0;
      
      UIPanel panelScrollData = new UIPanel();
      panelScrollData.AllowedScrollDirection = ScrollDirection.None;
      
      NorleVel.E_THEME appTheme = NorleVel.Program.Instrument.ReadInstrumentTheme();
      if( appTheme == NorleVel.E_THEME.Dark )
      {
          panelScrollData.BackColor = System.Drawing.Color.Black;
      }
      else
      {
          panelScrollData.BackColor = System.Drawing.Color.White;
      }
        System.Drawing.Font tableFont = new System.Drawing.Font("Arial Unicode MS", 
                                 16,
                                 System.Drawing.FontStyle.Bold);
       panelScrollData.EnableScroll = false;
      UIPanel panel = new UIPanel();
      panelScrollData.Layout = new ElementLayout( HAlignment.Left, VAlignment.Top, 0, 0, 0, 0, 272, 414 );
      panel.Layout = new ElementLayout(HAlignment.Left , VAlignment.Top,0, 78,  0,0, 272,414 );
      panel.AllowedScrollDirection = ScrollDirection.None;
      panel.EnableScroll = false;
      // rowHeight serves as the y cursor for the header and data rows inside the inner panel,
      // starting at 36.
      int rowHeight = 36;
      int columnWidth = 0;
      int col1 = 0;
      int col2 = 0;
      int col3 = 0;
      int col4 = 0;      
      int panelrowHeight = (int)NorleVel.Fonts.getInstance().aaDateEntry.Size * 2;  
      int titlesCr = 30;
      
        // Legacy series use three 88-wide columns (col2 at 3, col3 at 91, col4 at 179) and have no
        // expected-value column. Other series use four 66-wide columns at x 3, 69, 135 and 201.
        if (dst.m_legacy)
        {
            columnWidth = 88;
            col1 = 0;
            col2 = 3;
            col3 = col2 + columnWidth;
            col4 = col3 + columnWidth;
        }
        else
        {
            columnWidth = 66;
            col1 = 3;
            col2 = col1 + columnWidth;
            col3 = col2 + columnWidth;
            col4 = col3 + columnWidth;
        }
      
        if (dst.m_DataPoints.Count > 0)
        {
            GPanelCaption caption = new GPanelCaption( this );
            panelScrollData.Children.Add( caption );
            caption.AllowedScrollDirection = ScrollDirection.None;
            caption.EnableScroll = false;
            caption.Location = new System.Drawing.Point( 3, 8 );
            caption.Size = new System.Drawing.Size( 266, 40 );
            caption.Name = "caption";
            caption.TabIndex = 2;
            caption.setCaption(title1);
            UILabel result = new UILabel();
            result.Font = tableFont;
            panelScrollData.Children.Add( result );
            result.Location = new System.Drawing.Point( 3, 62 );
            result.Size = new System.Drawing.Size( 266, titlesCr );
            result.Name = "result";
            result.TabIndex = 2;
            // Unlike switch pages, a key other than FAIL, PASS or ADJUST leaves the label in its
            // default colour.
            if(this.asFound) 
            {
                if (sAsFoundResult == "ID_DOC_RESULT_FAIL") 
                    result.ForeColor = System.Drawing.Color.Red;
                else if (sAsFoundResult == "ID_DOC_RESULT_PASS") result.ForeColor = System.Drawing.Color.LawnGreen;
                    else if (sAsFoundResult == "ID_DOC_RESULT_ADJUST") result.ForeColor = System.Drawing.Color.Yellow;
                result.Text = DInstrument.Translate(sAsFoundResult).ToUpper(); 
            }
            else
            {
                if (sAsLeftResult == "ID_DOC_RESULT_FAIL") result.ForeColor = System.Drawing.Color.Red;
                else if (sAsLeftResult == "ID_DOC_RESULT_PASS") result.ForeColor = System.Drawing.Color.LawnGreen;
                else if (sAsLeftResult == "ID_DOC_RESULT_ADJUST") result.ForeColor = System.Drawing.Color.Yellow;
                result.Text = DInstrument.Translate(sAsLeftResult).ToUpper();
             }
            UILabel cpanel = new UILabel();
            panel.Children.Add(cpanel);
            cpanel.AutoSize = false;
            cpanel.Location = new System.Drawing.Point(3, 5);
            cpanel.Size = new System.Drawing.Size(266, 36);
            cpanel.Text = title2;
            cpanel.TextAlignment = Resco.Drawing.Alignment.MiddleCenter;
            cpanel.Font = NorleVel.Fonts.getInstance().aa22Bold;

            // First header row: dst.m_Title spans the col2 and col3 cells (two columns wide), the
            // error series title sits at col4 and, for non-legacy data, dst.m_ZTitle sits at col1.
            UILabel conNameHeader = new UILabel();
            conNameHeader.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
            conNameHeader.AutoSize = false;
            conNameHeader.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
            conNameHeader.BorderThickness = 1;
            conNameHeader.Location = new System.Drawing.Point( col2, rowHeight );
            conNameHeader.Size = new System.Drawing.Size( columnWidth * 2, panelrowHeight );
            conNameHeader.Text = dst.m_Title;
            conNameHeader.Font = NorleVel.Fonts.getInstance().aaDateEntry;
            conNameHeader.Padding = new Resco.UIElements.Thickness( 0, 0, 0, 0 );
            panel.Children.Add( conNameHeader );


            if( !dst.m_legacy )
            {
                UILabel voltageHeader = new UILabel();
                voltageHeader.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
                voltageHeader.AutoSize = false;
                voltageHeader.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
                voltageHeader.BorderThickness = 1;
                voltageHeader.Location = new System.Drawing.Point( col1, rowHeight );
                voltageHeader.Size = new System.Drawing.Size( columnWidth, panelrowHeight );
                voltageHeader.Text = dst.m_ZTitle;
                voltageHeader.Font = NorleVel.Fonts.getInstance().aaDateEntry;
                voltageHeader.Padding = new Resco.UIElements.Thickness( 0, 0, 0, 0 );
                panel.Children.Add( voltageHeader );
            }


            UILabel errorHeader = new UILabel();
            errorHeader.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
            errorHeader.AutoSize = false;
            errorHeader.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
            errorHeader.BorderThickness = 1;
            errorHeader.Location = new System.Drawing.Point( col4, rowHeight );
            errorHeader.Size = new System.Drawing.Size( columnWidth, panelrowHeight );
            errorHeader.Text = dstError.m_Title;
            errorHeader.Font = NorleVel.Fonts.getInstance().aaDateEntry;
            errorHeader.Padding = new Resco.UIElements.Thickness( 0, 0, 0, 0);
            panel.Children.Add( errorHeader );

            rowHeight += panelrowHeight;

            // Second header row: for non-legacy data, col1 shows dst.m_XTitle, the same title that
            // col2 shows below. col3 takes dst.m_YTitle and col4 the error series' m_YTitle.
            if( !dst.m_legacy )
            {
                UILabel concentrationnHeader = new UILabel();
                concentrationnHeader.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
                concentrationnHeader.AutoSize = false;
                concentrationnHeader.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
                concentrationnHeader.BorderThickness = 1;
                concentrationnHeader.Location = new System.Drawing.Point( col1, rowHeight );
                concentrationnHeader.Size = new System.Drawing.Size( columnWidth, panelrowHeight );
                concentrationnHeader.Text = dst.m_XTitle;
                concentrationnHeader.Font = NorleVel.Fonts.getInstance().aaDateEntry;
                concentrationnHeader.Padding = new Resco.UIElements.Thickness( 0, 0, 6, 0 );
                panel.Children.Add( concentrationnHeader );
            }



            UILabel agasHeader = new UILabel();
            agasHeader.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
            agasHeader.AutoSize = false;
            agasHeader.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
            agasHeader.BorderThickness = 1;
            agasHeader.Location = new System.Drawing.Point( col2, rowHeight );
            agasHeader.Size = new System.Drawing.Size( columnWidth, panelrowHeight );
            agasHeader.Text = dst.m_XTitle;
            agasHeader.Font = NorleVel.Fonts.getInstance().aaDateEntry;
            agasHeader.Padding = new Resco.UIElements.Thickness( 0, 0, 3, 0 );              
            panel.Children.Add( agasHeader );

            UILabel coHeader = new UILabel();
            coHeader.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
            coHeader.AutoSize = false;
            coHeader.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
            coHeader.BorderThickness = 1;
            coHeader.Location = new System.Drawing.Point( col3, rowHeight );
            coHeader.Size = new System.Drawing.Size( columnWidth, panelrowHeight );
            coHeader.Text = dst.m_YTitle;
            coHeader.Font = NorleVel.Fonts.getInstance().aaDateEntry;
            coHeader.Padding = new Resco.UIElements.Thickness( 3, 0, 0, 0 );
            panel.Children.Add(coHeader);

            UILabel errorCOHeader = new UILabel();
            errorCOHeader.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
            errorCOHeader.AutoSize = false;
            errorCOHeader.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
            errorCOHeader.BorderThickness = 1;
            errorCOHeader.Location = new System.Drawing.Point( col4, rowHeight );
            errorCOHeader.Size = new System.Drawing.Size( columnWidth, panelrowHeight );
            errorCOHeader.Text = dstError.m_YTitle;
            errorCOHeader.Font = NorleVel.Fonts.getInstance().aaDateEntry;
            errorCOHeader.Padding = new Resco.UIElements.Thickness( 3, 0, 0, 0 );
            panel.Children.Add( errorCOHeader );

           rowHeight += panelrowHeight;
        }


       
        // Rows are drawn only when there is more than one point, but they start from NextRow, so
        // point 0 is drawn as an ordinary data row on the first page.
        if (dst.m_DataPoints.Count > 1)
        {
            // Draws until TableSize rows are placed or the cursor runs past the data. Each row
            // shows the expected value (non-legacy only) and X to two decimals, Y to four, and the
            // error series' Y at the same index to two. dstError and m_ExpectedPoints must
            // therefore hold at least as many entries as dst.m_DataPoints.
            while (iRows < TableSize)
            {
                {
                    if (NextRow < dst.m_DataPoints.Count)
                    {
                        if ( !dst.m_legacy )
                        {
                            UILabel vlabel = new UILabel();
                            vlabel.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
                            vlabel.AutoSize = false;
                            vlabel.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
                            vlabel.BorderThickness = 1;
                            vlabel.Location = new System.Drawing.Point( col1, rowHeight );
                            vlabel.Size = new System.Drawing.Size( columnWidth, panelrowHeight );
                            vlabel.Text = dst.m_ExpectedPoints[NextRow].ToString( "0.00" );
                            vlabel.Font = NorleVel.Fonts.getInstance().aaDateEntry;
                            vlabel.Padding = new Resco.UIElements.Thickness( 0, 0, 6, 0 );
                            panel.Children.Add( vlabel );
                        }

                        UILabel label = new UILabel();
                        label.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
                        label.AutoSize = false;
                        label.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
                        label.BorderThickness = 1;
                        label.Location = new System.Drawing.Point(col2, rowHeight);
                        label.Size = new System.Drawing.Size(columnWidth, panelrowHeight);
                        label.Text = dst.m_DataPoints[NextRow].X.ToString("0.00");
                        label.Font = NorleVel.Fonts.getInstance().aaDateEntry;
                        label.Padding = new Resco.UIElements.Thickness( 0, 0, 3, 0 ); 
                        panel.Children.Add(label);

                        UILabel value1 = new UILabel();
                        value1.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
                        value1.AutoSize = false;
                        value1.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
                        value1.BorderThickness = 1;
                        value1.Location = new System.Drawing.Point(col3, rowHeight);
                        value1.Size = new System.Drawing.Size(columnWidth, panelrowHeight);
                        value1.Text = dst.m_DataPoints[NextRow].Y.ToString("0.0000");
                        value1.Font = NorleVel.Fonts.getInstance().aaDateEntry;
                        value1.Padding = new Resco.UIElements.Thickness(3, 0, 0, 0);
                        panel.Children.Add(value1);

                        Resco.UIElements.UILabel value2 = new Resco.UIElements.UILabel();
                        value2.TextAlignment = Resco.Drawing.Alignment.MiddleLeft;
                        value2.AutoSize = false;
                        value2.BorderColor = NorleVel.Colours.COLOR_CAPTION_TEXT;
                        value2.BorderThickness = 1;
                        value2.Location = new System.Drawing.Point(col4, rowHeight);
                        value2.Size = new System.Drawing.Size(columnWidth, panelrowHeight);
                        value2.Text = dstError.m_DataPoints[NextRow].Y.ToString("0.00");
                        value2.Font = NorleVel.Fonts.getInstance().aaDateEntry;
                        value2.Padding = new Resco.UIElements.Thickness(3, 0, 0, 0);
                        panel.Children.Add(value2);
                        rowHeight = rowHeight + panelrowHeight;
                        // When paging down, drawing the last index sets PagingDown to false and
                        // ends the page early: with 20 points the cursor goes from 19 to 20 and
                        // the loop breaks. When paging up, the cursor just advances, because
                        // UpDownPage_Touch has already moved it back to a page start.
                        if (PagingDown)
                        {
                            if (NextRow < dst.m_DataPoints.Count-1)
                            {
                                NextRow++;
                            }
                            else
                            {
                                PagingDown = false;
                                NextRow++;
                                break;
                            }
                        }
                        else
                        {
                            NextRow++;
                        }
                    }
                    else
                        break;
                    iRows++;
                }
            }
            // The table panel is attached only in this branch, so a series with a single point
            // shows the caption and result but no headers.
            panelScrollData.Children.Add(panel);
        }
        return panelScrollData;
    }

    /// <summary>
    /// Hides button 3, then shows it only when paging is possible. In switch mode that means more
    /// than one cycle; in table mode it means the selected side's value series has more than
    /// TableSize points (9 or more with TableSize 8). UpDownPage_Touch is detached from Click
    /// before a handler is registered through AddClickEventHandler. The icon is reset to page-down
    /// to match the first page just built.
    /// </summary>
    public override void setButton3()
    {
        gformPanelFooter.getButton3().Visible = false; 
        if( IsSwitchTest )
       {
          if( iRpt > 1 )
          {
            gformPanelFooter.getButton3().Visible = true;           
            gformPanelFooter.getButton3().Click  -= UpDownPage_Touch;
            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageDown();
            gformPanelFooter.getButton3().AddClickEventHandler( UpDownSwitchPage_Touch );
          }
       }
       else
       {
        if( asFound ? ( graphDataAsFound!=null && graphDataAsFound[0].m_DataPoints.Count > TableSize )
                    : ( graphDataAsLeft!=null && graphDataAsLeft[0].m_DataPoints.Count > TableSize ) )
        {
            gformPanelFooter.getButton3().Click -= UpDownPage_Touch;
            gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetPageDown();
            gformPanelFooter.getButton3().AddClickEventHandler(UpDownPage_Touch);
            gformPanelFooter.getButton3().Visible = true;
        }
       }
    }
    /// <summary>
    /// Button 4 is hidden in both display modes.
    /// </summary>
    public override void setButton4()
    {
        gformPanelFooter.getButton4().Visible = false;
    }



    /// <summary>
    /// Shows the form and keeps it on top, then pumps the message queue until the form is hidden,
    /// and returns whatever DialogResult holds at that moment. The caller waits here while UI
    /// events, including the paging button, are still processed.
    /// </summary>
    public System.Windows.Forms.DialogResult ShowDialog()
    {
      ShowForm();
      TopMost = true;

      while (this.Visible)
      {
        Application.DoEvents();
      }

      return this.DialogResult;
    }
  }
}
