/*
 * Portuguese texts for the advanced setup menu, assigned by the constructor over the base values.
 * It covers the same members as the English and Chinese advanced sets.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.Advanced
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			USB_MODE = "Modo USB";
			
			SPECTROMETER = "Espectrômetro";
			LAMP = "Lâmpada";
			SHUTTER = "Obturador";
			
			AUTO_INTEGRATION_TIME = "Tempo de integração automática";
			TEMPERATURE_SENSORS = "Sensores de temperatura";
			REFERENCE_VOLTAGE = "Tensão de referência";
			
			POWER_SAVINGS = "Economia de energia";
			WATCHDOG = "Watchdog";
			
			FACTORY_RESET = "Redefinição de fábrica";
			SET_SERIAL_NUMBER = "Definir número de série";
			
			MENU_MODE = "Modo menu";
			
			DIAGNOSTICS = "Diagnostics";
			
			LOAD_SETTINGS_FROM_SD = "Carregar configurações do cartão SD";
			SAVE_SETTINGS_TO_SD = "Salvar configurações no cartão SD";
			SET_FACTORY_DEFAULTS = "Definir padrões de fábrica";
			
			// The three warning lines form one sentence when shown in order.
			CONFIRM_ADVANCED_SETUP_LINE_1 = "AVISO: Esta configuração avançada";
			CONFIRM_ADVANCED_SETUP_LINE_2 = "menu é destinado para autorizado";
			CONFIRM_ADVANCED_SETUP_LINE_3 = "somente usuários.";
			
			// The line break splits the prompt across two lines.
			ENTER_REFERENCE_VOLTAGE = "Digite a tensão de referência\ndo dispositivo medido abaixo.";
		}
	}
}
