/*
 * Holds the application's palette as mutable static Color fields that drawing code reads directly.
 * Setup fills them from one of two fixed palettes, chosen by the theme passed in. Setup must run
 * before any control reads a field it sets, because until then those fields hold default(Color),
 * which is Color.Empty. Color is a struct, so every read and every field-to-field assignment
 * copies the value. Calling Setup again therefore changes only what later readers see, and a
 * control that cached a colour earlier keeps the old one until it reads the field again.
 */
using System.Drawing;

namespace NorleVel
{
	public static class Colours
	{
		/// <summary>
		/// Receives 47,51,53 under the dark theme and 225,228,226 otherwise. These match the
		/// darkGrey and lightGrey locals in Setup but are written as separate literals, so editing
		/// a local does not move this value.
		/// </summary>
		public static Color TRANSPARENT_COLOR;

		public static Color COLOR_CAPTION;

		public static Color COLOR_CAPTION_TEXT;

		public static Color COLOR_CAPTION_PRESSED;

		public static Color COLOR_BUTTON;

		public static Color COLOR_BUTTON_PRESSED;

		/// <summary>
		/// One of only two fields with an initializer, and Setup never assigns it, so it stays the
		/// system window-text colour whichever theme is chosen.
		/// </summary>
		public static Color COLOR_CHECKBOX = SystemColors.WindowText;

		public static Color COLOR_HIGHLIGHT;

		/// <summary>
		/// Fixed to Color.Transparent and never touched by Setup; unlike TRANSPARENT_COLOR, which
		/// is an opaque theme colour.
		/// </summary>
		public static Color COLOR_TRANS = Color.Transparent;

		public static Color COLOR_SCROLL;

		public static Color COLOR_DATE;

		public static Color COLOR_TIME;

		public static Color COLOR_TEXTBOX;

		public static Color COLOR_TEXTBOX_TEXT;

		public static Color COLOR_TASK_PRESSURE;

		public static Color COLOR_TASK_IDOS;

		public static Color COLOR_TASK_CH1;

		public static Color COLOR_TASK_CH2;

		/// <summary>
		/// In both themes each END colour is assigned by copying its START colour, so any
		/// start-to-end fill drawn from these pairs has a single colour.
		/// </summary>
		public static Color BUTTON_START_COLOR;

		public static Color BUTTON_END_COLOR;

		public static Color BUTTON_START_COLOR_PRESSED;

		public static Color BUTTON_END_COLOR_PRESSED;

		public static Color BUTTON_BORDER_COLOR;

		public static Color BUTTON_BORDER_COLOR_PRESSED;

		public static Color BUTTON_FORECOLOR;

		public static Color BUTTON_FORECOLOR_PRESSED;

		/// <summary>
		/// All three form fill fields receive midGrey (110,111,112) in both themes.
		/// </summary>
		public static Color FORM_FILL_START_COLOR;

		public static Color FORM_FILL_END_COLOR;

		public static Color FORM_FILL_SOLID_COLOR;

		public static Color STATUS_BAR_BACKCOLOR;

		public static Color STATUS_BAR_FORECOLOR;

		public static Color NAV_BAR_BACKCOLOR;

		public static Color NAV_BAR_FORECOLOR;

		public static Color TITLE_CAPTION_BACKCOLOR;

		public static Color TITLE_CAPTION_FORECOLOR;

		public static Color MENU_CONTROL_BACKCOLOR;

		public static Color MENU_CONTROL_FORECOLOR;

		/// <summary>
		/// Navy (0,69,121) under the dark theme and blue (17,128,180) otherwise;
		/// CHANNEL_WINDOW_PANEL_BORDER_COLOR is copied from it.
		/// </summary>
		public static Color CHANNEL_WINDOW_BUTTON_BACKCOLOR;

		public static Color CHANNEL_WINDOW_BUTTON_FORECOLOR;

		public static Color CHANNEL_WINDOW_BUTTON_BACKCOLOR_PRESSED;

		public static Color CHANNEL_WINDOW_EXPANDED_BACKCOLOR;

		public static Color CHANNEL_WINDOW_NORMAL_BACKCOLOR;

		public static Color CHANNEL_WINDOW_COLLAPSED_BACKCOLOR;

