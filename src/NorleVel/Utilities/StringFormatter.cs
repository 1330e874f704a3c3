/*
 * Builds .NET custom numeric format strings and counts the decimal and integer digits of numbers,
 * always treating '.' as the decimal point. The string-based builder checks its result with
 * CheckFormatString and gives an empty string if formatting with it fails.
 */
using System;
using Welvirix;
using System.Text;
 



namespace NorleVel.Utilities
{
	class StringFormatter
	{
		/// <summary>
		/// Keeps everything from the first '.' onward, turning digits into '0' and copying any
		/// other character: "12.345" gives "0.000". Input with no '.' gives "0", and a null input
		/// throws inside the try and still gives "0".
		/// </summary>
		internal static string CreateFormatString(string inStr)
		{

			StringBuilder sb = new StringBuilder("0");
			
			try
			{
				bool bIsValue = false;
				for (int i = 0; i < inStr.Length; i++)
				{
					if (!bIsValue)
					{
						if (inStr[i] == '.')
						{
							bIsValue = true;
						}
					}
					if(bIsValue)
					{
						if (char.IsDigit(inStr, i))
						{
							sb.Append('0');
						}
						else
						{
							sb.Append(inStr[i]);
						}
					}

				}
			}
			catch (Exception)
			{
				// ignore the exception
			}
			return CheckFormatString(sb.ToString());
		}
		/// <summary>
		/// A numDp of 2 gives "0.00", 0 gives "0", and a negative value gives an empty string.
		/// </summary>
		internal static string CreateFormatString(int numDp)
		{
			if (numDp < 0)
			{
				string r = string.Empty;
				return r;

			}


			StringBuilder sb = new StringBuilder("0");
			if (numDp > 0)
			{
				sb.Append(".");
			}
			for (int i = 0; i < numDp; i++)
			{
				sb.Append("0");
			}
			return sb.ToString();
		}

		internal static int CalcNumDp(double val)
		{
			string s;
			int c = 0;
			// Invariant culture keeps '.' as the separator: 1.25 gives 2 and 100 gives 0.
			s = val.ToString(System.Globalization.CultureInfo.InvariantCulture);
			int dp = s.IndexOf('.');
			if (dp >= 0)
			{
				c = s.Length - (dp + 1);
			}
			return c;

		}
		internal static int CalcNumDp(string str)
		{
			int c = 0;
			int dp = str.IndexOf('.');
			if (dp >= 0)
			{
				c = str.Length - (dp + 1);
			}
			return c;

		}

		/// <summary>
		/// The count includes a leading sign: -12.5 gives 3.
		/// </summary>
		internal static int CalcNumIntDigits(double val)
		{
			string s;
			int c = 0;
			s = val.ToString(System.Globalization.CultureInfo.InvariantCulture);
			int dp = s.IndexOf('.');
			if (dp >= 0)
			{
				c = dp;
			}
			else
			{
				c = s.Length;
			}
			return c;
		}

		internal static int CalcNumIntDigits(string str)
		{
			int c = 0;
			if (!string.IsNullOrEmpty(str))
			{
				int dp = str.IndexOf('.');
				if (dp >= 0)
				{
					c = dp;
				}
				else
				{
					c = str.Length;
				}
			}
			return c;
		}

		static string CheckFormatString(string fmtStr)
		{
			try
			{
				// Formatting zero throws for a pattern .NET rejects, and that exception becomes an
				// empty result.
				0.ToString(fmtStr);
			}
			catch (Exception)
			{
				return string.Empty;
			}
			return fmtStr;
		}


		
	}
}
