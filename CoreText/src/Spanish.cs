/*
 * Fills the Core.Text Spanish set of shared interface texts. Phrases.Set creates it for SPANISH
 * and stores it in Phrases.Common. The constructor assigns members after the base constructor has
 * run, so its values override base defaults for this instance, and it also assigns the upload
 * processing text. Members left unassigned keep the base value.
 */
using System.Runtime.CompilerServices;

namespace Core.Text
{
	/// <summary>
	/// Every member it assigns is inherited; the class adds nothing of its own.
	/// </summary>
	public class Spanish : AbstractBaseClass
	{
		/// <summary>
		/// Runs after the base constructor, so each value below replaces the base one.
		/// </summary>
		public Spanish()
		{
			FRUITMAPS_UPLOADING = "Cargando...";
			
			FRUITMAPS_PROCESSING_MEASUREMENT = "Procesando la medida";
			
			FRUITMAPS_ERROR_UPLOADING = "ERROR AL CARGAR";
			FRUITMAPS_ERROR_UPLOADING_DEVICE_UNKNOWN = "Dispositivo desconocido";
			FRUITMAPS_ERROR_UPLOADING_LINE_1 = "Este dispositivo no se ha registrado en FruitMaps.com";
			FRUITMAPS_ERROR_UPLOADING_LINE_2 = "proceda a su cuenta en FruitMaps.com y añade este";
			FRUITMAPS_ERROR_UPLOADING_LINE_3 = "instrumento como dispositivo y vuelva a intentarlo.";
			
			// The prefix and suffix stay separate strings, as in the other sets.
			SPLASH_BUTTON_1_PREFIX = "Pulse";
			SPLASH_BUTTON_1_SUFFIX = "para grabar una medida";
			SPLASH_BUTTON_2_PREFIX = "Pulse";
			SPLASH_BUTTON_2_SUFFIX = "para mirar el menú principal";
			
			READY = "Listo";
			OF = "de";
			
			// Statistic labels. Here STDEV is an abbreviation rather than a symbol.
			LOT = "Lote";
			LOCK = "adquirido";
			RECORDS = "Medidas";
			AVG_DM_PERC = "Promedio";
			STDEV = "Desv Est";
			
			// The measurement stage texts come first, then the finer progress steps and startup
			// checks.
			COLLECTING_MEASUREMENT          = "Colectando la medición";
			PROCESSING_MEASUREMENT          = "Procesando de medición";
			CALCULATING_RESULTS             = "Cálculando los resultados";
        
			WAITING_FOR_VOLTAGE_STABILITY    = "Esperando la estabilidad del voltaje";
			RECORDING_REFERENCE_SPECTRA      = "Grabando espectros de referencia";
			RECORDING_SPECIMEN_SPECTRA       = "Grabando espectros de muestras";
			INTERPOLATING_WAVELENGTHS        = "Interpolando longitudes de onda";
			TESTING_INTERNAL_FLASH           = "Prueba de memoria Flash interna";
			INDEXING_DATA           		 = "Indexación de datos";
			VERIFYING_INDEX         		 = "Verificando el índice ";
			TESTING_SPECTROMETER_AND_LAMP    = "Comprobando espectrómetro y lámpara...";
			VERIFYING_BATTERY                = "Comprobando la batería...";			
			INITIALIZING_GPS				 = "Inicializando GPS...";
			LOADING_SETTINGS                 = "Cargando configuración...";
			CHECKING_SD_CARD				 = "Comprobando la tarjeta SD...";
			
			INITIALIZING					 = "Inicializando...";
			LOADING_APP              		 = "Cargando el modelo...";
        
			CURRENT_APP                      = "Modelo actual";
			
			INFORMATION						 = "Información";
			WARNING             				= "Advertencia";
			ERROR           					= "Error";
			SAVING                              = "Guardando...";
			
			ENABLED           					= "Habilitado";
			DISABLED            				= "Apagado";
			YES           						= "Sí";
        	NO            						= "No";						
			
			BATTERY_LOW							= "Batería baja!";
			SHUTTING_DOWN_GPS					= "Apagando el GPS...";
			SHUTTING_DOWN						= "Cerrando...";
			
			SD_CARD_MISSING               		= "Falta la tarjeta SD o está corrupta."; 
			
			
			// Button hints that name the Left and Right keys.
			PRESS_LEFT_TO_ABORT					= "Pulse izquierda para anular.";
			PRESS_RIGHT_TO_CONFIRM				= "Pulse derecha para confirmar.";
			PRESS_RIGHT_TO_CONTINUE				= "Pulse Derecha para continuar.";
			PRESS_RIGHT_TO_ABORT					= "Presione Derecha para abortar.";
			PRESS_LEFT_TO_RETRY					= "Pulse Izquierda para reintentar.";
			
			// The doubled backslash in the literal yields one backslash character between the two
			// words.
			SCROLL_UP_AND_DOWN_TO_SELECT_NUMBERS                   = "Arriba\\abajo para seleccionar números.";
			SCROLL_UP_AND_DOWN_TO_SELECT_CHARACTERS                = "Arriba\\abajo para seleccionar caracteres.";
			// Scroll hints for leaving value entry to the right or to the left.
			SCROLL_RIGHT_PAST_THE_VALUE_ENTERED_TO_CONTINUE        = "Desplácese a la derecha para continuar.";			
			SCROLL_LEFT_PAST_THE_VALUE_ENTERED_TO_ABORT            = "Desplácese a la izquierda para abortar.";
			
			// Assigned last; the order of these assignments has no effect.
			UNSUPPORTED_RECORD_VERSION                    		   = "Versión de registro no compatible.";
		}
	}
}
