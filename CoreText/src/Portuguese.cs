/*
 * Fills the Core.Text Portuguese set of shared interface texts. The constructor assigns its
 * members in one flat list after the base constructor has run, so these values override any base
 * defaults for this instance. Unlike the English set, it also assigns a processing text for
 * uploads. Members it never assigns keep the base value.
 */
namespace Core.Text {
    /// <summary>
    /// Every member written below is inherited; this class adds no fields or methods of its own.
    /// </summary>
    public class Portuguese : AbstractBaseClass {
        public Portuguese() {
            // Upload texts: progress, a processing message, an error title, a short cause, and a
            // three-line message that is read in order.
            FRUITMAPS_UPLOADING                    = "Upload...";
            FRUITMAPS_PROCESSING_MEASUREMENT       = "Enviando a medida";
            FRUITMAPS_ERROR_UPLOADING              = "UPLOAD DE ERROS";
            FRUITMAPS_ERROR_UPLOADING_DEVICE_UNKNOWN = "Dispositivo desconhecido";
            FRUITMAPS_ERROR_UPLOADING_LINE_1       = "Este dispositivo não foi registado em harvestgrid.example ";
            FRUITMAPS_ERROR_UPLOADING_LINE_2       = "prossiga para a sua conta no harvestgrid.example e adicione";
            FRUITMAPS_ERROR_UPLOADING_LINE_3       = "este instrumento como um dispositivo e tente novamente.";
            // The splash hints keep the prefix and suffix split used by the other sets.
            SPLASH_BUTTON_1_PREFIX                 = "Pulse";
            SPLASH_BUTTON_1_SUFFIX                 = "para gravar uma medição";
            SPLASH_BUTTON_2_PREFIX                 = "Pulse";
            SPLASH_BUTTON_2_SUFFIX                 = "para ver o menu principal";
            // The ready text comes first, then the three measurement stage texts, then the finer
            // steps and startup checks.
            READY                                  = "Pronto";
            COLLECTING_MEASUREMENT                 = "Coletando a medida";
            PROCESSING_MEASUREMENT                 = "Processamento de medição";
            CALCULATING_RESULTS                    = "Calculando resultados";
            WAITING_FOR_VOLTAGE_STABILITY          = "Waiting for voltage stability";
            RECORDING_REFERENCE_SPECTRA            = "Recording reference spectra";
            RECORDING_SPECIMEN_SPECTRA             = "Recording specimen spectra";
            INTERPOLATING_WAVELENGTHS              = "Interpolating wavelengths";
            TESTING_INTERNAL_FLASH                 = "Testing internal flash memory";
            INDEXING_DATA                          = "Indexação de dados";
            VERIFYING_INDEX                        = "Verificando o índice";
            TESTING_SPECTROMETER_AND_LAMP          = "Espectrómetro de teste ...";
            VERIFYING_BATTERY                      = "Verificando a bateria...";
            INITIALIZING_GPS                       = "Inicializando o GPS...";
            LOADING_SETTINGS                       = "Configurações de carregamento...";
            CHECKING_SD_CARD                       = "Verific o cartão do SD...";
            INITIALIZING                           = "Inicializar...";
            LOADING_APP                            = "Carregando o modelo...";
            CURRENT_APP                            = "Current Model";
            // The severity titles in this set are in mixed case.
            INFORMATION                            = "Informações";
            WARNING                                = "Aviso";
            ERROR                                  = "Erro";
            SAVING                                 = "Salvar...";
            ENABLED                                = "Habilitado";
            DISABLED                               = "Desativado";
            YES                                    = "Sim";
            NO                                     = "Não";
            // OF, LOCK, LOT, RECORDS, AVG_DM_PERC and STDEV are assigned together here, in a
            // different order from the English set. The order has no effect because each
            // assignment is independent.
            OF                                     = "de";
            LOCK                                   = "adquirido";
            LOT                                    = "Lote";
            RECORDS                                = "Registros";
            AVG_DM_PERC                            = "Avg SM %";
            // Keeps the Greek sigma character, as in the English text.
            STDEV                                  = "SD σ";
            BATTERY_LOW                            = "Bateria fraca!";
            SHUTTING_DOWN_GPS                      = "Desligando o GPS...";
            SHUTTING_DOWN                          = "Desligar...";
            SD_CARD_MISSING                        = "O cartão SD está corrompido.";
            // Button hints for the Left and Right keys.
            PRESS_LEFT_TO_ABORT                    = "Esquerda para abortar.";
            PRESS_RIGHT_TO_CONFIRM                 = "Direito de confirmar.";
            PRESS_RIGHT_TO_CONTINUE                = "Direito de continuar.";
            PRESS_RIGHT_TO_ABORT                   = "Direito de abortar.";
            PRESS_LEFT_TO_RETRY                    = "Esquerda para repetir.";
            // Scroll hints for entering values by number or by character.
            SCROLL_UP_AND_DOWN_TO_SELECT_NUMBERS   = "Para cima e para baixo para números.";
            SCROLL_UP_AND_DOWN_TO_SELECT_CHARACTERS = "Para cima e para baixo para caracteres.";
            SCROLL_RIGHT_PAST_THE_VALUE_ENTERED_TO_CONTINUE = "Direito após o valor para continuar.";
            SCROLL_LEFT_PAST_THE_VALUE_ENTERED_TO_ABORT     = "Esquerda após o valor para abortar.";
            // Assigned last; the order among these assignments does not matter.
            UNSUPPORTED_RECORD_VERSION             = "Unsupported record version.";
        }
    }
}
