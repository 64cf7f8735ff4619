/*
 * Texts for spectrometer calibration in the advanced menu: item labels, a progress message, an
 * error message and three numeric-entry prompts. Each prompt carries an embedded newline, and the
 * Spanish constructor assigns every field.
 */
namespace Core.Text.Menus.Setup.Advanced.Spectrometer {
    public abstract class AbstractBaseClass {
        public string SPECTROMETER_PIXEL_COEFFICIENTS;
        public string SPECTROMETER_DAC_OFFSET;
        public string COLLECT_DATA;        
        public string CALCULATING_CORRECTION;
        public string ERROR_SAVING_DATA;
        public string LINEARITY_CRITERIA_PROMPT;
        public string DAC_OFFSET_PROMPT;
        public string PIXEL_COEFFICIENT_PROMPT;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {
            this.SPECTROMETER_PIXEL_COEFFICIENTS = "Coeficientes de píxel";        
            this.SPECTROMETER_DAC_OFFSET = "Espectrómetro DAC offset";
            this.COLLECT_DATA = "Recopilar datos";
            this.CALCULATING_CORRECTION = "Calculando la corrección...";
            this.ERROR_SAVING_DATA = "Error al guardar datos.";
            this.LINEARITY_CRITERIA_PROMPT = "Introduzca los criterios de linealidad\ndel espectrómetro (%).";
            this.DAC_OFFSET_PROMPT = "Introduzca el offset DAC del\nespectrómetro (escala de 0-1).";
            // To C#, the %C in this string is literal text. Nothing here substitutes it, so any
            // replacement must happen where the prompt is used.
            this.PIXEL_COEFFICIENT_PROMPT = "Introducir coeficiente de calibración\nde longitud de onda %C";
        }
    }

}
