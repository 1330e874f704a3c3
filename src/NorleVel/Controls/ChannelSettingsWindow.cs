/*
 * Shows one channel's function as a 266×62 tile made of a channel icon, a direction icon, a small
 * task icon, a caption and a units label. It gives press feedback and raises Select on click. Data
 * arrives in two steps: LoadSettings and the FunctionArea setter copy values into ChannelSettings,
 * and nothing shows until FillIn reads them back and rebuilds each element. Colours come from the
 * static Colours fields, so Colours.Setup must run before construction. The background is reread
 * later, but the units label colour is fixed at construction.
 */
using System;
using System.ComponentModel;
using Resco.UIElements;

using NorleVel.Setup;
using Resco.Drawing;
using Welvirix.Controls;
using Welvirix.UI.Interfaces;

namespace NorleVel.Controls
{


	public class ChannelSettingsWindow : UIPanel, IBackgroundHandler
	{
		private IContainer components;

		private GUIImage TaskIcon;

		private GUIImage DirectionIcon;

		private GUIImage ChannelIcon;

		private GUILabel UnitsBox;

		private GUILabel CaptionBox;

		public NorleVel.Setup.ChannelSettingsData ChannelSettings = new NorleVel.Setup.ChannelSettingsData();

		private E_FUNCTION_AREA _FunctionArea;

		/// <summary>
		/// The setter forwards the area into ChannelSettings, while the getter returns the cached
		/// field. The area also picks the channel icon and becomes WindowId in Select.
		/// </summary>
		public E_FUNCTION_AREA FunctionArea
		{
			get
			{
				return this._FunctionArea;
			}
			set
			{
				this._FunctionArea = value;
				this.ChannelSettings.SetFunctionArea(this._FunctionArea);
			}
		}

		public event ChannelSettingsWindow.SelectHandler Select;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Caption and units share x 72 and width 181, stacked at y 4 and y 25. The 13×13 task icon
		/// sits below the channel icon at (4,31) and starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			this.TaskIcon = new GUIImage();
			this.DirectionIcon = new GUIImage();
			this.ChannelIcon = new GUIImage();
			this.UnitsBox = new GUILabel();
			this.CaptionBox = new GUILabel();
			base.SuspendLayout();
			this.TaskIcon.Location = new System.Drawing.Point(4, 31);
			this.TaskIcon.Name = "TaskIcon";
			this.TaskIcon.Size = new System.Drawing.Size(13, 13);
			this.TaskIcon.Visible = false;
			this.DirectionIcon.Location = new System.Drawing.Point(31, 4);
			this.DirectionIcon.Name = "DirectionIcon";
			this.DirectionIcon.Size = new System.Drawing.Size(28, 28);
			this.ChannelIcon.Location = new System.Drawing.Point(4, 4);
			this.ChannelIcon.Name = "ChannelIcon";
			this.ChannelIcon.Size = new System.Drawing.Size(28, 28);
			this.UnitsBox.Font = Fonts.getInstance().aa20Bold;
			this.UnitsBox.Location = new System.Drawing.Point(72, 25);
			this.UnitsBox.Name = "UnitsBox";
			this.UnitsBox.Size = new System.Drawing.Size(181, 19);
			this.UnitsBox.Text = "mbar";
			this.UnitsBox.TextAlignment = Alignment.MiddleRight;
			this.UnitsBox.ForeColor = Colours.COLOR_DATE;
			this.CaptionBox.Font = Fonts.getInstance().aa20Bold;
			this.CaptionBox.Location = new System.Drawing.Point(72, 4);
			this.CaptionBox.Name = "CaptionBox";
			this.CaptionBox.Size = new System.Drawing.Size(181, 19);
			this.CaptionBox.Text = "Caption";
			this.CaptionBox.TextAlignment = Alignment.TopRight;
			base.Children.Add(this.ChannelIcon);
			base.Children.Add(this.DirectionIcon);
			base.Children.Add(this.TaskIcon);
			base.Children.Add(this.UnitsBox);
			base.Children.Add(this.CaptionBox);
			base.Name = "ChannelSettingsWindow";
			base.Size = new System.Drawing.Size(266, 62);
			base.ResumeLayout();
		}

