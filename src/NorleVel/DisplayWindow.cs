/*
 * Holds one window's measure and source function views, picks one by function type and direction,
 * and tracks whether it is built (Ready) and whether the shown view just changed (Changing). A
 * caller sets the wanted type and direction with SetFunction, which destroys the old view when
 * they differ, then calls CreateView to take the view from the matching array and build it; a
 * FUNCTION_NULL type clears the view instead. GetView looks views up without building them.
 */
using System;
using Resco.UIElements;
using System.Windows.Forms;
using NorleVel.FunctionViews;
using NorleVel.Controls;

namespace NorleVel
{
    public class DisplayWindow
    {
        /// <summary>
        /// Both arrays are indexed by the integer value of E_FUNCTION_TYPE, so each must be long
        /// enough for every type value used with it.
        /// </summary>
        public FunctionView[] MeasureFunctionViews;
        public FunctionView[] SourceFunctionViews;
        public E_FUNCTION_TYPE Type;        // meas or source function type
        public E_IO_TYPE Direction;         // meas or source direction
        private FunctionView View;          // view for meas or source 

        public bool Ready;                  // display is initialised and preferences set
        public bool Changing;           // changing from meas to source etc

        public FunctionView CurrView
        {
            get
            {
                return View;
            }

            set
            {
                View = value;
            }
        }

        public DisplayWindow()
        {
            Ready = false;
            Changing = false;
        }

        ~DisplayWindow()
        {
            
        }


        public bool CreateView()
        {
            bool bResult = false;
            if (Type != E_FUNCTION_TYPE.FUNCTION_NULL)
            {
                if (Direction == E_IO_TYPE.IO_MEASURE)
                {
                    bResult = CreateFunctionView(ref MeasureFunctionViews);
                }
                else
                {
                    bResult = CreateFunctionView(ref SourceFunctionViews);
                }
                // Changing is true only when a view was actually built, so a failed Create leaves
                // it false.
                Changing = bResult;
            }
            else
            {
                // With no function, Changing is raised only if a view was showing before; Ready
                // ends false because bResult stays false.
                if (View != null)
                    Changing = true;

                View = null;
            }

            Ready = bResult;
            return bResult;
        }

        private bool CreateFunctionView(ref FunctionView[] FunctionViewArray)
        {
            bool bResult = false;

            if (FunctionViewArray != null)
            {
                // View is replaced even when the slot holds null, so a missing view leaves View
                // null; when the array itself is null, View keeps its previous value.
                View = FunctionViewArray[(int)Type];

                if (View != null)
                {
                    bResult = View.Create();
                }
            }

            return bResult;
        }

        public void EnableChannelWindow(bool bState)
        {
            if (View != null)
            {
                ChannelWindow CW = View.GetChannelWindow();
                if (CW != null)
                {
                    CW.Enabled = bState;
                    if (!bState)
                    {
                        CW.DisableButtons(ChannelWindow.E_CW_BUTTON_STATE.ALL);
                    }
                    else
                    {
                        CW.EnableButtons();
                    }
                }
            }
        }

        public FunctionView GetView(E_FUNCTION_TYPE eft)
        {
            FunctionView FV = null;

            // The lookup uses the current Direction, not a parameter, so GetView(eft) returns the
            // measure view for eft only while the window is in measure mode.
            if (Direction == E_IO_TYPE.IO_MEASURE)
            {
                if (MeasureFunctionViews != null)
                {
                    FV = MeasureFunctionViews[(int)eft];
                }
            }
            else
            {
                if (SourceFunctionViews != null)
                {
                    FV = SourceFunctionViews[(int)eft];
                }
            }
            return FV;
        }

        public FunctionView GetFunctionView()
        {
            return GetView(Type);
        }

        public FunctionView GetNullFunctionView()
        {
            return GetView(E_FUNCTION_TYPE.FUNCTION_NULL);
        }

        public virtual void UpdateView()
        {
        }

        // Sets the view to be displayed in the window
        public bool SetFunction(E_FUNCTION_TYPE FuncType, E_IO_TYPE Dir)
        {
            bool bSame = false;

            if (Type == FuncType && Direction == Dir)
            {
                bSame = true;
            }
            else
            {
                // Ready is cleared and the old view destroyed, but no new view is built here;
                // CreateView must follow to show the new function.
                Ready = false;
                if (View != null)
                {
                    View.Destroy();
                }
                Type = FuncType;
                Direction = Dir;
            }

            return bSame;
        }

        // Basically kills the window
        public void DestroyView()
        {
            if (View != null)
            {
                View.Destroy();
            }
        }
    }
}
