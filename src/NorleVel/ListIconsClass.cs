/*
 * Lazily loaded, theme-dependent cache of list, status-bar and switch icons. SetResourcePath
 * empties every cached field, then creates or retargets one shared ResourceImage at the Dark or
 * Light icon prefix with a .png extension. Each getter checks its field and loads the named bitmap
 * through that loader only when the field is null. It then returns the cached image, so repeated
 * calls share one Image object until the next Clear. SetResourcePath must have run before any
 * getter, because IconResource starts null and the getters use it directly. Several getters load a
 * resource whose name differs from their field name.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace NorleVel
{
	public static class ListIcons
	{
		/// <summary>
		/// This loader is separate from the one GridIcons holds, so each class's SetResourcePath
		/// must be called for a theme change to reach both sets of icons.
		/// </summary>
		static NorleVel.Utilities.ResourceImage IconResource = null;

		/// <summary>
		/// Only Dark selects the dark folder; every other value gives the light one. The prefix
		/// differs from the grid icon prefix only in its last folder name.
		/// </summary>
		static string GetImagePath(E_THEME eTheme)
		{
			string resBase = string.Empty;
			if (eTheme == E_THEME.Dark)
			{
				resBase = "Images.Dark.Icons.";
			}
			else
			{
				resBase = "Images.Light.Icons.";
			}
			return resBase;
		}
		public static void SetResourcePath(E_THEME eTheme)
		{
			// Clear runs before the loader is retargeted, so no icon from the old theme survives.
			// The fields are set to null, not disposed.
			ListIcons.Clear();
			string resBase = GetImagePath(eTheme);
			// The first call builds the loader; later calls keep the same object and only change
			// its base path and extension.
			if (IconResource == null)
			{
				IconResource = new NorleVel.Utilities.ResourceImage(resBase, ".png");
			}
			else
			{
				IconResource.ChangeResBase(resBase, ".png");
			}
		}


		/// <summary>
		/// Public cache slots; null means not loaded since the last Clear. Code that reads a field
		/// directly instead of calling its getter can see null.
		/// </summary>
		static public Image AlarmLight;
		static public Image BacklightIntensityIcon;
		static public Image BatteryIcon;
		static public Image Blank;
		static public Image ChannelE1Light;
		static public Image ChannelP1Light;
		static public Image ChannelUSB1Light;
		static public Image Configure;
		static public Image DefinedStepLight;
		static public Image DocAdjust;
		static public Image DocCalStd;
		static public Image DocFail;
		static public Image DocInLimits;
		static public Image DocLinear;
		static public Image DocRoot;
		static public Image DocumentingIcon;
		static public Image FallingReliefValveIcon;
		static public Image FilterLight;
		static public Image Flow;
		static public Image HARTProcBooterImage;
		static public Image Input;
		static public Image LeakTestLight;
		static public Image MaxMinLight;
		static public Image MeasureIcon;
		static public Image MeasureSmall;
		static public Image NudgeLight;
		static public Image Output;
		static public Image PausePlay;
		static public Image PercentStepLight;
		static public Image PlayPause;
		static public Image Ramp;
		static public Image ReliefValveIcon;
		static public Image Repeat;
		static public Image Resize;
		static public Image RisingReliefValveIcon;
		static public Image ScalingIcon;
		static public Image SourceIcon;
		static public Image SourceSmall;
		static public Image SpanCheckLight;
		static public Image StatusBarIDOSConnecedImage;
		static public Image StatusBarLogKeypress;
		static public Image StatusBarLogLoggingActiveOn;
		static public Image StatusBarLogPeriodic;
		static public Image StatusBarPressureBaseImage;
		static public Image StatusBarTakeReading;
		static public Image SwitchActuate;
		static public Image SwitchClosedLight;
		static public Image SwitchClosed48x48;
		static public Image SwitchDeactuate;
		static public Image SwitchInitialState;
		static public Image SwitchOpenLight;
		static public Image SwitchOpen48x48;
		static public Image Tare;
		static public Image RecordOn;
		static public Image RecordOff;


		/// <summary>
		/// Resets every cache slot declared above so each getter reloads on its next call. Images
		/// already handed out stay with their holders.
		/// </summary>
		public static void Clear()
		{
			AlarmLight = null;
			BacklightIntensityIcon = null;
			BatteryIcon = null;
			Blank = null;
			ChannelE1Light = null;
			ChannelP1Light = null;
			ChannelUSB1Light = null;
			Configure = null;
			DefinedStepLight = null;
			DocAdjust = null;
			DocCalStd = null;
			DocFail = null;
			DocInLimits = null;
			DocLinear = null;
			DocRoot = null;
			DocumentingIcon = null;
			FallingReliefValveIcon = null;
			FilterLight = null;
			Flow = null;
			HARTProcBooterImage = null;
			Input = null;
			LeakTestLight = null;
			MaxMinLight = null;
			MeasureIcon = null;
			MeasureSmall = null;
			NudgeLight = null;
			Output = null;
			PausePlay = null;
			PercentStepLight = null;
			PlayPause = null;
			Ramp = null;
			ReliefValveIcon = null;
			Repeat = null;
			Resize = null;
			RisingReliefValveIcon = null;
			ScalingIcon = null;
			SourceIcon = null;
			SourceSmall = null;
			SpanCheckLight = null;
			StatusBarIDOSConnecedImage = null;
			StatusBarLogKeypress = null;
			StatusBarLogLoggingActiveOn = null;
			StatusBarLogPeriodic = null;
			StatusBarPressureBaseImage = null;
			StatusBarTakeReading = null;
			SwitchActuate = null;
			SwitchClosedLight = null;
			SwitchClosed48x48 = null;
			SwitchDeactuate = null;
			SwitchInitialState = null;
			SwitchOpenLight = null;
			SwitchOpen48x48 = null;
			Tare = null;
			RecordOn = null;
			RecordOff = null;
		}

		/// <summary>
		/// The field and getter are named AlarmLight, but the resource requested is named Alarm.
		/// </summary>
		public static Image GetAlarmLight()
		{
			// Every getter in this class follows this check: load only while the field is null. If
			// the loader returns null, the field stays null and the next call tries to load again.
			if (AlarmLight == null)
			{
				AlarmLight = IconResource.LoadBitmapResource("Alarm");
			}
			return AlarmLight;
		}
		public static Image GetBlank()
		{
			if (Blank == null)
			{
				Blank = IconResource.LoadBitmapResource("Blank");
			}
			return Blank;
		}
		/// <summary>
		/// The field ChannelE1Light is filled from the resource named Channel1.
		/// </summary>
		public static Image GetChannelE1Light()
		{
			if (ChannelE1Light == null)
			{
				ChannelE1Light = IconResource.LoadBitmapResource("Channel1");
			}
			return ChannelE1Light;
		}
		/// <summary>
		/// ChannelP1 is the only channel icon whose resource name is its field name without the
		/// Light suffix.
		/// </summary>
		public static Image GetChannelP1Light()
		{
			if (ChannelP1Light == null)
			{
				ChannelP1Light = IconResource.LoadBitmapResource("ChannelP1");
			}
			return ChannelP1Light;
		}
		/// <summary>
		/// The method name, field name and resource name all differ here: GetChannelExtSensor fills
		/// ChannelUSB1Light from the ChannelTERPS resource.
		/// </summary>
		public static Image GetChannelExtSensor()
		{
			if (ChannelUSB1Light == null)
			{
				ChannelUSB1Light = IconResource.LoadBitmapResource("ChannelTERPS");
			}
			return ChannelUSB1Light;
		}
		public static Image GetConfigure()
		{
			if (Configure == null)
			{
				Configure = IconResource.LoadBitmapResource("Configure");
			}
			return Configure;
		}
		/// <summary>
		/// Cached in DefinedStepLight; the resource name is DefinedStep.
		/// </summary>
		public static Image GetDefinedStep()
		{
			if (DefinedStepLight == null)
			{
				DefinedStepLight = IconResource.LoadBitmapResource("DefinedStep");
			}
			return DefinedStepLight;
		}
		/// <summary>
		/// The Doc* getters from here to GetDocRoot use resource names equal to their field names.
		/// </summary>
		public static Image GetDocAdjust()
		{
			if (DocAdjust == null)
			{
				DocAdjust = IconResource.LoadBitmapResource("DocAdjust");
			}
			return DocAdjust;
		}
		public static Image GetDocCalStd()
		{
			if (DocCalStd == null)
			{
				DocCalStd = IconResource.LoadBitmapResource("DocCalStd");
			}
			return DocCalStd;
		}
		public static Image GetDocFail()
		{
			if (DocFail == null)
			{
				DocFail = IconResource.LoadBitmapResource("DocFail");
			}
			return DocFail;
		}
		public static Image GetDocInLimits()
		{
			if (DocInLimits == null)
			{
				DocInLimits = IconResource.LoadBitmapResource("DocInLimits");
			}
			return DocInLimits;
		}
		public static Image GetDocLinear()
		{
			if (DocLinear == null)
			{
				DocLinear = IconResource.LoadBitmapResource("DocLinear");
			}
			return DocLinear;
		}
		public static Image GetDocRoot()
		{
			if (DocRoot == null)
			{
				DocRoot = IconResource.LoadBitmapResource("DocRoot");
			}
			return DocRoot;
		}
		/// <summary>
		/// Requests the same Documenting name that GridIcons uses, but under this class's prefix,
		/// so it is a separate resource with its own cached image.
		/// </summary>
		public static Image GetDocumentingIcon()
		{
			if (DocumentingIcon == null)
			{
				DocumentingIcon = IconResource.LoadBitmapResource("Documenting");
			}
			return DocumentingIcon;
		}
		/// <summary>
		/// The falling, rising and plain relief valve icons are three separate resources, cached in
		/// three fields whose names add an Icon suffix.
		/// </summary>
		public static Image GetFallingReliefValveIcon()
		{
			if (FallingReliefValveIcon == null)
			{
				FallingReliefValveIcon = IconResource.LoadBitmapResource("FallingReliefValve");
			}
			return FallingReliefValveIcon;
		}
		/// <summary>
		/// As with the other *Light fields, the resource name drops the Light suffix: Filter here,
		/// and LeakTest, MaxMin, PercentStep and SpanCheck further on.
		/// </summary>
		public static Image GetFilterLight()
		{
			if (FilterLight == null)
			{
				FilterLight = IconResource.LoadBitmapResource("Filter");
			}
			return FilterLight;
		}
		public static Image GetFlow()
		{
			if (Flow == null)
			{
				Flow = IconResource.LoadBitmapResource("Flow");
			}
			return Flow;
		}
		public static Image GetInput()
		{
			if (Input == null)
			{
				Input = IconResource.LoadBitmapResource("Input");
			}
			return Input;
		}
		public static Image GetLeakTestLight()
		{
			if (LeakTestLight == null)
			{
				LeakTestLight = IconResource.LoadBitmapResource("LeakTest");
			}
			return LeakTestLight;
		}
		public static Image GetMaxMinLight()
		{
			if (MaxMinLight == null)
			{
				MaxMinLight = IconResource.LoadBitmapResource("MaxMin");
			}
			return MaxMinLight;
		}
		/// <summary>
		/// MeasureIcon loads Measure, while MeasureSmall below loads its own MeasureSmall resource.
		/// Source and SourceSmall later follow the same pattern.
		/// </summary>
		public static Image GetMeasureIcon()
		{
			if (MeasureIcon == null)
			{
				MeasureIcon = IconResource.LoadBitmapResource("Measure");
			}
			return MeasureIcon;
		}
		public static Image GetMeasureSmall()
		{
			if (MeasureSmall == null)
			{
				MeasureSmall = IconResource.LoadBitmapResource("MeasureSmall");
			}
			return MeasureSmall;
		}
		/// <summary>
		/// GetNudge fills NudgeLight from the Nudge resource.
		/// </summary>
		public static Image GetNudge()
		{
			if (NudgeLight == null)
			{
				NudgeLight = IconResource.LoadBitmapResource("Nudge");
			}
			return NudgeLight;
		}
		public static Image GetOutput()
		{
			if (Output == null)
			{
				Output = IconResource.LoadBitmapResource("Output");
			}
			return Output;
		}
		/// <summary>
		/// GetPausePlay loads the Pause image and GetPlayPause below loads Play. The two getters
		/// differ only in word order, so check which image each caller wants.
		/// </summary>
		public static Image GetPausePlay()
		{
			if (PausePlay == null)
			{
				PausePlay = IconResource.LoadBitmapResource("Pause");
			}
			return PausePlay;
		}
		public static Image GetPercentStep()
		{
			if (PercentStepLight == null)
			{
				PercentStepLight = IconResource.LoadBitmapResource("PercentStep");
			}
			return PercentStepLight;
		}
		public static Image GetPlayPause()
		{
			if (PlayPause == null)
			{
				// Loads the Play resource, cached separately from PausePlay.
				PlayPause = IconResource.LoadBitmapResource("Play");
			}
			return PlayPause;
		}
		public static Image GetRamp()
		{
			if (Ramp == null)
			{
				Ramp = IconResource.LoadBitmapResource("Ramp");
			}
			return Ramp;
		}
		public static Image GetReliefValveIcon()
		{
			if (ReliefValveIcon == null)
			{
				ReliefValveIcon = IconResource.LoadBitmapResource("ReliefValve");
			}
			return ReliefValveIcon;
		}
		public static Image GetRepeat()
		{
			if (Repeat == null)
			{
				Repeat = IconResource.LoadBitmapResource("Repeat");
			}
			return Repeat;
		}
		public static Image GetResize()
		{
			if (Resize == null)
			{
				Resize = IconResource.LoadBitmapResource("Resize");
			}
			return Resize;
		}
		public static Image GetRisingReliefValveIcon()
		{
			if (RisingReliefValveIcon == null)
			{
				RisingReliefValveIcon = IconResource.LoadBitmapResource("RisingReliefValve");
			}
			return RisingReliefValveIcon;
		}
		/// <summary>
		/// Requests the DocLinear resource, the same name GetDocLinear uses, but stores it in its
		/// own ScalingIcon field. Once both getters have been called, the two fields hold images
		/// from two separate load calls on one resource.
		/// </summary>
		public static Image GetScalingIcon()
		{
			if (ScalingIcon == null)
			{
				ScalingIcon = IconResource.LoadBitmapResource("DocLinear");
			}
			return ScalingIcon;
		}
		public static Image GetSourceIcon()
		{
			if (SourceIcon == null)
			{
				SourceIcon = IconResource.LoadBitmapResource("Source");
			}
			return SourceIcon;
		}
		public static Image GetSourceSmall()
		{
			if (SourceSmall == null)
			{
				SourceSmall = IconResource.LoadBitmapResource("SourceSmall");
			}
			return SourceSmall;
		}
		public static Image GetSpanCheck()
		{
			if (SpanCheckLight == null)
			{
				SpanCheckLight = IconResource.LoadBitmapResource("SpanCheck");
			}
			return SpanCheckLight;
		}
		/// <summary>
		/// The resource name is the field name without the Image suffix, keeping the same spelling.
		/// </summary>
		public static Image GetStatusBarIDOSConnecedImage()
		{
			if (StatusBarIDOSConnecedImage == null)
			{
				StatusBarIDOSConnecedImage = IconResource.LoadBitmapResource("StatusBarIDOSConneced");
			}
			return StatusBarIDOSConnecedImage;
		}
		/// <summary>
		/// The keypress field is filled from the StatusBarLogLoggingActive resource, not from one
		/// named after keypresses.
		/// </summary>
		public static Image GetStatusBarLogKeypress()
		{
			if (StatusBarLogKeypress == null)
			{
				StatusBarLogKeypress = IconResource.LoadBitmapResource("StatusBarLogLoggingActive");
			}
			return StatusBarLogKeypress;
		}
		public static Image GetStatusBarLogPeriodic()
		{
			if (StatusBarLogPeriodic == null)
			{
				StatusBarLogPeriodic = IconResource.LoadBitmapResource("StatusBarLogPeriodic");
			}
			return StatusBarLogPeriodic;
		}
		/// <summary>
		/// RecordOn and RecordOff have short field names but load the StatusBarLoggingRecordOn and
		/// StatusBarLoggingRecordOff resources.
		/// </summary>
		public static Image GetStatusBarRecordOn()
		{
			if (RecordOn == null)
			{
				RecordOn = IconResource.LoadBitmapResource("StatusBarLoggingRecordOn");
			}
			return RecordOn;
		}
		public static Image GetStatusBarRecordOff()
		{
			if (RecordOff == null)
			{
				RecordOff = IconResource.LoadBitmapResource("StatusBarLoggingRecordOff");
			}
			return RecordOff;
		}
		public static Image GetSwitchActuate()
		{
			if (SwitchActuate == null)
			{
				SwitchActuate = IconResource.LoadBitmapResource("SwitchActuate");
			}
			return SwitchActuate;
		}
		/// <summary>
		/// The small and 48x48 switch images are separate resources: SwitchClosed here and
		/// SwitchClosed48x48 in the next getter.
		/// </summary>
		public static Image GetSwitchClosedLight()
		{
			if (SwitchClosedLight == null)
			{
				SwitchClosedLight = IconResource.LoadBitmapResource("SwitchClosed");
			}
			return SwitchClosedLight;
		}
		public static Image GetSwitchClosed48x48()
		{
			if (SwitchClosed48x48 == null)
			{
				SwitchClosed48x48 = IconResource.LoadBitmapResource("SwitchClosed48x48");
			}
			return SwitchClosed48x48;
		}
		public static Image GetSwitchDeactuate()
		{
			if (SwitchDeactuate == null)
			{
				SwitchDeactuate = IconResource.LoadBitmapResource("SwitchDeactuate");
			}
			return SwitchDeactuate;
		}
		public static Image GetSwitchInitialState()
		{
			if (SwitchInitialState == null)
			{
				SwitchInitialState = IconResource.LoadBitmapResource("SwitchInitialState");
			}
			return SwitchInitialState;
		}
		/// <summary>
		/// SwitchOpen is split the same way as the closed pair, with SwitchOpen48x48 below.
		/// </summary>
		public static Image GetSwitchOpenLight()
		{
			if (SwitchOpenLight == null)
			{
				SwitchOpenLight = IconResource.LoadBitmapResource("SwitchOpen");
			}
			return SwitchOpenLight;
		}
		public static Image GetSwitchOpen48x48()
		{
			if (SwitchOpen48x48 == null)
			{
				SwitchOpen48x48 = IconResource.LoadBitmapResource("SwitchOpen48x48");
			}
			return SwitchOpen48x48;
		}
		/// <summary>
		/// To add a new icon, give it a field, a reset line in Clear and a getter shaped like
		/// these.
		/// </summary>
		public static Image GetTare()
		{
			if (Tare == null)
			{
				Tare = IconResource.LoadBitmapResource("Tare");
			}
			return Tare;
		}
	}
}
