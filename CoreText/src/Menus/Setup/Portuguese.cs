/*
 * Portuguese setup menu texts: archive messages, labels for the setup submenus, and a folder-name
 * prompt for a new archive.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			NO_RECORDS_TO_ARCHIVE = "Sem registros para arquivar.";
			ARCHIVE_MEASUREMENTS = "Medidas de arquivamento";
			
			DATE_AND_TIME = "Data e hora";
			
			TRAINING_SETS = "Conjuntos de treinamento";
			
			GPS_RECEIVER = "Receptor GPS";
			
			KEYPAD_SOUNDS = "Sons do teclado";
			NOTIFICATION_SOUNDS = "Sons de notificação";
			
			BACKLIGHT_INTENSITY = "Intensidade da luz de fundo";
			
			USBMODE = "Modo USB";
			
			LANGUAGE = "Idioma";
			
			FACTORY_SETUP = "Configuração de fábrica";
			
			WIRELESSNETWORK	= "Rede sem fio";
			
			PASSCODE = "Código";
			LOT_AND_SAMPLE_NO= "Lot & Sample #";
			RECORD_PREFIX = "Prefixo de registro";
			// The line break splits this prompt over two lines.
			ENTER_FOLDER_NAME_PROMPT = "Digite o nome a ser usado para\nesta nova pasta de arquivamento.";
		}
	}
}
