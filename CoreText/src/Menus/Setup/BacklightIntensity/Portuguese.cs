/*
 * Portuguese backlight intensity labels for the disabled state and the low, medium and high
 * levels.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.BacklightIntensity
{
    public class Portuguese : AbstractBaseClass
    {
        public Portuguese()
        {
            DISABLED = "Desabilitado";
			
			LOW = "Baixa";
			MEDIUM = "Médio";
			HIGH = "Alta";
        }
	}
}