		public static Color CHANNEL_WINDOW_EXPANDED_FORECOLOR;

		public static Color CHANNEL_WINDOW_NORMAL_FORECOLOR;

		public static Color CHANNEL_WINDOW_COLLAPSED_FORECOLOR;

		public static Color CHANNEL_WINDOW_PANEL_BORDER_COLOR;

		public static Color CHANNEL_WINDOW_UNCALIBRATED_VALUE_FORECOLOR;

		public static Color CHANNEL_WINDOW_EDITBOX_BACKCOLOR;

		public static Color CHANNEL_WINDOW_EDITBOX_FORECOLOR;

		public static Color MESSAGE_BOX_BORDER_COLOR;

		public static Color MESSAGE_BOX_CAPTION_BACKCOLOR;

		public static Color MESSAGE_BOX_CAPTION_FORECOLOR;

		public static Color MESSAGE_BOX_BODY_BACKCOLOR;

		public static Color MESSAGE_BOX_BODY_FORECOLOR;

		public static Color DIM_OVERLAY_COLOUR;

		/// <summary>
		/// Only E_THEME.Dark selects the dark palette; every other enum value falls through to the
		/// light palette. COLOR_SCROLL is set before the branch, so it is 17,128,220 in both
		/// themes. The locals are shared by both branches, and many targets (button, status bar,
		/// nav bar, menu and title caption colours) get identical values either way.
		/// </summary>
		public static void Setup(E_THEME eTheme)
		{
			Colours.COLOR_SCROLL = Color.FromArgb(17, 128, 220);
			Color white = Color.FromArgb(255, 255, 255);
			Color blue = Color.FromArgb(17, 128, 180);
			Color lightGrey = Color.FromArgb(225, 228, 226);
			Color paleGrey = Color.FromArgb(209, 212, 210);
			Color midGrey = Color.FromArgb(110, 111, 112);
			Color darkGrey = Color.FromArgb(47, 51, 53);
			Color charcoal = Color.FromArgb(63, 67, 69);
			Color accentBlue = Color.FromArgb(0, 99, 190);
			Color black = Color.FromArgb(0, 0, 0);
			Color navyBlue = Color.FromArgb(0, 69, 121);
			// The dark block ends in return so the light assignments below never overwrite it.
			// Both blocks assign the same set of fields; a field left out of one would keep
			// whatever the previous Setup call stored.
			if (eTheme == E_THEME.Dark)
			{
				Colours.COLOR_CAPTION = Color.Black;
				Colours.COLOR_CAPTION_TEXT = Color.White;
				Colours.COLOR_CAPTION_PRESSED = SystemColors.Highlight;
				Colours.COLOR_BUTTON = Resco.Drawing.ColorEx.FromArgb(255, 31, 30, 31);
				Colours.COLOR_BUTTON_PRESSED = SystemColors.Highlight;
				Colours.COLOR_HIGHLIGHT = SystemColors.Highlight;
				Colours.COLOR_TEXTBOX = lightGrey;
				Colours.COLOR_TEXTBOX_TEXT = black;
				Colours.TRANSPARENT_COLOR = Color.FromArgb(47, 51, 53);
				Colours.BUTTON_START_COLOR = darkGrey;
				Colours.BUTTON_START_COLOR_PRESSED = midGrey;
				// Copies the value assigned just above, so this line must stay after
				// BUTTON_START_COLOR. Placed earlier, it would copy Color.Empty on the first call
				// or the previous theme's colour on a later one.
				Colours.BUTTON_END_COLOR = Colours.BUTTON_START_COLOR;
				Colours.BUTTON_END_COLOR_PRESSED = Colours.BUTTON_START_COLOR_PRESSED;
				Colours.BUTTON_BORDER_COLOR = midGrey;
				Colours.BUTTON_BORDER_COLOR_PRESSED = lightGrey;
				Colours.BUTTON_FORECOLOR = white;
				Colours.BUTTON_FORECOLOR_PRESSED = Colours.BUTTON_FORECOLOR;
				Colours.FORM_FILL_SOLID_COLOR = midGrey;
				Colours.FORM_FILL_START_COLOR = midGrey;
				Colours.FORM_FILL_END_COLOR = Colours.FORM_FILL_START_COLOR;
				Colours.STATUS_BAR_BACKCOLOR = darkGrey;
				Colours.STATUS_BAR_FORECOLOR = white;
				Colours.NAV_BAR_BACKCOLOR = darkGrey;
				Colours.NAV_BAR_FORECOLOR = white;
				Colours.MENU_CONTROL_BACKCOLOR = midGrey;
				Colours.MENU_CONTROL_FORECOLOR = white;
				Colours.TITLE_CAPTION_BACKCOLOR = darkGrey;
				Colours.TITLE_CAPTION_FORECOLOR = white;
				Colours.CHANNEL_WINDOW_BUTTON_BACKCOLOR = navyBlue;
				Colours.CHANNEL_WINDOW_BUTTON_FORECOLOR = white;
				Colours.CHANNEL_WINDOW_BUTTON_BACKCOLOR_PRESSED = midGrey;
				Colours.CHANNEL_WINDOW_EXPANDED_BACKCOLOR = black;
				// Depends on COLOR_BUTTON being assigned earlier in this block, as 31,30,31 here.
				// Normal and collapsed channel windows then share the plain button colour.
				Colours.CHANNEL_WINDOW_NORMAL_BACKCOLOR = Colours.COLOR_BUTTON;
				Colours.CHANNEL_WINDOW_COLLAPSED_BACKCOLOR = Colours.COLOR_BUTTON;
				Colours.CHANNEL_WINDOW_EXPANDED_FORECOLOR = white;
				Colours.CHANNEL_WINDOW_NORMAL_FORECOLOR = white;
				Colours.CHANNEL_WINDOW_COLLAPSED_FORECOLOR = white;
				// Must follow the CHANNEL_WINDOW_BUTTON_BACKCOLOR assignment for the same
				// copy-order reason; gives navy here and blue in the light block.
				Colours.CHANNEL_WINDOW_PANEL_BORDER_COLOR = Colours.CHANNEL_WINDOW_BUTTON_BACKCOLOR;
				Colours.CHANNEL_WINDOW_UNCALIBRATED_VALUE_FORECOLOR = accentBlue;
				Colours.CHANNEL_WINDOW_EDITBOX_BACKCOLOR = lightGrey;
				Colours.CHANNEL_WINDOW_EDITBOX_FORECOLOR = darkGrey;
				// darkGrey here and lightGrey in the light block.
				Colours.DIM_OVERLAY_COLOUR = darkGrey;
				Colours.MESSAGE_BOX_BORDER_COLOR = white;
				Colours.MESSAGE_BOX_CAPTION_BACKCOLOR = accentBlue;
				Colours.MESSAGE_BOX_CAPTION_FORECOLOR = white;
				Colours.MESSAGE_BOX_BODY_BACKCOLOR = charcoal;
				Colours.MESSAGE_BOX_BODY_FORECOLOR = white;
				Colours.COLOR_DATE = Color.FromArgb(200, 200, 200);
				Colours.COLOR_TIME = Color.FromArgb(225, 228, 227);
				Colours.COLOR_TASK_PRESSURE = Color.FromArgb(196, 196, 64);
				Colours.COLOR_TASK_IDOS = Color.FromArgb(240, 220, 36);
				Colours.COLOR_TASK_CH1 = Color.FromArgb(96, 196, 64);
				Colours.COLOR_TASK_CH2 = Color.FromArgb(64, 196, 196);
				return;
			}
			// Light palette, reached for any theme other than Dark. The text box is inverted
			// relative to the dark theme: dark grey with white text instead of light grey with
			// black.
			Colours.COLOR_CAPTION = Color.White;
			Colours.COLOR_CAPTION_TEXT = Color.Black;
			Colours.COLOR_CAPTION_PRESSED = SystemColors.Highlight;
			Colours.COLOR_BUTTON = Resco.Drawing.ColorEx.FromArgb(255, 255, 255, 255);
			Colours.COLOR_BUTTON_PRESSED = SystemColors.Highlight;
			Colours.COLOR_HIGHLIGHT = SystemColors.Highlight;
			Colours.COLOR_TEXTBOX = darkGrey;
			Colours.COLOR_TEXTBOX_TEXT = white;
			Colours.TRANSPARENT_COLOR = Color.FromArgb(225, 228, 226);
			Colours.BUTTON_START_COLOR = darkGrey;
			Colours.BUTTON_START_COLOR_PRESSED = midGrey;
			Colours.BUTTON_END_COLOR = Colours.BUTTON_START_COLOR;
			Colours.BUTTON_END_COLOR_PRESSED = Colours.BUTTON_START_COLOR_PRESSED;
			Colours.BUTTON_BORDER_COLOR = midGrey;
			Colours.BUTTON_BORDER_COLOR_PRESSED = lightGrey;
			Colours.BUTTON_FORECOLOR = white;
			Colours.BUTTON_FORECOLOR_PRESSED = Colours.BUTTON_FORECOLOR;
			Colours.FORM_FILL_SOLID_COLOR = midGrey;
			Colours.FORM_FILL_START_COLOR = midGrey;
			Colours.FORM_FILL_END_COLOR = Colours.FORM_FILL_START_COLOR;
			Colours.STATUS_BAR_BACKCOLOR = darkGrey;
			Colours.STATUS_BAR_FORECOLOR = white;
			Colours.NAV_BAR_BACKCOLOR = darkGrey;
			Colours.NAV_BAR_FORECOLOR = white;
			Colours.MENU_CONTROL_BACKCOLOR = midGrey;
			Colours.MENU_CONTROL_FORECOLOR = white;
			Colours.TITLE_CAPTION_BACKCOLOR = darkGrey;
			Colours.TITLE_CAPTION_FORECOLOR = white;
			Colours.CHANNEL_WINDOW_BUTTON_BACKCOLOR = blue;
			Colours.CHANNEL_WINDOW_BUTTON_FORECOLOR = white;
			Colours.CHANNEL_WINDOW_BUTTON_BACKCOLOR_PRESSED = midGrey;
			Colours.CHANNEL_WINDOW_EXPANDED_BACKCOLOR = white;
			Colours.CHANNEL_WINDOW_NORMAL_BACKCOLOR = Colours.COLOR_BUTTON;
			Colours.CHANNEL_WINDOW_COLLAPSED_BACKCOLOR = Colours.COLOR_BUTTON;
			Colours.CHANNEL_WINDOW_EXPANDED_FORECOLOR = black;
			Colours.CHANNEL_WINDOW_NORMAL_FORECOLOR = black;
			Colours.CHANNEL_WINDOW_COLLAPSED_FORECOLOR = black;
			Colours.CHANNEL_WINDOW_PANEL_BORDER_COLOR = Colours.CHANNEL_WINDOW_BUTTON_BACKCOLOR;
			Colours.CHANNEL_WINDOW_UNCALIBRATED_VALUE_FORECOLOR = accentBlue;
			Colours.CHANNEL_WINDOW_EDITBOX_BACKCOLOR = lightGrey;
			Colours.CHANNEL_WINDOW_EDITBOX_FORECOLOR = darkGrey;
			Colours.DIM_OVERLAY_COLOUR = lightGrey;
			Colours.MESSAGE_BOX_BORDER_COLOR = black;
			Colours.MESSAGE_BOX_CAPTION_BACKCOLOR = accentBlue;
			Colours.MESSAGE_BOX_CAPTION_FORECOLOR = black;
			Colours.MESSAGE_BOX_BODY_BACKCOLOR = paleGrey;
			Colours.MESSAGE_BOX_BODY_FORECOLOR = black;
			// These are scaled-down versions of the dark-theme values. CH1 and CH2 use three
			// quarters of each component (96→72, 196→147, 64→48). Pressure and IDOS use about two
			// thirds (196→130, 240→160, 220→147, 36→24).
			Colours.COLOR_DATE = Color.FromArgb(72, 72, 72);
			Colours.COLOR_TIME = Color.FromArgb(47, 51, 53);
			Colours.COLOR_TASK_PRESSURE = Color.FromArgb(130, 130, 43);
			Colours.COLOR_TASK_IDOS = Color.FromArgb(160, 147, 24);
			Colours.COLOR_TASK_CH1 = Color.FromArgb(72, 147, 48);
			Colours.COLOR_TASK_CH2 = Color.FromArgb(48, 147, 147);
		}
	}
}
