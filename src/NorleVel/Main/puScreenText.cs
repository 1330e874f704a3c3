/*
 * Writes the instrument's serial number, with its translated caption, as one line to a text file
 * on internal flash.
 */
namespace NorleVel.Main
{
    using System.IO;
    using Resco.UIElements;
    using System.Windows.Forms;
    using Welvirix;

    public class puScreenText
    {
        private FileStream programFile;
        private StreamWriter sw;

        public puScreenText()
        {
         

        }

        public void WriteScreenTextFile()
        {
            string screenTextPath = @"\NANDFlash\AMC\AMC.TXT";

            // FileMode.Create truncates an existing file, so only this call's output remains.
            programFile = new FileStream(screenTextPath, FileMode.Create, FileAccess.Write);
            sw = new StreamWriter(programFile);

            string s = null;

            int intRes = Program.Instrument.GetSerialNumber();
            string Res = DInstrument.Translate("ID_SERIAL_NUMBER");
            // A serial number of 1234 is written as 00001234.
            s = s + "0 0" + Res + ": " + intRes.ToString("00000000") + "\r\n";
            // Output
            sw.Write(s);
            
            
            sw.Close();
    
        }

       	
	
	}

}
