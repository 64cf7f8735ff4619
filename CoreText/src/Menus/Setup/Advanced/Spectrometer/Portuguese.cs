/*
 * Portuguese spectrometer calibration texts. The prompts use line breaks to span two lines, and
 * the pixel prompt keeps the %C token.
 */
using System.Runtime.CompilerServices;
using Core;

namespace Core.Text.Menus.Setup.Advanced.Spectrometer
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			SPECTROMETER_PIXEL_COEFFICIENTS = "Coeficientes espectrômetros";
			SPECTROMETER_DAC_OFFSET = "Deslocamento da DAC";
			
			COLLECT_DATA = "Coletar dados";
			CALCULATING_CORRECTION = "Calculando a correção...";
			
			ERROR_SAVING_DATA = "Erro ao salvar dados.";
			
			LINEARITY_CRITERIA_PROMPT = "Digite abaixo os critérios de\nestabilidade do espectrômetro (%).";
			// The 0 to 1 range appears only in the text; nothing here checks it.
			DAC_OFFSET_PROMPT = "Digite o espectrômetro DAC offset\nabaixo (escala de 0 a 1).";
			
			PIXEL_COEFFICIENT_PROMPT = "Digite o coeficiente de\ncalibração %C abaixo.";
		}
	}
}
