/*
 * Checks that a LogChannelRdg survives being written to its comma-separated file form and parsed
 * back, and that AmcSettingsData values survive being saved to an XML file and read by a second
 * instance.
 */
using System.IO;
using SettingsFileData;
using Welvirix.Logging;
using Xunit;

namespace DPI612.Tests
{
    /// <summary>
    /// Log records written and read back, and the XML settings store.
    /// </summary>
    public class RecordsAndSettingsTests
    {
        [Fact]
        public void LogChannelReadingIsWrittenAndReadBack()
        {
            LogChannelRdg rdg = new LogChannelRdg();
            rdg.m_MainRdg = 12.3456;
            rdg.m_MainRdgStr = "12.346";
            rdg.m_SecRdgStr = "50.0 %";
            rdg.m_DecimalPlaces = 3;
            rdg.m_InRange = 1;
            rdg.m_AlarmState = true;
            rdg.m_SensorTypetext = "G";
            rdg.m_ValueLabels = new[] { "a", "b", "c", "d" };
            rdg.m_RangeStr = "20 mA";
            rdg.m_UnitStr = "mA";
            rdg.m_CaptionStr = "Loop";
            rdg.m_bInTolerance = true;

            // Three extra fields come before the record text, so after Split(',') the record
            // starts at index 3, the second argument to LoadFileString.
            string[] split = ("7,1 Jan 2026, 10:00:00," + rdg.GetFileString()).Split(',');
            LogChannelRdg back = new LogChannelRdg();
            Assert.Equal(17, back.LoadFileString(split, 3, 2));
            // The reading comes back as 12.346, which matches the three-decimal m_MainRdgStr and
            // not the 12.3456 set on m_MainRdg.
            Assert.Equal(12.346, back.m_MainRdg, 6);
            Assert.Equal("50.0 %", back.m_SecRdgStr);
            Assert.True(back.m_AlarmState);
            Assert.Equal("d", back.m_ValueLabels[3]);
            Assert.Equal("mA", back.m_UnitStr);
            Assert.Equal("Loop", back.m_CaptionStr);
            Assert.True(back.m_bInTolerance);

            // An array of only two fields, read from index 0, must give -1 rather than a field
            // count.
            Assert.Equal(-1, new LogChannelRdg().LoadFileString(new[] { "1", "x" }, 0, 2));
        }

        [Fact]
        public void SettingIsSavedAndReadBackFromTheFile()
        {
            // The fixed temp file is deleted first, so the first load finds no file and sets
            // NewlyCreated.
            string file = Path.Combine(Path.GetTempPath(), "dpi612-settings-test.xml");
            File.Delete(file);
            AmcSettingsData data = new AmcSettingsData(file, "UserSettings");
            Assert.True(data.NewlyCreated);
            data.Save(ref data.SettingsTable, "BacklightTimeout", 300);
            data.Save(ref data.SettingsTable, "Doc Data Path", @"\Hard Disk\DocData");

            // A second instance reads the same file, so the asserted values must come from disk
            // and not from the first object.
            AmcSettingsData again = new AmcSettingsData(file, "UserSettings");
            Assert.False(again.NewlyCreated);
            Assert.Equal(300, again.Get(ref again.SettingsTable, "BacklightTimeout", 120));
            Assert.Equal(@"\Hard Disk\DocData", again.Get(ref again.SettingsTable, "Doc Data Path", ""));
            // AudioVolume was never saved, so Get hands back the default of 50 it was given.
            Assert.Equal(50, again.Get(ref again.SettingsTable, "AudioVolume", 50));
        }
    }
}
