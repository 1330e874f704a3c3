/*
 * Shows task folders and task files from the instrument's flash storage as a paged list of menu
 * items under a caption panel. CreateTaskList starts at the tasks root, and CreateMenu builds the
 * top-level entries. AddMenu lists the XML task files in one folder. Both fill TaskList, reset the
 * paging state, call AddTaskList to set the caption and draw the first page through
 * UpdateTaskList, and then push their path onto TaskStack, so the top of the stack is always the
 * folder on screen. Copy and delete pop that path and rebuild it through AddMenu. A click on an
 * item raises ItemSelect with that item's position on the page.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Resco.UIElements;
using Welvirix.UI.Panels;
using System.Collections.Generic;
using NorleVel;
using Welvirix.UI.Forms;
using System.IO;

namespace Welvirix.Controls
{
    public class GUIMenu : UIPanel
    {
        #region Variables

        ///
        /// Members
        ///

        #region protected

        // Caption panel
        // Menu buttons are handled separately

        protected GUILabel Title;
        protected UIPanel MenuList;
        protected GPanelCaption caption;

        #endregion

        #region private

        /// <summary>
        /// Given to MenuList as its vertical scroller and shrunk in the constructor to a thin
        /// coloured thumb with no arrows.
        /// </summary>
        UIScrollBar pageScrollBar;
        /// <summary>
        /// Index in TaskList of the next entry UpdateTaskList will draw; it carries over between
        /// calls, so each call continues from where the last page ended.
        /// </summary>
        private Int32 nextItemInList = 0;
        /// <summary>
        /// Count of items drawn on the current page; it also indexes MenuList.Children while the
        /// page is built.
        /// </summary>
        private Int32 nextItemOnPage = 0;
        //true = forward
        private Boolean pagingForward;
		/// <summary>
		/// Set only by UpdateTaskList, when the whole list fits on one page; CreateMenu and AddMenu
		/// reset it.
		/// </summary>
		private Boolean isSinglePage = false;
        public Int32 numberItemsPerPage = 4;

        /// <summary>
        /// One menu entry. FullName is the file or folder path, DisplayName is the text shown, and
        /// EraseAllowed is passed on to the menu item.
        /// </summary>
        public class Task
        {
            public string FullName;
            public string DisplayName;
            public bool EraseAllowed;

            public Task(string fn, string dn, bool bEraseAllowed)
            {
                FullName = fn;
                DisplayName = dn;
                EraseAllowed = bEraseAllowed;
            }
            public Task(string fn, string dn)
                : this(fn, dn, false)
            {
            }
            /// <summary>
            /// Used for entries that have no path; FullName becomes String.Empty.
            /// </summary>
            public Task(string dn)
                : this(String.Empty, dn, false)
            {
            }
        }

        private List<Task> TaskList;

        /// <summary>
        /// Paths of the folders shown so far. CreateMenu and AddMenu push onto it, and copy and
        /// delete pop the current folder before rebuilding it.
        /// </summary>
        public Stack<String> TaskStack;

        private GForm theForm = null;

        #endregion

        #endregion Variables

        #region Constructor/Destructor Methods

        ///
        /// Constructor/Destructor Methods
        ///

        //Constructors
        public GUIMenu(GForm form)
        {
            // The form is kept because every menu item drawn is also added to its
            // formBackgroundList.
            theForm = form;
            this.SuspendLayout();

            // The caption sits at 3, 8 with height 70, so MenuList below starts at y 78, directly
            // under it.
            caption = new GPanelCaption(theForm);
            caption.AllowedScrollDirection = 0;
            caption.EnableScroll = false;
            caption.Name = "caption";
            caption.Location = new Point(3, 8);
            caption.Size = new Size(266, 70);
            caption.setCaption(DInstrument.Translate("ID_MENU_LIST"));

            pageScrollBar = new UIScrollBar();

            // make the scroll bar as tiny as possible for our purposes
            pageScrollBar.ArrowButtonsLayout = ScrollBarArrowButtonsLayout.None;
            pageScrollBar.ArrowsColor = Color.Transparent;
            pageScrollBar.BackColor = Color.Transparent;
            pageScrollBar.BorderColor = Color.Transparent;
            pageScrollBar.AutoSize = false;
            pageScrollBar.BorderThickness = 0;
            pageScrollBar.Width = 2;
            pageScrollBar.Height = 2;
            pageScrollBar.Thumb.AutoSize = false;
            pageScrollBar.Thumb.BackColor = Colours.COLOR_SCROLL;
            pageScrollBar.Thumb.GripLines = 0;
            pageScrollBar.Thumb.BorderThickness = 0;
            pageScrollBar.Thumb.Width = 2;
            pageScrollBar.Thumb.Height = 2;
            pageScrollBar.Thumb.RoundedCornerRadius = 0;

            this.Children.Add(caption);

            MenuList = new UIPanel();
            MenuList.Location = new Point(0, 78);
            MenuList.Size = new Size(272, 345); //full menu height available
            MenuList.VerticalScroller = pageScrollBar;
            MenuList.AllowedScrollDirection = ScrollDirection.Vertical;
            MenuList.EnableScroll = true;
            // These last settings leave the scroller 10 wide and 2 high, overriding the 2 by 2
            // size set above.
            MenuList.VerticalScroller.Height = 2;
            MenuList.VerticalScroller.Width = 10;
            this.Children.Add(MenuList);

            TaskStack = new Stack<String>();

            this.ResumeLayout();
        }

        #endregion Constructor/Destructor Methods



        #region Methods

        // List a complete set of the menus and tasks
        public void CreateTaskList()
        {
            // Clearing the stack first makes the tasks root the only entry, so earlier navigation
            // history is dropped.
            TaskStack.Clear();
            string path = "\\NANDFlash\\AMC\\Tasks\\";
            CreateMenu(path);
        }

        /// <summary>
        /// Creates the menu
        /// </summary>
        /// <param name="path">The path.</param>
        public void CreateMenu(string path)
        {
            // The list and the paging state are reset so the first UpdateTaskList call starts at
            // entry 0, moving forward.
            TaskList = new List<Task>();
            TaskList.Clear();
            nextItemInList = 0;
            pagingForward = true;
			isSinglePage = false;

            if (Directory.Exists(path))
            {
                string[] subDirectories = System.IO.Directory.GetDirectories(path);
                // The pressure folder is offered only while an IDOS or TERPS device is connected,
                // and it is placed before USER and INTERNAL. Its translation key is "ID_" plus the
                // folder name as stored, so a folder named "Pressure" looks up "ID_Pressure".
                if (NorleVel.Program.formCalibrator.GetIdosConnected() || NorleVel.Program.formCalibrator.GetTerpsConnected())
                {
                    for (Int32 i = 0; i < subDirectories.Length; i++)
                    {
                        string dirName = System.IO.Path.GetFileNameWithoutExtension(subDirectories[i]);
                        if (dirName.ToUpper() == "PRESSURE")
                        {
                            TaskList.Add(new Task(subDirectories[i],
                                 DInstrument.Translate("ID_" + dirName).ToUpper()));
                        }
                    }
                }

                // USER and INTERNAL are matched without regard to case and appear in the order
                // GetDirectories returns them; other folders are not listed.
                for (Int32 i = 0; i < subDirectories.Length; i++)
                {
                    string dirName = System.IO.Path.GetFileNameWithoutExtension(subDirectories[i]);
                    string dirNameUp = dirName.ToUpper();
                    if (dirNameUp == "USER")
                    {
                        TaskList.Add(new Task(subDirectories[i],
                             DInstrument.Translate("ID_USER").ToUpper()));
                    }
                    else if (dirNameUp == "INTERNAL")
                    {
                        TaskList.Add(new Task(subDirectories[i],
                             DInstrument.Translate("ID_CALIBRATOR").ToUpper()));
                    }
                }
            }

            // The custom task entry is always added last, even when the tasks folder does not
            // exist, and its FullName is empty.
            TaskList.Add(new Task(DInstrument.Translate("ID_CUSTOM_TASK").ToUpper()));
            AddTaskList(path);

            // Pushed after the page is drawn, so the root becomes the top of the stack that copy
            // and delete pop.
            TaskStack.Push(path);
        }

        public void AddTaskList(string path)
        {
            // The last path segment picks the caption: "...\\Tasks\\USER" gives the USER
            // translation, while the root path ends in a separator and has no file name, so it
            // keeps the default task menu caption.
            string text = DInstrument.Translate("ID_TASK_MENU");
            string dir = System.IO.Path.GetFileNameWithoutExtension(path).ToUpper();
            if (dir == "USER") text = DInstrument.Translate("ID_USER");
            else if (dir == "INTERNAL") text = DInstrument.Translate("ID_CALIBRATOR");
            else if (dir == "IDOS") text = "IDOS";

            caption.setCaption(text.ToUpper());

            UpdateTaskList();
        }

        /// <summary>
        /// Draws one page of at most numberItemsPerPage entries, starting at nextItemInList.
        /// Example with 6 entries and 4 per page: the first call draws 0 to 3 and leaves
        /// nextItemInList at 4. The next call draws 4 and 5; at 5, the last index, pagingForward
        /// turns false, nextItemInList becomes 6 and the loop stops.
        /// </summary>
        public void UpdateTaskList()
        {
            Int16 topPoint = 2;

            // The old page's items are removed first, so the MenuList children are exactly the
            // items on the current page, which is what the click and copy and delete code rely on.
            MenuList.Children.Clear();
            nextItemOnPage = 0;

            while (nextItemOnPage < numberItemsPerPage
                && nextItemInList < TaskList.Count)
            {
                Task task = TaskList[nextItemInList];
                // Each item is placed 2 pixels below the previous one, starting at y 2, using the
                // item's own height.
                GPanelTaskMenuItemList menuItem = new GPanelTaskMenuItemList(null);
                menuItem.SetInformation(task.FullName, task.DisplayName, task.EraseAllowed);
                menuItem.Location = new Point(3, topPoint);
                menuItem.BackColor = Colours.COLOR_BUTTON;
                MenuList.Children.Add(menuItem);
                theForm.formBackgroundList.Add(menuItem);

                // Because the children were cleared, position nextItemOnPage is the item just
                // added, so this attaches the handler to it.
                MenuList.Children[nextItemOnPage].Click += new UIMouseEventHandler(GUIMenu_Click);

                topPoint = (Int16)(topPoint + menuItem.Size.Height + 2);
                nextItemOnPage++;

                //update the next item in list
                //if we've hit the end of the list, change paging direction to BACKWARD
                //and don't increment the nextItemInList so when we switch we'll re-show this item
                if (pagingForward)
                {
                    // On the last entry the direction flips, and nextItemInList still moves one
                    // past the end so that the loop test also ends.
                    if (nextItemInList < TaskList.Count - 1)
                        nextItemInList++;
                    else
                    {
                        pagingForward = false;
                        //increment for the loop
                        nextItemInList++;
                        break;
                    }
                }
                else //paging backwards
                {
                    // When paging backward the index only moves forward through the page; the
                    // caller sets the start through NextItemInList and PagingForward.
                    nextItemInList++;
                }
            }

            // Keeps the caption drawn above the list panel.
            caption.BringToFront();

			if (TaskList.Count <= numberItemsPerPage)
			{
				isSinglePage = true;
			}
        }


        /// <summary>
        /// Only checked items on the page now shown are gathered, because MenuList holds just the
        /// current page. After confirmation, each file that exists is copied into the USER folder,
        /// replacing a file of the same name. The current folder is then popped and rebuilt, and
        /// AddMenu pushes it back, so the stack depth does not change. Any exception, including one
        /// partway through the copies, shows the error dialog, and files already copied stay.
        /// </summary>
        public void CopySelectedFiles()
        {
            List<String> selectedFiles = new List<string>();

            foreach (GPanelTaskMenuItemList item in MenuList.Children)
            {
                if (item.CheckState)
                {
                    selectedFiles.Add(item.FullText);
                }
            }

            try
            {
                if (selectedFiles.Count > 0)
                {
                    if (GMessageBox.ShowDialog("ID_COPY_TASK", "ID_QUERY_ADD_TO_FAVOURITES",
                        GMessageBoxButtons.YesNo, GMessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        foreach (string fullPath in selectedFiles)
                        {
                            //Copies the task to the user directory.
                            if (File.Exists(fullPath))
                            {
                                string userPath = Path.Combine(GetUserTaskPath(), Path.GetFileName(fullPath));
                                File.Copy(fullPath, userPath, true);
                            }
                        }
                        //Refreshes the current task directory.
                        AddMenu(TaskStack.Pop(), true);
                    }
                }
                else
                {
                    GMessageBox.ShowDialog("ID_COPY_TASK", "ID_NO_TASKS_SELECTED",
                       GMessageBoxButtons.OK, GMessageBoxIcon.Exclamation);
                }
            }
            catch
            {
                GMessageBox.ShowDialog("ID_COPY_TASK", "ID_ERROR",
                    GMessageBoxButtons.OK, GMessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Works like CopySelectedFiles but deletes the checked files of the current page, skipping
        /// any that no longer exist. Files deleted before an exception stay deleted.
        /// </summary>
        public void DeleteSelectedFiles()
        {
            List<String> selectedFiles = new List<string>();

            foreach (GPanelTaskMenuItemList item in MenuList.Children)
            {
                if (item.CheckState)
                {
                    selectedFiles.Add(item.FullText);
                }
            }

            try
            {
                if (selectedFiles.Count > 0)
                {
                    if (GMessageBox.ShowDialog("ID_DELETE_TASK", "ID_CONFIRM_DELETE_TASKS",
                        GMessageBoxButtons.YesNo, GMessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        foreach (string fullPath in selectedFiles)
                        {
                            if (File.Exists(fullPath))
                            {
                                File.Delete(fullPath);
                            }
                        }
                        // The popped path is the folder on screen; rebuilding it removes the
                        // deleted entries and pushes the same path back.
                        AddMenu(TaskStack.Pop(), true);
                    }
                }
                else
                {
                    GMessageBox.ShowDialog("ID_DELETE_TASK", "ID_NO_TASKS_SELECTED",
                       GMessageBoxButtons.OK, GMessageBoxIcon.Exclamation);
                }
            }
            catch
            {
                GMessageBox.ShowDialog("ID_DELETE_TASK", "ID_ERROR",
                    GMessageBoxButtons.OK, GMessageBoxIcon.Error);
            }
        }

        //Occurs when a Menu item is selected.
        public event MenuItemSelectEvent ItemSelect;

        public delegate void MenuItemSelectEvent(object sender, MenuItemSelectEventArgs e);

        public class MenuItemSelectEventArgs : EventArgs
        {
            /// <summary>
            /// Position of the clicked item on the current page, not its index in TaskList.
            /// </summary>
            public Int32 SelectedItem;
            public string DisplayedName;
            public string FullName;

            public MenuItemSelectEventArgs()
            {
            }
        }

        /// <summary>
        /// Lists the task files of one folder. Names containing "h=" come first and all other names
        /// follow, each group in the order GetFiles returns. For example, "a h=1.xml" and "b.xml"
        /// give "a h=1" and then "b". A missing folder gives an empty list, which still gets a
        /// caption and a pushed path.
        /// </summary>
        public void AddMenu(string path, bool bCanEraseFiles)
        {
            TaskList = new List<Task>();
            TaskList.Clear();
            nextItemInList = 0;
            pagingForward = true;
			isSinglePage = false;

            List<Task> customTasks = new List<Task>();
            if (Directory.Exists(path))
            {
                // The pattern "*xml" has no dot, so it matches any name ending in xml.
                string[] fileDirectories = System.IO.Directory.GetFiles(path, "*xml");
                string displayName = string.Empty;
                for (Int32 i = 0; i < fileDirectories.Length; i++)
                {
                    displayName = System.IO.Path.GetFileNameWithoutExtension(fileDirectories[i]);
                    // Hidden entries never reach TaskList, so paging counts only the files that
                    // are shown.
                    if(CheckTaskAvailability(displayName))
                    {
                        if(displayName.Contains("h="))
                        {
                            TaskList.Add(new Task(fileDirectories[i], displayName, bCanEraseFiles));
                        }
                        else
                        {
                            customTasks.Add(new Task(fileDirectories[i], displayName, bCanEraseFiles));
                        }    
                    }
                }
            }

            foreach (Task task in customTasks)
            {
                TaskList.Add(task);
            }

            AddTaskList(path);

            TaskStack.Push(path);
        }

        /// <summary>
        /// Case-insensitive: a name such as "idos_check" is hidden unless an IDOS device is
        /// connected. All other names are kept.
        /// </summary>
        private bool CheckTaskAvailability(String filename)
        {
            string fileNameUpper = filename.ToUpper();
            bool bResult = true;
            if (fileNameUpper.Contains("IDOS") && !NorleVel.Program.formCalibrator.GetIdosConnected())
                bResult = false;
            return bResult;
        }


        /// <summary>
        /// Creates the USER folder under the tasks root if needed, so the copy target always
        /// exists.
        /// </summary>
        private string GetUserTaskPath()
        {
            string path = Path.Combine("\\NANDFlash\\AMC\\Tasks\\", "USER");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        #region Private Methods

        /// <summary>
        /// Does nothing when there are no subscribers. The page position is found by reference
        /// comparison with each child, and the event carries that position, the caption text and
        /// the item's full path.
        /// </summary>
        private void GUIMenu_Click(object sender, UIMouseEventArgs e)
        {
            if (ItemSelect != null)
            {
                MenuItemSelectEventArgs args = new MenuItemSelectEventArgs();
                GPanelTaskMenuItemList button = sender as GPanelTaskMenuItemList;

                if (button != null)
                {
                    for (int i = 0; i < MenuList.Children.Count; i++)
                    {
                        if (MenuList.Children[i] == button)
                        {
                            args.SelectedItem = i;
                            args.DisplayedName = (((GPanelTaskMenuItemList)button).Caption).Text;
                            args.FullName = ((GPanelTaskMenuItemList)button).FullText;
                            ItemSelect(sender, args);
                        }
                    }
                }
            }
        }

        public bool IsSinglePage
        {
            get { return isSinglePage; }
        }

        /// <summary>
        /// Lets the caller choose where the next UpdateTaskList call starts, for example to step
        /// back a page.
        /// </summary>
        public Int32 NextItemInList
        {
            get { return nextItemInList; }
            set { nextItemInList = value; }
        }

        public Boolean PagingForward
        {
            get { return pagingForward; }
            set { pagingForward = value; }
        }
        #endregion Private Methods

        #endregion Methods

    }
}
