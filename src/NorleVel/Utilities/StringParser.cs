namespace NorleVel.Utilities
{
    using System;

    /// <summary>
    /// This class is used to convert string data into different data representations
    /// </summary>
    public class StringParser
    {

        /// <summary>
        /// Converts the given string into a floating point value
        /// </summary>
        /// <param name="valStr"> String to be converted into a floating point</param>
        /// <returns>Returns a floating point which represents the given string.
        /// If the string cannot be converted it will return 0.0</returns>
        public static double ToDouble(string valStr)
        {
            // This default is returned on any parse failure, so a failed parse cannot be told from
            // an input of "0".
            double val = 0.0;
            try
            {
                // Parsing follows the current culture's number format. Null, empty or malformed
                // input lands in the catch and leaves 0.0.
                val = Double.Parse(valStr);
            }
            catch (Exception)
            {

            }
            return val;
        }

        /// <summary>
        /// Converts the given string into a integer value
        /// </summary>
        /// <param name="valStr"> String to be converted into an integer</param>
        /// <returns>Returns an integer which represents the given string.
        /// If the string cannot be converted it will return 0</returns>
        internal static int ToInt(string valStr)
        {
            int val = 0;
            try
            {
                // Values outside the Int32 range throw and also give 0, so "3000000000" returns 0.
                val = Int32.Parse(valStr);
            }
            catch (Exception)
            {

            }
            return val;
        }

        /// <summary>
        /// Converts the given string into a float value
        /// </summary>
        /// <param name="valStr"> String to be converted into a float</param>
        /// <returns>Returns a float which represents the given string.
        /// If the string cannot be converted it will return 0.0</returns>
        internal static float ToFloat(string valStr)
        {
            float val = 0;
            try
            {
                val = float.Parse(valStr);
            }
            catch (Exception)
            {

            }
            return val;
        }

        /// <summary>
        /// Converts the given string into a boolean value.
        /// If the string doesn't contain "0" or "1" it is
        /// expected to contain the text "true" or "false"
        /// </summary>
        /// <param name="valStr"> String to be converted into a boolean</param>
        /// <returns>Returns a boolean which represents the given string.
        /// If the string cannot be converted it will return false</returns>
        internal static bool ToBool(string valStr)
        {
            bool val = false;
            // valStr must not be null. StartsWith runs outside any try, so null throws to the
            // caller instead of giving false.
            if (valStr.StartsWith("0") || valStr.StartsWith("1"))
            {
                try
                {
                    // Any integer starting with 0 or 1 that is not zero is true, so "10" gives
                    // true and "00" gives false. "1.5" fails int.Parse and gives false.
                    val = (int.Parse(valStr) == 0) ? false : true;
                }
                catch (Exception)
                {

                }
            }
            else
            {
                try
                {
                    // Text such as "-1", " 1" or "yes" lands here and gives false. Only "true" or
                    // "false", in any letter case, parse.
                    val = Boolean.Parse(valStr);
                }
                catch (Exception)
                {

                }
            }
            return val;
        }

        /// <summary>
        /// Converts the given string into a decimal value
        /// </summary>
        /// <param name="valStr"> String to be converted into a decimal</param>
        /// <returns>Returns a decimal which represents the given string.
        /// If the string cannot be converted it will return 0.0</returns>
        internal static decimal ToDecimal(string valStr)
        {
            decimal val = 0.0M;
            try
            {
                val = decimal.Parse(valStr);
            }
            catch (Exception)
            {

            }
            return val;
        }
    }
}