		public ChannelSettingsWindow()
		{
			this.InitializeComponent();
			base.Click += new UIMouseEventHandler(this.ChannelFunctionPanel_Click);
			base.MouseDown += new UIMouseEventHandler(this.ChannelSettingsWindow_MouseDown);
			base.MouseUp += new UIMouseEventHandler(this.ChannelSettingsWindow_MouseUp);
			// Hides caption, direction, task and units labels, so a new tile shows only the
			// imageless channel icon until FillIn runs.
			this.ClearAll();
			this.addToList();
			this.refreshBackground();
		}

		public void addToList()
		{
		}

		public void refreshBackground()
		{
			base.SuspendLayout();
			// Rereads COLOR_BUTTON, so calling this after Colours.Setup picks up the new theme's
			// background.
			BackColor = Colours.COLOR_BUTTON;
			base.ResumeLayout();
		}

		public void refreshLanguage()
		{
			this.UnitsBox.Font = Fonts.getInstance().aa20Bold;
			this.CaptionBox.Font = Fonts.getInstance().aa20Bold;
		}

		private void ChannelSettingsWindow_MouseUp(object sender, UIMouseEventArgs e)
		{
			// No previous colour is remembered, so release always restores COLOR_BUTTON, not any
			// other background set elsewhere.
			base.BackColor = Colours.COLOR_BUTTON;
		}

		private void ChannelSettingsWindow_MouseDown(object sender, UIMouseEventArgs e)
		{
			base.BackColor = Colours.COLOR_BUTTON_PRESSED;
		}

		/// <summary>
		/// Only stores values; call FillIn afterwards to display them. The current area is pushed
		/// again so ChannelSettings matches it even if it was cleared since the setter ran.
		/// </summary>
		public void LoadSettings(E_FUNCTION_TYPE eFunctionType, string Description, E_IO_TYPE eIoType, string CaptionText, int iUnits, E_UNITS_TYPE eUnitsType, E_UTILITY_TYPE eUtilityType)
		{
			this.ChannelSettings.SetFunctionArea(this._FunctionArea);
			this.ChannelSettings.SetFunctionType(eFunctionType);
			this.ChannelSettings.SetIoType(eIoType);
			this.ChannelSettings.SetDescription(Description);
			this.ChannelSettings.SetCaptionText(CaptionText);
			this.ChannelSettings.SetUnitsType(eUnitsType);
			this.ChannelSettings.SetUnits(iUnits);
			this.ChannelSettings.SetUtilityType(eUtilityType);
		}

		public void ClearSettings()
		{
			this.ChannelSettings.Clear();
		}

		protected virtual void OnSelect(object sender, ChannelSettingsWindow.ChannelWindowEventArgs e)
		{
			if (this.Select != null)
			{
				this.Select(sender, e);
			}
		}

		/// <summary>
		/// Raises Select itself rather than through OnSelect; WindowId is the numeric value of the
		/// function area.
		/// </summary>
		private void ChannelFunctionPanel_Click(object sender, UIMouseEventArgs e)
		{
			if (this.Select != null)
			{
				this.Select(sender, new ChannelSettingsWindow.ChannelWindowEventArgs
				{
					WindowId = (int)this._FunctionArea
				});
			}
		}

		/// <summary>
		/// ClearAll runs first so that any element whose step bails out, for example on
		/// FUNCTION_INVALID, stays hidden instead of showing the previous channel.
		/// </summary>
		public void FillIn()
		{
			this.ClearAll();
			this.SetFunctionAreaIcon();
			this.SetUpDirectionIcon();
			this.SetUpCaption();
			this.SetUpUnits();
			this.SetUpTaskIcon();
		}

		private void ClearAll()
		{
			this.CaptionBox.Visible = false;
			this.DirectionIcon.Visible = false;
			this.TaskIcon.Visible = false;
			this.UnitsBox.Visible = false;
		}

