/*
 * Tracks the activities that should stop the device from powering itself down, and reports the
 * combined state to the native Welvirix.DLL after every change. Each write-only property and
 * AutomationRunning updates one flag or the set of window ids running automation. UpdateDll then
 * passes 1 to AmcSuppressPowerDown while CheckOkToShutdown finds any blocker, or 0 when it finds
 * none. CheckOkToDimBackLight uses a smaller set of blockers. Clear resets everything and reports
 * once.
 */
using System;
using Welvirix;
using System.Collections.Generic;

namespace NorleVel
{
    // Only cleard when all windows closed   
    class SuppressPowerDown
    {
        /// <summary>
        /// Each window id appears here at most once. Automation blocks shutdown while this list has
        /// any entries.
        /// </summary>
        List<int> m_Automation = new List<int>();
        bool m_bDataLogging;
        bool m_bRemote;
        bool m_bCalibration;
        bool m_bMinimised;
        bool m_bHartRunning;
        bool m_bDesktopMode;
        bool m_bFieldCalRunning;

        /// <summary>
        /// These properties are write-only. The state can only be observed through the Check
        /// methods and GetSuppresionReason.
        /// </summary>
        public bool FieldCalRunning
        {
            set
            {
                m_bFieldCalRunning = value;
                UpdateDll();
            }
        }

        public bool HartRunning
        {
            set
            {
                m_bHartRunning = value;
                UpdateDll();
            }
        }

        public bool Desktop
        {
            set
            {
                m_bDesktopMode = value;
                UpdateDll();
            }
        }

        public bool Minimised
        {
            set
            {
                m_bMinimised = value;
                UpdateDll();
            }
        }

        public bool Calibration
        {
            set
            {
                m_bCalibration = value;
                UpdateDll();
            }
        }

        public bool DataLogging
        {
            set
            {
                m_bDataLogging = value;
                UpdateDll();
            }
        }

        public bool Remote
        {
            set
            {
                m_bRemote = value;
                UpdateDll();
            }
        }

        // window id indicates unique instance of automated procedure
        // Can have 2 windows open running automation the same but services it differently
        public void AutomationRunning(int windowId, bool bState)
        {
            // Adding an id that is already present, or removing one that is absent, leaves the
            // list unchanged. For example, if windows 3 and 5 start and then 3 stops, the count is
            // 1 and shutdown stays suppressed.
            if (bState)
            {
                if (m_Automation.IndexOf(windowId) < 0)
                {
                    m_Automation.Add(windowId);
                }
            }
            else
            {
                m_Automation.Remove(windowId);
            }
            UpdateDll();
        }


        public string GetSuppresionReason()
        {
            // Only the automation count and four flags appear in this text; Hart, field
            // calibration and desktop mode do not. Because bool does not take the d format, the
            // flags print as True or False, for example "Auto 1,Log False".
            string retStr = string.Format("Check SD: Auto {0:d},Log {1:d},Rem {2:d},Cal {3:d},Min {4:d}", m_Automation.Count, m_bDataLogging, m_bRemote, m_bCalibration, m_bMinimised);
            return retStr;
        }

        public bool CheckOkToShutdown()
        {
            // Any single blocker returns false, so the order of these checks does not change the
            // result.
            if (m_Automation.Count > 0)
            {
                return (false);
            }

            if (m_bDataLogging)
            {
                return (false);
            }

            if (m_bRemote)
            {
                return (false);
            }

            if (m_bCalibration)
            {
                return (false);
            }

            if (m_bMinimised)
            {
                return (false);
            }

            if (m_bHartRunning)
            {
                return (false);
            }

            if (m_bFieldCalRunning)
            {
                return (false);
            }

            if (m_bDesktopMode)
            {
                return (false);
            }

            return (true);
        }


        // Provided not calibrating, minimised, running field calibration or in desktop mode
        // Not running Hart Communication
        public bool CheckOkToDimBackLight()
        {
            if (m_bCalibration)
            {
                return (false);
            }

            if (m_bMinimised)
            {
                return (false);
            }

            if (m_bHartRunning)
            {
                return (false);
            }

            if (m_bFieldCalRunning)
            {
                return (false);
            }

            if (m_bDesktopMode)
            {
                return (false);
            }

            return (true);
        }

        // Tell the Dll (clock) if auto shutdown is possible
        private void UpdateDll()
        {
            // A value of 1 asks the native side to suppress auto shutdown, and 0 allows it.
            int shutdownState = 1;

            if (CheckOkToShutdown())
            {
                shutdownState = 0;
            }

            Welvirix.DLL.AmcSuppressPowerDown(shutdownState);
        }

        public void Clear()
        {
            m_Automation.Clear();
            m_bDataLogging = false;
            m_bRemote = false;
            m_bCalibration = false;
            m_bMinimised = false;
            m_bHartRunning = false;
            m_bFieldCalRunning = false;
            m_bDesktopMode = false;
            UpdateDll();
        }
    }
}
