/*
 * English spectrometer calibration texts set by the constructor. Three prompts contain a line
 * break, and the pixel prompt carries a %C token.
 */
using System.Runtime.CompilerServices;
using Core;

namespace Core.Text.Menus.Setup.Advanced.Spectrometer
{
	/// <summary>
	/// Spectrometer calibration texts; CALCULATING_CORRECTION is assigned here like every other
	/// text.
	/// </summary>
	public class English : AbstractBaseClass
	{
		public English()
		{
			SPECTROMETER_PIXEL_COEFFICIENTS = "Spectrometer Pixel Coefficients";
			SPECTROMETER_DAC_OFFSET = "Spectrometer DAC Offset";
			
			COLLECT_DATA = "Collect Data";
			
			ERROR_SAVING_DATA = "Error saving data.";
			
			CALCULATING_CORRECTION = "Calculating correction...";
			
			LINEARITY_CRITERIA_PROMPT = "Enter the spectrometer linearity\ncriteria below (%).";
			DAC_OFFSET_PROMPT = "Enter the spectrometer DAC offset\nbelow (scale from 0 - 1).";
			
			// %C stays in the text as written; nothing in this class replaces it.
			PIXEL_COEFFICIENT_PROMPT = "Enter the pixel wavelength calibration\ncoefficient %C below";
		}
	}
}