		private void SetUpDirectionIcon()
		{
			if (this.ChannelSettings.GetFunctionType() != E_FUNCTION_TYPE.FUNCTION_INVALID && this.ChannelSettings.GetFunctionType() != E_FUNCTION_TYPE.FUNCTION_NULL)
			{
				this.DirectionIcon.Visible = true;
				E_IO_TYPE ioType = this.ChannelSettings.GetIoType();
				if (ioType != E_IO_TYPE.IO_DOCUMENTING)
				{
					if (ioType != E_IO_TYPE.IO_MEASURE)
					{
						if (ioType != E_IO_TYPE.IO_SOURCE)
						{
							this.DirectionIcon.Image = null;
							this.DirectionIcon.Visible = false;
						}
						else
						{
							this.DirectionIcon.Image = ListIcons.GetSourceIcon();
						}
					}
					else
					{
						E_FUNCTION_TYPE functionType = this.ChannelSettings.GetFunctionType();
						// For the P1 and IDOS function family the icon stays visible but blank;
						// every other measuring function gets the measure icon.
						if (functionType != E_FUNCTION_TYPE.FUNCTION_P1 && functionType != E_FUNCTION_TYPE.FUNCTION_P1IDOS && functionType != E_FUNCTION_TYPE.FUNCTION_SUM_P1IDOS && functionType != E_FUNCTION_TYPE.FUNCTION_IDOS && functionType != E_FUNCTION_TYPE.FUNCTION_IDOSP1 && functionType != E_FUNCTION_TYPE.FUNCTION_SUM_IDOSP1)
						{
							this.DirectionIcon.Image = ListIcons.GetMeasureIcon();
						}
						else
						{
							this.DirectionIcon.Image = null;
						}
					}
				}
				else
				{
					this.DirectionIcon.Image = ListIcons.GetDocumentingIcon();
					return;
				}
			}
		}

		private void SetUpCaption()
		{
			// NULL and INVALID leave the caption hidden, with its old text kept.
			switch (this.ChannelSettings.GetFunctionType())
			{
			case E_FUNCTION_TYPE.FUNCTION_NULL:
			case E_FUNCTION_TYPE.FUNCTION_INVALID:
				break;
			default:
				this.CaptionBox.Text = this.ChannelSettings.GetDescription().Trim();
				this.CaptionBox.Visible = true;
				return;
			}
		}

		private void SetUpTaskIcon()
		{
			// FUNCTION_NULL still reaches the switch. A utility value not listed keeps the
			// previous image and is shown.
			if (this.ChannelSettings.GetFunctionType() != E_FUNCTION_TYPE.FUNCTION_INVALID)
			{
				bool visible = true;
				switch (this.ChannelSettings.GetUtilityType())
				{
				case E_UTILITY_TYPE.SwitchTest:
					this.TaskIcon.Image = ListIcons.GetSwitchOpen48x48();
					break;
				case E_UTILITY_TYPE.MaxMin:
					this.TaskIcon.Image = ListIcons.GetMaxMinLight();
					break;
				case E_UTILITY_TYPE.LeakTest:
					this.TaskIcon.Image = ListIcons.GetLeakTestLight();
					break;
				case E_UTILITY_TYPE.ReliefValve:
					this.TaskIcon.Image = ListIcons.GetReliefValveIcon();
					break;
				case E_UTILITY_TYPE.None:
					visible = false;
					break;
				}
				this.TaskIcon.Visible = visible;
			}
		}

		private void SetUpUnits()
		{
			// Shown for every type but INVALID, including NULL.
			if (this.ChannelSettings.GetFunctionType() != E_FUNCTION_TYPE.FUNCTION_INVALID)
			{
				string unitsString = FunctionData.GetUnitsString(this.ChannelSettings.GetUnits(), this.ChannelSettings.GetUnitsType());
				this.UnitsBox.Text = unitsString;
				this.UnitsBox.Visible = true;
			}
		}

		private void SetFunctionAreaIcon()
		{
			// ChannelIcon is never hidden by ClearAll; an unmatched area clears its image instead.
			E_FUNCTION_AREA functionArea = this._FunctionArea;
			if (functionArea == E_FUNCTION_AREA.ELEC_FUNC_AREA)
			{
				this.ChannelIcon.Image = ListIcons.GetChannelE1Light();
				return;
			}
			if (functionArea != E_FUNCTION_AREA.P1_FUNC_AREA)
			{
				if (functionArea == E_FUNCTION_AREA.IDOS_FUNC_AREA)
				{
					this.ChannelIcon.Image = ListIcons.GetChannelExtSensor();
					return;
				}
				this.ChannelIcon.Image = null;
				return;
			}
			this.ChannelIcon.Image = ListIcons.GetChannelP1Light();
		}

		public delegate void SelectHandler(object sender, ChannelSettingsWindow.ChannelWindowEventArgs e);

		public class ChannelWindowEventArgs : EventArgs
		{
			public int WindowId;
		}
	}
}
