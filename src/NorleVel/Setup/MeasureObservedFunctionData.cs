/*
 * Extends MeasureFunctionData with a free-text label and a decimal place count. The label also
 * serves as the units string. Both values are stored through MyFileData under the keys "Label" and
 * "NumDecimalPlaces". The constructor picks one of four observed function types from the window id
 * and sets the units type to none. Serialise calls the base class first and then reads both values
 * when bDirection is true, or writes them when it is false. Reads pass DefaultLabel and
 * DefaultNumDecimalPlaces as the default argument.
 */
using System;

namespace NorleVel.Setup
{
    class MeasureObservedFunctionData : MeasureFunctionData
    {
        // Constants -------------------
        public const int MAX_OBS_CHARS = 7;
        /// <summary>
        /// Reading and writing both use this constant as the key, so the two directions always
        /// refer to the same entry.
        /// </summary>
        private const string StrNumDecimalPlaces = "NumDecimalPlaces";
        protected const string StrLabel = "Label";

        // Variables -------------------
        protected int NumDecimalPlaces;
        protected int DefaultNumDecimalPlaces;
        protected string DefaultLabel = "";
        string Label;

        /// <summary>
        /// The base constructor runs first. The window id is then cast to E_FUNCTION_AREA: DUAL
        /// gives OBSERVED2, P1 gives OBSERVED3, IDOS gives OBSERVED4, and any other id gives
        /// OBSERVED1.
        /// </summary>
        public MeasureObservedFunctionData(int WinId, string DefaultDescription)
            : base(WinId)
        {
            DefaultCaption = DefaultDescription;

            switch ((E_FUNCTION_AREA)(WinId))
            {
                case E_FUNCTION_AREA.DUAL_FUNC_AREA:
                    SetFunctionType(E_FUNCTION_TYPE.FUNCTION_OBSERVED2);
                    break;
                case E_FUNCTION_AREA.P1_FUNC_AREA:
                    SetFunctionType(E_FUNCTION_TYPE.FUNCTION_OBSERVED3);
                    break;
                case E_FUNCTION_AREA.IDOS_FUNC_AREA:
                    SetFunctionType(E_FUNCTION_TYPE.FUNCTION_OBSERVED4);
                    break;
                default:
                    SetFunctionType(E_FUNCTION_TYPE.FUNCTION_OBSERVED1);
                    break;
            }

            // With no units type, the displayed units come from the label through GetUnitsString.
            m_eUnitsType = E_UNITS_TYPE.UT_NONE;
        }

        /// <summary>
        /// Label is a string field, so this returns null until SetLabel or Label_ReadFromFile has
        /// assigned it.
        /// </summary>
        public override string GetUnitsString()
        {
            return (Label);
        }

        // Defaults -------------------
        public override void SetDefaultValues()
        {
            // This resets only the defaults. The current Label and NumDecimalPlaces keep their
            // values until the next read from file.
            base.SetDefaultValues();
            SetDefaultLabel("");
            DefaultNumDecimalPlaces = 0;
        }

        // Num Decimal Places -------------------

        public int GetNumDecimalPlaces()
        {
            return NumDecimalPlaces;
        }
        public void SetNumDecimalPlaces(int value)
        {
            NumDecimalPlaces = value;
        }
        public void NumDecimalPlaces_ReadFromFile()
        {
            NumDecimalPlaces = MyFileData.Get(ref MyDataTable, StrNumDecimalPlaces, DefaultNumDecimalPlaces);
        }
        public void NumDecimalPlaces_WriteToFile()
        {
            MyFileData.Save(ref MyDataTable, StrNumDecimalPlaces, NumDecimalPlaces);
        }

        // Default Label -------------------

        public void SetDefaultLabel(string defString)
        {
            DefaultLabel = defString;
        }

        // Label -------------------
        public virtual string GetLabel()
        {
            return (Label);
        }
        public virtual void SetLabel(string NewLabel)
        {
            Label = NewLabel;
        }
        public virtual void Label_ReadFromFile()
        {
            Label = MyFileData.Get(ref MyDataTable, StrLabel, DefaultLabel);
        }
        public virtual void Label_WriteToFile()
        {
            MyFileData.Save(ref MyDataTable, StrLabel, Label);
        }

        // Serialise -------------------
        public override void Serialise(bool bDirection)
        {
            // The base class data is handled before the label and decimal places, and the read and
            // write branches below keep the same order.
            base.Serialise(bDirection);

            if (bDirection)
            {
                Label_ReadFromFile();
                NumDecimalPlaces_ReadFromFile();
            }
            else
            {
                Label_WriteToFile();
                NumDecimalPlaces_WriteToFile();
            }
        }
    }
}
