/*
 * Handles the calibrator form's startup, its back and home navigation, and the wiring of footer
 * buttons 3 and 4. It also switches between task settings files and saves them. StartUp queues
 * LoadForm on the form's thread; LoadForm starts the message thread, creates and runs the native
 * layer, and subscribes to operating-mode changes, and DInstrument_OperatingModeChanged ignores
 * those changes until IsLoaded is set. On each mode change that handler detaches every known Click
 * handler from both buttons and attaches the set for the new mode, while GoBack, GoHome and the
 * logging handlers read DInstrument.OperatingMode to decide what to stop or where to go.
 * SetFunctionChanging and ClearFunctionChanging share the m_iFunctionsChanging counter, which
 * controls the function-setting banner and blocks the hold button; ClearFunctionChanging is
 * reached through FunctionAmcDllStatus.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Drawing;

using Resco.UIElements;
using Resco.OutlookControls;
using Resco.CompactChart;

using NorleVel;
using NorleVel.Utilities;

using Welvirix.Controls;
using Welvirix.Logging;
using Welvirix.Doc;
using Welvirix.UI.Controllers;
using Welvirix.MenuDelegates;

namespace Welvirix.UI.Forms
{
	public partial class GFormCalibrator: GFormMessages
	{
		#region Copied from WindowSetups

		/// <summary>
		/// Shows the hold state on footer button 3: a dark red background with the play/pause icon
		/// while hold is on, and a transparent background with the pause/play icon otherwise. The
		/// footer is left alone until isInitialised is set, and layout is suspended so all the
		/// button changes are laid out once.
		/// </summary>
		public override void refreshBackground()
		{
			base.refreshBackground();
			this.SuspendLayout();
            if (isInitialised)
            {
                if (DInstrument.HoldOn)
                {
                    gformPanelFooter.getButton3().BackColor = Color.DarkRed;
                    gformPanelFooter.getButton3().Image = NorleVel.ListIcons.GetPlayPause();
                }
                else
                {
                    gformPanelFooter.getButton3().Image = NorleVel.ListIcons.GetPausePlay();
                    gformPanelFooter.getButton3().BackColor = NorleVel.Colours.COLOR_TRANS;
                }

                gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogNext();
             
            }
			this.ResumeLayout();
		}

       
        public override void refreshLanguage()
        {
            base.refreshLanguage();
            // The task list is rebuilt after the base language refresh, because
            // ChannelSelectPanel_ItemSelect matches entries against freshly translated,
            // upper-cased names.
            this.ChannelSelectPanel.CreateTaskList();
        }

        private void InitDocumenting()
        {
            // The documenting helper is created for this form and given the instrument's storage
            // device and documentation path; CreateStorageArea later calls CreateStorageDir on it,
            // so this has to run first.
            DInstrument.DocFunction = new Documenting(this, 6);
            DInstrument.DocFunction.m_StorageDevice = NorleVel.Program.Instrument.GetStorageDevice();
            DInstrument.DocFunction.m_DataPath = NorleVel.Program.Instrument.GetDocDataPath();
        }

		private void InitFileSetup()
		{
            // The file-setup helper is built from the instrument's file name and the setup-files
            // path; ChangeTask copies and loads settings through it.
            DInstrument.FileSetupFunc = new FileSetup(this, NorleVel.Program.Instrument.Filename);
            DInstrument.FileSetupFunc.m_StorageDevice = NorleVel.Program.Instrument.GetStorageDevice();
            DInstrument.FileSetupFunc.m_DataPath = NorleVel.Program.Instrument.GetSetupFilesDataPath();
        }

		private void InitDataLogging()
		{
			// Only the instance goes into DInstrument.LogFunction; the storage device, path and
			// auto USB transfer flag are set on DataLogging's static members, so every DataLogging
			// instance shares them.
			DInstrument.LogFunction = new DataLogging(this, 6);
           DataLogging.m_StorageDevice = NorleVel.Program.Instrument.GetStorageDevice();
           DataLogging.m_DataPath = NorleVel.Program.Instrument.GetLoggingDataPath();
           DataLogging.m_AutoUsbTransfer = NorleVel.Program.Instrument.GetAutoUsbTransfer();
		}
        private void InitWifi()
        {
           NorleVel.Program.Instrument.WriteWifiIdent();
		}

		private void InitSharedData()
		{
		}

		private void CreateStorageArea()
		{
            // InitDataLogging, InitFileSetup and InitDocumenting must have run first, because this
            // dereferences FileSetupFunc and DocFunction and uses the paths those methods set.
            DataLogging.CreateStorageDir();
			DInstrument.FileSetupFunc.CreateStorageDir();
			DInstrument.DocFunction.CreateStorageDir();
		}


		private void ShowProcessActiveMessage()
		{
			// Modal OK dialog used by GoBack and GoHome when CheckProcessActive reports a running
			// process.
			GMessageBox.ShowDialog("ID_PROCESS", "ID_PROCESS_ACTIVE", GMessageBoxButtons.OK, GMessageBoxIcon.Hand);
		}

		public override void GoBack(System.Object sender, UIMouseEventArgs e)
		{
			// While a process is active, Back does nothing except show the message.
			if (CheckProcessActive()) {
				ShowProcessActiveMessage();
				return;
			}
			// Back first ends whatever the current mode is doing, and only normal browsing moves
			// between pages.
			switch (DInstrument.OperatingMode) {
				case E_OPERATION_MODE.PLAYBACK_KEYPRESS:
				case E_OPERATION_MODE.PLAYBACK_PERIODIC:
					DInstrument.LogFunction.StopPlayback();
					break;
				case E_OPERATION_MODE.DATALOGGING_KEYPRESS:
				case E_OPERATION_MODE.DATALOGGING_PERIODIC:
				case E_OPERATION_MODE.ERROR_LOG_KEYPRESS:
				case E_OPERATION_MODE.ERROR_LOG_PERIODIC:
					// Button 4's logging handlers are removed only when StopLogging returns true;
					// if it returns false, logging and its buttons stay as they were.
					if (DInstrument.LogFunction.StopLogging()) {
						gformPanelFooter.getButton4().Click -= StopDatalog;
						gformPanelFooter.getButton4().Click -= LogKeypress;
					}
					break;
				case E_OPERATION_MODE.ANALYSIS:
					// In analysis mode Back behaves as Home, so the menu reload and dashboard
					// regeneration in GoHome also happen here.
					this.GoHome(sender, e);
					break;
				case E_OPERATION_MODE.DOCUMENTING:
					DInstrument.DocFunction.CheckExitDocView();
					break;
				default:
                    // When a page after the first is shown and the task menu has been drilled into
                    // (stack depth above 1), the list is rebuilt at its root and button 4 is
                    // hidden; at root depth the previous page is shown instead. On the first page
                    // the base class handles Back.
                    if (MainPagePanel.SelectedPageIndex > 0)
                     {
                        if (ChannelSelectPanel.TaskStack.Count > 1)
                        {
                           ChannelSelectPanel.CreateTaskList();
                           HideTaskButton4();
                        }
                        else
                        {
                           MainPagePanel.ShowPreviousPage(0);
                        }
                           
                     }
                     else
                     {
                        base.GoBack(sender, e);
                     }
						
					break;
			}
		}

		public override void GoHome(System.Object sender, UIMouseEventArgs e)
		{
			// The same process check as GoBack is applied, so Home is also refused while a process
			// runs.
			if (CheckProcessActive()) {
				ShowProcessActiveMessage();
				return;
			}
			switch (DInstrument.OperatingMode) {
				case E_OPERATION_MODE.PLAYBACK_KEYPRESS:
				case E_OPERATION_MODE.PLAYBACK_PERIODIC:
					DInstrument.LogFunction.StopPlayback();
					break;
				// DATALOGGING_PERIODIC is not listed in this group, so in that mode Home follows
				// the default branch.
				case E_OPERATION_MODE.DATALOGGING_KEYPRESS:
				case E_OPERATION_MODE.ERROR_LOG_KEYPRESS:
				case E_OPERATION_MODE.ERROR_LOG_PERIODIC:
					if (DInstrument.LogFunction.StopLogging()) {
						gformPanelFooter.getButton4().Click -= StopDatalog;
						gformPanelFooter.getButton4().Click -= LogKeypress;
					}
					break;
				case E_OPERATION_MODE.ANALYSIS:
					// if a task setup was created, the file must be available
					Menus.Reload();
					// The base GoHome runs only after the menus are reloaded and the dashboard is
					// regenerated.
					NorleVel.Program.RegenerateDashboard();

					base.GoHome(sender, e);
					break;
				case E_OPERATION_MODE.DOCUMENTING:
					DInstrument.DocFunction.CheckExitHomeDocView();
					break;
				default:
					// A drilled-down task menu is reset to its root before leaving, so the list
					// starts at the top on return; unlike Back, Home always continues to the base
					// class afterwards.
					if (MainPagePanel.SelectedPageIndex > 0 && ChannelSelectPanel.TaskStack.Count > 1){
						ChannelSelectPanel.CreateTaskList();
                        HideTaskButton4();
                       
                    }
					base.GoHome(sender, e);
					break;
			}
		}

		private bool CheckTaskSettingsChanged()
		{
            bool ret = false;

            return ret;
		}

        /// <summary>
        /// Handles a pick in the task menu in one of three ways: the custom-task entry (matched
        /// against the upper-cased translation) opens task setup, an existing file is loaded as the
        /// task, and anything else is treated as a folder to open.
        /// </summary>
        private void ChannelSelectPanel_ItemSelect(object sender, Welvirix.Controls.GUIMenu.MenuItemSelectEventArgs e)
        {
            bool isUser = false;
            //check for task setup customise command
            if (e.DisplayedName == DInstrument.Translate("ID_CUSTOM_TASK").ToUpper() ){
                this.TaskSetupButtonFunction(); 
            }
             else if (File.Exists(e.FullName))
            {
                // Cancel keeps the current task; Yes saves the current settings and then loads the
                // pick; No loads it without saving.
                bool loadTask = true;
                if (CheckTaskSettingsChanged())
                {
                    DialogResult dlgRes = GMessageBox.ShowDialog("ID_TASK", "ID_QUERY_SAVE_CURRENT_TASK_BEFORE_CHANGING",
                        GMessageBoxButtons.YesNoCancel, GMessageBoxIcon.Question);
                    switch (dlgRes)
                    {
                        case DialogResult.No:
                            break;
                        case DialogResult.Yes:
                            SaveCurrentAsTask();
                            break;
                        case DialogResult.Cancel:
                            loadTask = false;
                            break;
                        default:
                         break;
                    }
                }
                if (loadTask)
                {
                    this.ChangeTask(e.FullName);
                }               
            }
            else
            {
                // The folder test uses the last path part, upper-cased, so a path ending in "user"
                // gives "USER" and offers Delete on button 4; any other folder offers Add to
                // Favourites.
                if (Path.GetFileName(e.FullName).ToUpper() == "USER")
                {
                    isUser = true;
                }
                ChannelSelectPanel.AddMenu(e.FullName, isUser);
                if (isUser)
                {
                    ShowTaskButton4(TaskButtton4Function.Delete);
                }
                else
                {
                    ShowTaskButton4(TaskButtton4Function.AddToFavourites);
                }
                if (e.DisplayedName == DInstrument.Translate("FAVOURITES").ToUpper())
                {
                    ShowTaskButton3(TaskButtton3Function.PrevNext);
                }
                else
                {
                    ShowTaskButton3(TaskButtton3Function.PrevNext);
                }
                
                

            }
        }


        public void clickShowPrevNextFiles(System.Object sender, Resco.UIElements.UIMouseEventArgs e)
        {
            // The list is updated for the current direction first; the code below only prepares
            // NextItemInList and the icon for the next touch.
            ChannelSelectPanel.UpdateTaskList();
            if (ChannelSelectPanel.PagingForward)
            {
                gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogNext();
            }
            else
            {
                // NextItemInList points past the page on screen, so going backwards subtracts that
                // page's item count (the remainder, or a full page when it divides exactly) and
                // then one more page. With 5 per page, 13 gives modPos 3 and a new value of 5, and
                // 10 gives modPos 5 and a new value of 0.
                if (ChannelSelectPanel.NextItemInList - ChannelSelectPanel.numberItemsPerPage > 0)
                {
                   int modPos = ChannelSelectPanel.NextItemInList % ChannelSelectPanel.numberItemsPerPage;
                   if (modPos == 0) {
                      modPos = ChannelSelectPanel.numberItemsPerPage;
                   }
                   ChannelSelectPanel.NextItemInList = ChannelSelectPanel.NextItemInList - modPos - ChannelSelectPanel.numberItemsPerPage;
                   gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogLast();

                }
                else
                {
                    // With no earlier page left, paging switches back to forward and shows the
                    // next icon.
                    ChannelSelectPanel.PagingForward = true;
                    gformPanelFooter.getButton3().Image = NorleVel.ButtonIcons.GetLogNext();
                }
            }
        }

		private void SaveCurrentAsTask()
		{
            // Asks for a name of up to 40 characters. Empty names, invalid file names, and DEFAULT
            // or BACKUP in any letter case are rejected; ".xml" is added before the name reaches
            // SaveUserTask.
            if (NorleVel.Program.QwertyKeypad.ShowForQwerty(DInstrument.Translate("ID_SAVE_AS_USER_TASK"),string.Empty,40,false) == DialogResult.OK){
                string newTask = NorleVel.Program.QwertyKeypad.GetResultString();
                if (NorleVel.Utilities.AmcFileTools.CheckValidFilename(newTask)&& (newTask != string.Empty)
                    &&(newTask.ToUpper() != "DEFAULT") && (newTask.ToUpper() != "BACKUP")){
                    if (SaveUserTask((newTask + ".xml")) == true)
                    {
                        GMessageBox.ShowDialog("ID_CREATE_USER_TASK", "ID_FILE_SAVED", GMessageBoxButtons.OK, GMessageBoxIcon.Information);
                    }
                    else
                    {
                        GMessageBox.ShowDialog("ID_CREATE_USER_TASK", "ID_FILE_ERROR", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                    }
                }
                else
                {
                    GMessageBox.ShowDialog("ID_SAVE", "ID_INVALID_FILENAME", GMessageBoxButtons.OK, GMessageBoxIcon.Error);
                }
            }
            // Runs on every path, including when the keypad dialog is cancelled.
            AllowMainPageScroll(false);

		}

		/// <summary>
		/// Copies the working calibrator settings file into the USER subfolder of the tasks folder,
		/// creating that folder if needed and overwriting a task of the same name. Returns true
		/// only when the copy ran. A missing source file, or any exception from creating the folder
		/// or copying, gives false, which SaveCurrentAsTask reports as a file error.
		/// </summary>
		private bool SaveUserTask(string taskname)
		{
			bool ret = false;
			string sFilepath = "\\NANDFlash\\AMC\\Tasks\\";

            try
            {
                sFilepath = Path.Combine(sFilepath, "USER");
                //create the USER directory, if needed
                if (!Directory.Exists(sFilepath))
                {
                    Directory.CreateDirectory(sFilepath);
                }
           
                string newFilename = Path.Combine(sFilepath, taskname);               
                string currTaskFilename = GetCurrentUserTaskFile();

                //just copy the actual file
                if (File.Exists(currTaskFilename))
                {
                    File.Copy(currTaskFilename, newFilename, true);
                    ret = true;
                }
            }
            catch
            {
             }

			return ret;
		}

		private string GetCurrentUserTaskFile()
		{
			// The working task settings live in the calibrator critical file; SaveUserTask copies
			// from it and ChangeTask copies into it.
			return Paths.GetCriticalFile(E_CRITICAL_FILE.CALIBRATOR);
        }

		/// <summary>
		/// Copies the chosen task over the working settings file and loads that working copy, so a
		/// later save-as starts from the chosen task. Nothing happens if the task file is missing;
		/// if it exists, SetPage runs even when the copy fails.
		/// </summary>
		private void ChangeTask(string taskfile)
		{
			string currFilename = GetCurrentUserTaskFile();
            if (File.Exists(taskfile))
            {
                if (DInstrument.FileSetupFunc.CopySettingsFile(taskfile, currFilename))
                {
					DInstrument.FileSetupFunc.LoadSettingsFile(currFilename);
				}
				SetPage();
			}
		}

		#endregion

		protected void AbortProgram()
		{
			// The form is closed first, then the application message loop is told to exit.
			this.Close();
			System.Windows.Forms.Application.Exit();
		}

		public void StartUp() {
            // BeginInvoke queues LoadForm on the form's own thread, so StartUp returns before
            // loading has happened.
            BeginInvoke(new Action(() => { LoadForm(); }));
		}
		private void LoadForm() {
			try {
               // The message thread is started and given a brief sleep before the messages are
               // registered.
               m_MessageThread = new System.Threading.Thread(new System.Threading.ThreadStart(MessageThreadProc));
               m_MessageThread.Start();
               System.Threading.Thread.Sleep(1); //give the thread a chance to start up
               MyMsgWin.RegisterMessages();
               SetupFunctionArrays();
               SetupDocumenting();
               DInstrument.HoldOn = false;
               // The native layer is created before the windows and initialisation, and it is only
               // run after them; the DLL strings are read once it is running.
               DLL.AmcCreate();
               CreateWindows();
               WelvirixInitialise(false);

               DLL.AmcRun();
               InitDllStrings();
               MenuDelegates.MD.CheckCalDue();
               MenuDelegates.MD.CheckSoftwareVersions();
               CheckRealTimeClock();
               CoreDLL.ShowWaitCursor(false);
               
               // The mode-change handler is subscribed near the end of loading, and it also does
               // nothing until IsLoaded is set below.
               DInstrument.OperatingModeChanged += new DInstrument.OperatingModeEventHandler(DInstrument_OperatingModeChanged);

                TestBatterySha1();

                CheckBatteryVoltage();
                SetInitialDebounceValue(MAX_BATTERY_LOG_ENTRIES);

			} catch {
				// On any startup exception, the user and calibrator critical files are deleted and
				// a buttonless error dialog is shown; the method does not return from here, so
				// IsLoaded is never set.
				string filename = Paths.GetCriticalFile(E_CRITICAL_FILE.USER);
				File.Delete(filename);

				filename = Paths.GetCriticalFile(E_CRITICAL_FILE.CALIBRATOR);
				File.Delete(filename);
                GMessageBox.ShowDialog("ID_CRITICAL_ERROR", "ID_PLEASE_SWITCH_OFF_AND_RESTART_", GMessageBoxButtons.None, GMessageBoxIcon.Error);
				while (true) {

				}
			}
			// IsLoaded is set only after a successful load; then the first page is chosen and the
			// program's initialising flag is cleared.
			IsLoaded = true;
            this.showCalibrator();
            NorleVel.Program.isInitializing = false;
		}
        public void showCalibrator()
        {
            // With no channel windows and remote mode off, page 1 is shown; otherwise page 0.
            // LoadForm and ClearFunctionChanging both call this.
            if (ChannelWindowPanel.Children.Count == 0 && NorleVel.Program.Instrument.GetRemoteMode() == false)
            {
                MainPagePanel.ShowPage(1, 0);
            }
            else
            {
                MainPagePanel.ShowPage(0, 0);
            }
        }

        public override void setButton3()
        {
            // Turns button 3 into the hold toggle: the default handler is removed, the pause/play
            // icon is shown and HoldButton_Touch is attached.
            gformPanelFooter.getButton3().Visible = true;
            gformPanelFooter.getButton3().UnscribeDefaultHandler();
            gformPanelFooter.getButton3().Image = NorleVel.ListIcons.GetPausePlay();
            gformPanelFooter.getButton3().AddClickEventHandler(this.HoldButton_Touch);
            gformPanelFooter.getButton3().Size = new Size(65, 42);

        }

        public override void setButton4()
        {
            // Turns button 4 into page-forward with RightPage_Touch; StopDatalog calls this to
            // restore the button after logging ends.
            gformPanelFooter.getButton4().Visible = true;
            gformPanelFooter.getButton4().UnscribeDefaultHandler();
            gformPanelFooter.getButton4().Image = NorleVel.ButtonIcons.GetLogNext();
            gformPanelFooter.getButton4().AddClickEventHandler(this.RightPage_Touch);
            gformPanelFooter.getButton3().Size = new Size(65, 42);

        }

        private void DInstrument_OperatingModeChanged(System.Object sender, DInstrument.OperatingModeEventArgs e)
        {
            string message = string.Empty;

            // The divider is hidden first; only the logging and playback cases show it again.
            gformPanelFooter.imgDivider3.Visible = false;
            if (IsLoaded)
            {
                //clear the Button3, Button4 functions
                gformPanelFooter.getButton3().UnscribeDefaultHandler();
                // Removing a handler that is not attached has no effect, so every known handler is
                // detached whatever the previous mode was, and the cases below start from empty
                // buttons.
                gformPanelFooter.getButton3().Click -= this.HoldButton_Touch;
                gformPanelFooter.getButton3().Click -= this.StopDatalog;
                gformPanelFooter.getButton3().Click -= this.LogPlayBackPrev;
                gformPanelFooter.getButton3().Click -= this.SaveTaskEventhandler;

                gformPanelFooter.getButton4().UnscribeDefaultHandler();
                gformPanelFooter.getButton4().Click -= this.StartKeypressDatalog;
                gformPanelFooter.getButton4().Click -= this.StartPeriodicDatalog;
                gformPanelFooter.getButton4().Click -= this.LogPlayBackNext;
                gformPanelFooter.getButton4().Click -= this.DeleteTaskEventhandler;
                gformPanelFooter.getButton4().Click -= this.StopDatalog;
                gformPanelFooter.getButton4().Click -= this.LogKeypress;
                // A mode not listed here leaves both buttons without any of the handlers detached
                // above.
                switch (e.NewMode)
                {
                    case E_OPERATION_MODE.NORMAL:
                        gformPanelFooter.getButton4().Visible = true;

                        setButton3();
                        setButton4();
                        break;
                    case E_OPERATION_MODE.DOCUMENTING:
                    case E_OPERATION_MODE.ANALYSIS:
                     
                        setButton3();
                        // In documenting and analysis, button 4 is hidden and both its touch
                        // function and its default handler are cleared, while button 3 keeps the
                        // hold toggle.
                        gformPanelFooter.getButton4().TouchFunction = null;
                        gformPanelFooter.getButton4().UnscribeDefaultHandler();
                        this.gformPanelFooter.getButton4().Visible = false;
                        break;

                    case E_OPERATION_MODE.DATALOGGING_KEYPRESS:
                    case E_OPERATION_MODE.ERROR_LOG_KEYPRESS:
                        // In keypress logging, button 3 becomes Stop and button 4 starts keypress
                        // logging; the prompt is shown only when the mode actually changed, not
                        // when the same mode is raised again.
                        gformPanelFooter.getButton3().Image = ButtonIcons.GetLogExit();
                        gformPanelFooter.getButton3().Click -= this.HoldButton_Touch;
                        gformPanelFooter.getButton3().AddClickEventHandler(this.StopDatalog);
                        gformPanelFooter.getButton3().Size = new Size(65, 42);
                        gformPanelFooter.imgDivider3.Visible = true;

                        gformPanelFooter.getButton4().Image = ListIcons.GetStatusBarLogKeypress();
                        gformPanelFooter.getButton4().Click -= this.RightPage_Touch;
                        gformPanelFooter.getButton4().AddClickEventHandler(this.StartKeypressDatalog);
                        gformPanelFooter.getButton4().Visible = true;
                        if (e.OldMode != e.NewMode) 
                        { 
                                message ="ID_TOUCH_LOG_BUTTON_TO_CAPTURE";
                        }
                        break;

                    case E_OPERATION_MODE.DATALOGGING_PERIODIC:
                    case E_OPERATION_MODE.ERROR_LOG_PERIODIC:
                        // In periodic logging, button 3 stays the hold toggle and button 4 starts
                        // periodic logging.
                        setButton3();//HoldButton
                        gformPanelFooter.getButton3().Size = new Size(65, 42);
                        gformPanelFooter.imgDivider3.Visible = true;
                        gformPanelFooter.getButton4().Image = ListIcons.GetStatusBarLogPeriodic();
                        gformPanelFooter.getButton4().Click -= this.RightPage_Touch;
                        gformPanelFooter.getButton4().AddClickEventHandler(this.StartPeriodicDatalog);
                        gformPanelFooter.getButton4().Visible = true;

                        if (e.OldMode != e.NewMode) { message = "ID_TOUCH_LOG_BUTTON_TO_START_DATALOG"; }
                        break;

                    case E_OPERATION_MODE.PLAYBACK_KEYPRESS:
                    case E_OPERATION_MODE.PLAYBACK_PERIODIC:
                        // In playback, button 3 steps back one record and button 4 steps forward
                        // one.
                        gformPanelFooter.getButton3().Image = ButtonIcons.GetLogLast();
                        gformPanelFooter.getButton3().Click -= this.HoldButton_Touch;
                        gformPanelFooter.getButton3().Click -= this.LeftPage_Touch;
                        gformPanelFooter.getButton3().AddClickEventHandler(this.LogPlayBackPrev);
                        gformPanelFooter.getButton3().Size = new Size(65, 42);
                        gformPanelFooter.imgDivider3.Visible = true;

                        gformPanelFooter.getButton4().Image = ButtonIcons.GetLogNext();
                        gformPanelFooter.getButton4().Click -= this.RightPage_Touch;
                        gformPanelFooter.getButton4().AddClickEventHandler(this.LogPlayBackNext);
                        gformPanelFooter.getButton4().Visible = true;
                        if (e.OldMode != e.NewMode) { message = "ID_PLAYBACK_START_KEYPRESS"; }
                        break;
                }
                // The status bar is refreshed before any modal message is shown.
                UI.Controllers.StatusBarController.getInstance().updateStatusDisplay();

                if (message != string.Empty) { GMessageBox.ShowDialog("ID_DATA_LOGGING", message, GMessageBoxButtons.OK, GMessageBoxIcon.Hand); }
            }
        }

        /// <summary>
        /// Tries to start periodic logging. On success, button 4 switches to Stop. On failure,
        /// AbortLogging is called: if it returns true, the stop and keypress handlers are removed
        /// and the loop ends; if it returns false, BeginLogging is tried again. The loop repeats
        /// until either call succeeds.
        /// </summary>
        private void StartPeriodicDatalog(System.Object sender, UIMouseEventArgs e){

            bool quitLogging = false;
            do
            {
                quitLogging = true;
                if (DInstrument.LogFunction.BeginLogging()){
                    gformPanelFooter.getButton4().Image = ButtonIcons.GetLogExit();
                    gformPanelFooter.getButton4().Click -= this.StartPeriodicDatalog;
                    gformPanelFooter.getButton4().AddClickEventHandler(this.StopDatalog);
                }
                else
                {
                    if (DInstrument.LogFunction.AbortLogging())
                    {
                        gformPanelFooter.getButton4().Click -= this.StopDatalog;
                        gformPanelFooter.getButton4().Click -= this.LogKeypress;
                    }
                    else
                    {
                        quitLogging = false;
                    }
                }
            } while (quitLogging == false);

        }

        /// <summary>
        /// Same retry loop as StartPeriodicDatalog, but on success button 4 switches to LogKeypress
        /// and LogKeypress is called at once, so the touch that starts logging also captures the
        /// first reading.
        /// </summary>
        private void StartKeypressDatalog(System.Object sender, UIMouseEventArgs e)
        {
            bool quitLogging = false;
            do
            {
                quitLogging = true;
                if (DInstrument.LogFunction.BeginLogging()){
                    gformPanelFooter.getButton4().Click -= this.StartKeypressDatalog;
                    gformPanelFooter.getButton4().AddClickEventHandler(this.LogKeypress);
                    this.LogKeypress(sender, e); 
                }
                else
                {
                    if (DInstrument.LogFunction.AbortLogging())
                    {
                        gformPanelFooter.getButton4().Click -= this.StopDatalog;
                        gformPanelFooter.getButton4().Click -= this.LogKeypress;
                    }
                    else
                    {
                        quitLogging = false;
                    }
                }
            } while (quitLogging == false);
           
        }

		private void StopDatalog(System.Object sender, UIMouseEventArgs e)
		{
            // Only a successful StopLogging detaches the handlers and restores button 4 to
            // page-forward through setButton4.
            if (DInstrument.LogFunction.StopLogging())
            {
                gformPanelFooter.getButton4().Click -= this.StopDatalog;
                gformPanelFooter.getButton4().Click -= this.LogKeypress;
                setButton4();
            }
		}

		private void LogKeypress(System.Object sender, UIMouseEventArgs e)
		{
            DInstrument.LogFunction.KeyPressed();
		}

		private void LogPlayBackNext(System.Object sender, UIMouseEventArgs e)
		{
            // The direction flag is set before KeyPressed, so the same call steps playback forward
            // here and backward in LogPlayBackPrev.
            DInstrument.LogFunction.PlayBackDirBack = false;
           DInstrument.LogFunction.KeyPressed();
		}

		private void LogPlayBackPrev(System.Object sender, UIMouseEventArgs e)
		{
            DInstrument.LogFunction.PlayBackDirBack = true;
            DInstrument.LogFunction.KeyPressed();
		}

		private void HoldButton_Touch(System.Object sender, UIMouseEventArgs e)
		{
			switch (DInstrument.OperatingMode) {
				case E_OPERATION_MODE.NORMAL:
				case E_OPERATION_MODE.DOCUMENTING:
				case E_OPERATION_MODE.DATALOGGING_PERIODIC:
				case E_OPERATION_MODE.PLAYBACK_PERIODIC:
				case E_OPERATION_MODE.ERROR_LOG_PERIODIC:
				case E_OPERATION_MODE.ANALYSIS:
					// In these modes the touch toggles hold, but only when no function change is
					// pending (counter 0). The first use asks whether to enable hold, and if that
					// is declined nothing is toggled.
					if (m_iFunctionsChanging == 0) {
						if (!DInstrument.HoldEnabled) {
							if (GMessageBox.ShowDialog("ID_PAUSE", "ID_QUERY_ENABLE_HOLD_BUTTON", GMessageBoxButtons.YesNo, GMessageBoxIcon.Question, true) == DialogResult.Yes) {
								DInstrument.HoldEnabled = true;
							}
						}
						if (DInstrument.HoldEnabled) {
							this.SetHold(!DInstrument.HoldOn);
						}
					}
					break;
				case E_OPERATION_MODE.DATALOGGING_KEYPRESS:
					// In keypress logging and keypress playback, the touch counts as a keypress;
					// in keypress error logging it does nothing.
					DInstrument.LogFunction.KeyPressed();
					break;
				case E_OPERATION_MODE.PLAYBACK_KEYPRESS:
					DInstrument.LogFunction.KeyPressed();
					break;
				case E_OPERATION_MODE.ERROR_LOG_KEYPRESS:
					break;
			}
		}



        private void RightPage_Touch(System.Object sender, UIMouseEventArgs e)
        {
            MainPagePanel.ShowNextPage();

        }

        private void LeftPage_Touch(System.Object sender, UIMouseEventArgs e)
        {
            MainPagePanel.ShowPreviousPage();

        }
        public void SetFunctionChanging()
        {
            // Counts nested function changes: a value of 0 or below becomes 1, values from 1 to 6
            // go up by one (so the counter can reach 7), and a value above 6 is set back to 6.
            if (m_iFunctionsChanging <= 0)
            {
                m_iFunctionsChanging = 1;
            }
            else
            {
                if (m_iFunctionsChanging <= 6)
                {
                    m_iFunctionsChanging = m_iFunctionsChanging + 1;
                }
                else
                {
                    m_iFunctionsChanging = 6;
                }
            }
            // The banner is shown only when the counter has just become 1 and the program is not
            // already in its own function-changing phase.
            if (NorleVel.Program.isChangingFunctions == false && m_iFunctionsChanging == 1)
            {
                NorleVel.Program.ShowBanner(true, "ID_FUNCTION_SETTING", false, System.Drawing.SystemColors.Highlight,0);
            }
        }
        private void CheckRealTimeClock()
        {

            int mydate = System.DateTime.Now.Day;
            int mymonth = System.DateTime.Now.Month;
            int myyear = System.DateTime.Now.Year;
            // A system date earlier than the fixed threshold in this comparison marks the clock as
            // not set and redraws the dashboard and background to show it.
            if ((myyear < 2014) || ((myyear == 2014) && ((mymonth < 7) || (mymonth == 7 && (mydate < 29)))))
            {
                NorleVel.Program.startState.isClockNotSet = true;
                NorleVel.Program.dashboard.refreshBackground();
                NorleVel.Program.SetBackground();
            }
        }

        private void ClearFunctionChanging()
        {
            bool parameterInstalled = false;
            // At 0 or below, the counter is pinned to 0 and treated as installed, so af still
            // runs.
            if (m_iFunctionsChanging <= 0)
            {
                m_iFunctionsChanging = 0;
                parameterInstalled = true;
            }
            else
            {
                // Values above 6 are first clamped to 6 and then decremented. For example, 2 goes
                // to 1 and the banner stays, while 1 goes to 0, which hides the banner, clears
                // Changing on every function window and lets af run.
                if (m_iFunctionsChanging > 6)
                {
                    m_iFunctionsChanging = 6;
                }
                m_iFunctionsChanging = m_iFunctionsChanging - 1;
                if (NorleVel.Program.isChangingFunctions == false && m_iFunctionsChanging == 0)
                {
                    NorleVel.Program.HideBanner();
                    DisplayWindow[] fw = GetCurrentFunctionWindowArray();
                    foreach (DisplayWindow w in fw)
                    {
                        w.Changing = false;
                    }
                    parameterInstalled = true;
                }
            }
            // af runs only once the counter reaches zero and only when it is set; showCalibrator
            // below runs on every call.
            if (parameterInstalled && af != null)
            {
                af();
            }
            showCalibrator();
        }


        public string GetAMCDllStatus(E_AMC_DLL_STATUS status)
        {
            // Returns the status name for each listed value and "Unknown E_AMC_DLL_STATUS" for
            // anything else.
            switch (status)
            {
                case E_AMC_DLL_STATUS.ADS_READY_TO_RUN:
                    return ("ADS_READY_TO_RUN");
                case E_AMC_DLL_STATUS.ADS_FUNCTION_CHANGING:
                    return ("ADS_FUNCTION_CHANGING");
                case E_AMC_DLL_STATUS.ADS_FUNCTION_READY:
                    return ("ADS_FUNCTION_READY");
                case E_AMC_DLL_STATUS.ADS_FULLSCALE_CHANGE:
                    return ("ADS_FULLSCALE_CHANGE");
                case E_AMC_DLL_STATUS.ADS_UNITS_CHANGE:
                    return ("ADS_UNITS_CHANGE");
                case E_AMC_DLL_STATUS.ADS_FUNCTION_SHUTTING:
                    return ("ADS_FUNCTION_SHUTTING");
                case E_AMC_DLL_STATUS.ADS_FUNCTION_SHUT:
                    return ("ADS_FUNCTION_SHUT");
                case E_AMC_DLL_STATUS.ADS_FAILED_TO_OPEN_PERSISTENT_DATA_FILE:
                    return ("ADS_FAILED_TO_OPEN_PERSISTENT_DATA_FILE");
                case E_AMC_DLL_STATUS.ADS_READY_TO_SHUTDOWN:
                    return ("ADS_READY_TO_SHUTDOWN");
                case E_AMC_DLL_STATUS.ADS_NUM_MESSAGES:
                    return ("ADS_NUM_MESSAGES");
                default:
                    return ("Unknown E_AMC_DLL_STATUS");
            }

        }

        public override void FunctionAmcDllStatus(int iParam1, int iParam2) //AmDllStatus
        {
            // iParam2 carries the status; values at or above ADS_NUM_MESSAGES are ignored. Only
            // ADS_FUNCTION_READY acts, calling ClearFunctionChanging to balance an earlier
            // SetFunctionChanging.
            if (iParam2 < (int)E_AMC_DLL_STATUS.ADS_NUM_MESSAGES)
            {
                switch ((E_AMC_DLL_STATUS)iParam2)
                {
                    case E_AMC_DLL_STATUS.ADS_READY_TO_RUN:
                    case E_AMC_DLL_STATUS.ADS_FUNCTION_CHANGING:
                        break;

                    case E_AMC_DLL_STATUS.ADS_FUNCTION_READY:
                        {
                            ClearFunctionChanging();
                        }
                        break;

                    case E_AMC_DLL_STATUS.ADS_FULLSCALE_CHANGE:
                    case E_AMC_DLL_STATUS.ADS_UNITS_CHANGE:
                    case E_AMC_DLL_STATUS.ADS_FUNCTION_SHUTTING:
                    case E_AMC_DLL_STATUS.ADS_FUNCTION_SHUT:
                    case E_AMC_DLL_STATUS.ADS_FAILED_TO_OPEN_PERSISTENT_DATA_FILE:
                        break;

                    case E_AMC_DLL_STATUS.ADS_READY_TO_SHUTDOWN:
                        break;
                    default:
                        break;
                }
            }
        }



	}
}
