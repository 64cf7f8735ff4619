/*
 * Holds the device's user-interface text in three of the four selectable languages, one string
 * field per message. An abstract base declares the fields, and each language subclass fills all of
 * them in its constructor. The static Set method picks the language. It builds a fresh subclass
 * instance, stores it in SDKAppCode.TextPhrases, and then passes the same language to
 * Core.Text.Phrases.Set, so one call switches both this app's text and the core text. Code
 * elsewhere reads a message as a field of whatever object TextPhrases holds at that moment.
 */
using Microsoft.SPOT;

namespace F75XDeviceApp.Language
{
    /// <summary>
    /// Abstract, so only a language subclass can be created; the base supplies the field layout and
    /// the static Set entry point. Fields are public, writable instance fields with no
    /// initialisers, so any field a subclass constructor does not assign stays null.
    /// </summary>
    public abstract class Phrases
    {
        /// <summary>
        /// Each field is one message or one fragment of a message. Long prompts are split across
        /// several fields (LINE_1, LINE_2, PREFIX, SUFFIX), so one sentence may be spread over two
        /// or three fields.
        /// </summary>
        public string INSERT_SD_CARD;
        public string NO_BIN_HAS_BEEN_SELECTED;
        public string BIN_FULL;
        public string NO_MEASUREMENTS_TO_ARCHIVE;
        public string ARCHIVE_MEASUREMENTS;
        public string PROCESSING;
        /// <summary>
        /// The four archive scenarios are each three display lines. In all three languages shown,
        /// scenario 0 says data moves to the SD archive folder and is uploaded to both the data
        /// server and the FRUITMAPS target. Scenario 1 uploads only to the FRUITMAPS target,
        /// scenario 2 only to the data server, and scenario 3 does no upload. A scenario whose text
        /// fits in fewer lines gets empty strings for the rest.
        /// </summary>
        public string ARCHIVE_SCENARIO_0_LINE_1;
        public string ARCHIVE_SCENARIO_0_LINE_2;
        public string ARCHIVE_SCENARIO_0_LINE_3;
        public string ARCHIVE_SCENARIO_1_LINE_1;
        public string ARCHIVE_SCENARIO_1_LINE_2;
        public string ARCHIVE_SCENARIO_1_LINE_3;
        public string ARCHIVE_SCENARIO_2_LINE_1;
        public string ARCHIVE_SCENARIO_2_LINE_2;
        public string ARCHIVE_SCENARIO_2_LINE_3;
        public string ARCHIVE_SCENARIO_3_LINE_1;
        public string ARCHIVE_SCENARIO_3_LINE_2;
        public string ARCHIVE_SCENARIO_3_LINE_3;
        /// <summary>
        /// The right button continues and the left button aborts, going by the translations that
        /// follow.
        /// </summary>
        public string PRESS_RIGHT_TO_CONTINUE;
        public string PRESS_LEFT_TO_ABORT;
        public string PREPARING_TO_ARCHIVE;
        public string UPLOADING_TO_FRUITMAPS;
        public string CONNECTING_TO_SERVER;
        public string CONNECTING_TO_NETWORK;
        /// <summary>
        /// Every language's value ends in a colon and a space, so text appended directly after it
        /// reads as a separate word.
        /// </summary>
        public string ERROR_CONNECTING_TO;
        public string UPLOADING_TO_DATASERVER;
        public string MOVING_MEASUREMENTS;
        public string DATA_NOT_UPLOADED;
        public string INITIALIZING_WIFI;
        public string DEINITIALIZING_WIFI;
        /// <summary>
        /// The failure message is three lines. The third gives a menu path whose levels are
        /// separated by backslashes.
        /// </summary>
        public string WIFI_CONNECTION_FAILED_LINE_1;
        public string WIFI_CONNECTION_FAILED_LINE_2;
        public string WIFI_CONNECTION_FAILED_LINE_3;
        public string MEASUREMENTS_AND_LOG_SAVED;
        /// <summary>
        /// Every language's value starts with a space, so a count placed directly before it stays
        /// separated, for example 12 followed by " medidas processadas.".
        /// </summary>
        public string MEASUREMENTS_PROCESSED;
        /// <summary>
        /// AVG, SD, MIN and MAX are short statistic labels. Portuguese and Spanish keep the same
        /// abbreviations, while Chinese uses words.
        /// </summary>
        public string AVG;
        public string SD;
        public string MIN;
        public string MAX;
        public string OF;
        public string FRUIT;
        public string EMPTY;
        public string WAIT;
        public string LOADING;
        /// <summary>
        /// In all three languages shown, these two fields hold the same text as
        /// FRUITMAPS_ON_ARCHIVE_ENABLED and FRUITMAPS_ON_ARCHIVE_DISABLED.
        /// </summary>
        public string UPLOAD_ON_ARCHIVE_ENABLED;
        public string UPLOAD_ON_ARCHIVE_DISABLED;
        public string SERVER_ADDRESS;
        public string ENTER_DATA_SERVER_PROMPT_LINE_1;
        public string ENTER_DATA_SERVER_PROMPT_LINE_2;
        public string ENABLED;
        public string DISABLED;
        public string DATE_AND_TIME;
        public string GPS;
        public string WIFI;
        public string DATA_SERVER;
        public string FRUITMAPS;
        public string LANGUAGE;
        public string DATE_AND_TIME_PROMPT;
        public string DELETE;
        public string DELETE_BIN;
        public string DELETE_FRUIT;
        public string FRUITMAPS_ON_ARCHIVE_ENABLED;
        public string FRUITMAPS_ON_ARCHIVE_DISABLED;
        public string UPLOAD_TO_FRUITMAPS;
        public string ARCHIVE_DATA;
        public string DEVICE_OPTIONS;
        public string APP_MENU_TITLE;
        public string LOAD_APP;
        /// <summary>
        /// This prompt is one line plus a second line split into PREFFIX and SUFFIX, with the field
        /// name spelt as it stands. In Portuguese the parts read "durante" and "valores.", so a
        /// word placed between them completes the second line.
        /// </summary>
        public string ENTER_MEASUREMENT_OFFSET_LINE1;
        public string ENTER_MEASUREMENT_OFFSET_LINE2_PREFFIX;
        public string ENTER_MEASUREMENT_OFFSET_LINE2_SUFFIX;
        public string CREATE_NEW_BIN;
        public string SPLASH_LINE_1_PREFIX;
        public string SPLASH_LINE_1_SUFFIX;
        public string SPLASH_LINE_2_PREFIX;
        public string SPLASH_LINE_2_SUFFIX;
        public string SELECT_BIN;
        public string OPTIONS;
        public string SET_BIN_PREFIX;
        public string SET_TAGS;
        public string SET_MATURITY_CRITERIA;
        public string SET_MEASUREMENT_OFFSETS;
        public string SET_FRUIT_PER_BIN;
        public string SET_SIDES_PER_FRUIT;
        public string SET_SCANS_PER_SIDE;
        /// <summary>
        /// These three messages state the ranges 1 to 999, 1 to 5 and 1 to 4. The range checks
        /// themselves are not in this class.
        /// </summary>
        public string NUMBER_UNDER_1_OVER_999;
        public string NUMBER_UNDER_1_OVER_5;
        public string NUMBER_UNDER_1_OVER_4;
        public string ENTER_BIN_ID;
        public string ALREADY_EXISTS;
        public string ENTER_BIN_PREFIX;
        /// <summary>
        /// The maturity prompt is a prefix and a suffix around inserted text, and the spacing lives
        /// in the strings. Chinese has "输入 " with a trailing space and " 到期标准" with a leading
        /// space. Portuguese ends its prefix with a space and uses "." as the suffix.
        /// </summary>
        public string ENTER_MATURITY_CRITERIA_PREFIX;
        public string ENTER_MATURITY_CRITERIA_SUFFIX;
        public string ENTER_TAGS_PROMPT_LINE1;
        public string ENTER_TAGS_PROMPT_LINE2;
        /// <summary>
        /// ENTER_NUMBER_OF_FRUIT_IN_BIN asks about one bin ("this bin"), while
        /// ENTER_NUMBER_OF_FRUIT_PER_BIN asks for a per-bin amount. The two are separate messages.
        /// </summary>
        public string ENTER_NUMBER_OF_FRUIT_IN_BIN;
        public string ENTER_NUMBER_OF_FRUIT_PER_BIN;
        public string ENTER_NUMBER_OF_SIDES_PER_FRUIT;
        public string ENTER_NUMBER_OF_SCANS_PER_SIDE;
        /// <summary>
        /// From here on the fields are status and error text for measurement steps: lamp warm-up
        /// and cool-down, integration time, reference, specimen and ambient spectra, GPS, and
        /// result calculation and saving.
        /// </summary>
        public string LAMP_WARMUP;
        public string SETTING_REF_INT_TIME;
        public string MEASUREMENT_ERROR;
        public string FRUIT_NOT_DETECTED;
        public string FRUIT_NOT_DETECTED_LINE1;
        public string FRUIT_NOT_DETECTED_LINE2;
        public string RECORDING_REF_SPECTRA;
        public string SETTING_FRUIT_INT_TIME;
        public string RECORDING_FRUIT_SPECTRA;
        public string LAMP_COOLDOWN;
        public string RECORDING_AMBIENT_SPECTRA;
        public string RECORDING_GPS_LOCATION;
        public string READING_GPS;
        public string CALCULATING_RESULTS;
        public string SAVING_MEASUREMENT;
        public string GPS_ERROR;

        /// <summary>
        /// Static, so it is called on the type and needs no existing instance. Each call builds a
        /// brand new subclass object and does not reuse the previous one.
        /// </summary>
        public static void Set(Core.Text.Phrases.Language aLanguage)
        {
            // There is no default branch. A language value outside the four cases leaves
            // SDKAppCode.TextPhrases as it was, but the core Set call below still runs with that
            // value.
            switch (aLanguage)
            {
                case (Core.Text.Phrases.Language.CHINESE):
                    SDKAppCode.TextPhrases = new Chinese();
                    break;
                case (Core.Text.Phrases.Language.PORTUGUESE):
                    SDKAppCode.TextPhrases = new Portuguese();
                    break;
                case (Core.Text.Phrases.Language.SPANISH):
                    SDKAppCode.TextPhrases = new Spanish();
                    break;
                case (Core.Text.Phrases.Language.ENGLISH):
                    SDKAppCode.TextPhrases = new English();
                    break;
            }
            // Runs after the app-level object has been replaced, and passes the same language so
            // core text and app text switch together.
            Core.Text.Phrases.Set(aLanguage);
        }
    }

    class Chinese : Phrases
    {
        /// <summary>
        /// The constructor assigns the Chinese text to the inherited fields. Because the fields
        /// have no initialisers, these assignments are what make the fields non-null.
        /// </summary>
        public Chinese()
        {
            INSERT_SD_CARD = "插入 SD 卡";
            NO_BIN_HAS_BEEN_SELECTED = "未选择任何垃圾箱";
            BIN_FULL = "宾已满。 选择新垃圾箱";
            NO_MEASUREMENTS_TO_ARCHIVE = "没有要存档的测量";
            ARCHIVE_MEASUREMENTS = "存档测量";
            PROCESSING = "加工";
            ARCHIVE_SCENARIO_0_LINE_1 = "数据将被移动到 SD 卡上的存档文件夹，";
            ARCHIVE_SCENARIO_0_LINE_2 = "上传到数据服务器并 harvestgrid.example";
            // Chinese fits scenario 0 in two lines, so the third line is left empty.
            ARCHIVE_SCENARIO_0_LINE_3 = "";
            ARCHIVE_SCENARIO_1_LINE_1 = "数据将被移动到 SD 卡上的存档文件夹并";
            ARCHIVE_SCENARIO_1_LINE_2 = "上传到 harvestgrid.example";
            ARCHIVE_SCENARIO_1_LINE_3 = "";
            ARCHIVE_SCENARIO_2_LINE_1 = "数据将被移动到 SD 卡上的存档文件夹并";
            ARCHIVE_SCENARIO_2_LINE_2 = "上传到数据服务器";
            ARCHIVE_SCENARIO_2_LINE_3 = "";
            ARCHIVE_SCENARIO_3_LINE_1 = "数据将移动到 SD 卡上的存档文件夹";
            ARCHIVE_SCENARIO_3_LINE_2 = "";
            ARCHIVE_SCENARIO_3_LINE_3 = "";
            PRESS_RIGHT_TO_CONTINUE = "按继续的权利";
            PRESS_LEFT_TO_ABORT = "按左中止";
            PREPARING_TO_ARCHIVE = "准备存档";
            UPLOADING_TO_FRUITMAPS = "上传到 harvestgrid.example";
            CONNECTING_TO_SERVER = "连接到服务器";
            CONNECTING_TO_NETWORK = "连接到网络";
            // The value ends in a colon and a space, matching the other languages, so appended
            // text reads as a separate word.
            ERROR_CONNECTING_TO = "连接到： ";
            UPLOADING_TO_DATASERVER = "上传到数据服务器";
            MOVING_MEASUREMENTS = "移动测量";
            DATA_NOT_UPLOADED = "数据未上传";
            INITIALIZING_WIFI = "初始化 wifi";
            DEINITIALIZING_WIFI = "去虚化 wifi";
            WIFI_CONNECTION_FAILED_LINE_1 = "检查您的 wifi 和互联网连接，然后再试一次。";
            WIFI_CONNECTION_FAILED_LINE_2 = "要存档而不上传禁用 wifi，可前往：";
            // In a regular C# literal, "\\" yields one backslash character, so the displayed menu
            // path uses single backslashes between levels.
            WIFI_CONNECTION_FAILED_LINE_3 = "主菜单 \\ 设备选项 \\ 无线上网 \\ 禁用 ";
            MEASUREMENTS_AND_LOG_SAVED = "存储在文件夹中的 SD 卡上的测量和日志文件";
            MEASUREMENTS_PROCESSED = " 已处理的测量";
            AVG = "平均";
            SD = "偏差";
            MIN = "最低";
            MAX = "最大";
            OF = "之";
            FRUIT = "水果";
            EMPTY = "空";
            WAIT = "等...";
            LOADING = "装载...";
            UPLOAD_ON_ARCHIVE_ENABLED = "上传存档（已启用）";
            UPLOAD_ON_ARCHIVE_DISABLED = "上传存档（禁用）";
            SERVER_ADDRESS = "服务器地址";
            ENTER_DATA_SERVER_PROMPT_LINE_1 = "输入用于存档测量的数据";
            ENTER_DATA_SERVER_PROMPT_LINE_2 = "服务器的地址。";
            ENABLED = "启用";
            DISABLED = "禁用";
            DATE_AND_TIME = "日期和时间";
            GPS = "全球定位系统";
            WIFI = "无线上网";
            DATA_SERVER = "数据服务器";
            // The FRUITMAPS value is the same untranslated name in all three languages shown.
            FRUITMAPS = "harvestgrid.example";
            LANGUAGE = "语言";
            DATE_AND_TIME_PROMPT = "输入下面的当前日期和时间";
            DELETE = "删除";
            DELETE_BIN = "删除宾";
            DELETE_FRUIT = "删除水果";
            FRUITMAPS_ON_ARCHIVE_ENABLED = "上传存档（已启用）";
            FRUITMAPS_ON_ARCHIVE_DISABLED = "上传存档（禁用）";
            UPLOAD_TO_FRUITMAPS = "上传到 harvestgrid.example";
            ARCHIVE_DATA = "存档数据";
            DEVICE_OPTIONS = "设备选项";
            APP_MENU_TITLE = "应用菜单";
            LOAD_APP = "负载应用程序";
            ENTER_MEASUREMENT_OFFSET_LINE1 = "输入测量偏移以使用";
            ENTER_MEASUREMENT_OFFSET_LINE2_PREFFIX = "为";
            ENTER_MEASUREMENT_OFFSET_LINE2_SUFFIX = "值";
            CREATE_NEW_BIN = "创建新宾";
            SPLASH_LINE_1_PREFIX = "压";
            SPLASH_LINE_1_SUFFIX = "记录测量结果";
            SPLASH_LINE_2_PREFIX = "压";
            SPLASH_LINE_2_SUFFIX = "查看主菜单";
            SELECT_BIN = "选择宾";
            OPTIONS = "选项";
            SET_BIN_PREFIX = "设置宾前缀";
            SET_TAGS = "设置标签";
            SET_MATURITY_CRITERIA = "设置到期标准";
            SET_MEASUREMENT_OFFSETS = "设置测量偏移";
            SET_FRUIT_PER_BIN = "每个宾的水果";
            SET_SIDES_PER_FRUIT = "每果的侧面";
            SET_SCANS_PER_SIDE = "每侧扫描";
            NUMBER_UNDER_1_OVER_999 = "必须介于 1 和 999 之间";
            NUMBER_UNDER_1_OVER_5 = "必须介于 1 和 5 之间";
            NUMBER_UNDER_1_OVER_4 = "必须介于 1 和 4 之间";
            ENTER_BIN_ID = "输入此垃圾箱的 ID 号";
            ALREADY_EXISTS = "已经存在";
            ENTER_BIN_PREFIX = "输入文本以预缀新垃圾箱";
            // The trailing space in the prefix and the leading space in the suffix keep inserted
            // text separated from the Chinese words around it.
            ENTER_MATURITY_CRITERIA_PREFIX = "输入 ";
            ENTER_MATURITY_CRITERIA_SUFFIX = " 到期标准";
            ENTER_TAGS_PROMPT_LINE1 = "输入元数据标签以用于新的测量";
            ENTER_TAGS_PROMPT_LINE2 = "";
            ENTER_NUMBER_OF_FRUIT_IN_BIN = "输入此垃圾箱的水果数量";
            ENTER_NUMBER_OF_FRUIT_PER_BIN = "输入每个垃圾箱的水果数量";
            ENTER_NUMBER_OF_SIDES_PER_FRUIT = "输入每个水果的侧数";
            ENTER_NUMBER_OF_SCANS_PER_SIDE = "输入每侧扫描次数";
            LAMP_WARMUP = "灯热身";
            SETTING_REF_INT_TIME = "设置参考集成时间";
            MEASUREMENT_ERROR = "测量误差";
            FRUIT_NOT_DETECTED = "未检测到的水果";
            FRUIT_NOT_DETECTED_LINE1 = "确保所测量的样品稳定，并再次尝试测量";
            FRUIT_NOT_DETECTED_LINE2 = "";
            RECORDING_REF_SPECTRA = "记录参考光谱";
            SETTING_FRUIT_INT_TIME = "设置标本集成时间";
            RECORDING_FRUIT_SPECTRA = "记录标本光谱";
            LAMP_COOLDOWN = "灯冷却";
            RECORDING_AMBIENT_SPECTRA = "记录环境光谱";
            RECORDING_GPS_LOCATION = "记录 GPS 位置";
            READING_GPS = "阅读全球定位系统";
            CALCULATING_RESULTS = "计算结果";
            SAVING_MEASUREMENT = "保存测量";
            GPS_ERROR = "全球定位系统错误";
        }
    }

    /// <summary>
    /// Portuguese text, filled in the constructor in the same way as Chinese. Several of its
    /// prompts use all three lines or both line fields where Chinese leaves a line empty.
    /// </summary>
    class Portuguese : Phrases
    {
        /// <summary>
        /// The constructor assigns fields in nearly the declared order but not exactly, for example
        /// SETTING_REF_INT_TIME comes after SETTING_FRUIT_INT_TIME. Order has no effect because
        /// each field is set independently.
        /// </summary>
        public Portuguese()
        {
            INSERT_SD_CARD = "Insira o cartão SD!";
            NO_BIN_HAS_BEEN_SELECTED = "Nenhuma lixeira foi selecionada.";
            BIN_FULL = "Bin cheio, selecione uma nova lixeira.";
            NO_MEASUREMENTS_TO_ARCHIVE = "Sem medições para arquivar.";
            ARCHIVE_MEASUREMENTS = "Medidas de arquivamento";
            PROCESSING = "Processamento";
            ARCHIVE_SCENARIO_0_LINE_1 = "Os dados serão transferidos para a";
            ARCHIVE_SCENARIO_0_LINE_2 = "pasta de arquivamento no Cartão SD,";
            // Portuguese needs all three lines for scenario 0, so none of them is empty, unlike
            // Chinese.
            ARCHIVE_SCENARIO_0_LINE_3 = "carregados no Data Server e harvestgrid.example";
            ARCHIVE_SCENARIO_1_LINE_1 = "Os dados serão transferidos para a";
            ARCHIVE_SCENARIO_1_LINE_2 = "pasta de arquivamento no Cartão SD";
            ARCHIVE_SCENARIO_1_LINE_3 = "e carregados para harvestgrid.example";
            ARCHIVE_SCENARIO_2_LINE_1 = "Os dados serão transferidos para a";
            ARCHIVE_SCENARIO_2_LINE_2 = "pasta de arquivamento no Cartão SD";
            ARCHIVE_SCENARIO_2_LINE_3 = "e carregados no Data Server.";
            ARCHIVE_SCENARIO_3_LINE_1 = "Os dados serão transferidos para a";
            ARCHIVE_SCENARIO_3_LINE_2 = "pasta de arquivamento no Cartão SD.";
            ARCHIVE_SCENARIO_3_LINE_3 = "";
            PRESS_RIGHT_TO_CONTINUE = "Pressione o direito de continuar";
            PRESS_LEFT_TO_ABORT = "Pressione esquerda para abortar";
            PREPARING_TO_ARCHIVE = "Preparando-se para arquivar...";
            UPLOADING_TO_FRUITMAPS = "Upload para harvestgrid.example...";
            CONNECTING_TO_SERVER = "Conectando-se ao servidor...";
            CONNECTING_TO_NETWORK = "Conectando-se à rede...";
            ERROR_CONNECTING_TO = "Conexão de erro: ";
            UPLOADING_TO_DATASERVER = "Upload para Dataserver...";
            MOVING_MEASUREMENTS = "Medições móveis...";
            DATA_NOT_UPLOADED = "Os dados não foram carregados!";
            INITIALIZING_WIFI = "Wi-fi inicializador...";
            DEINITIALIZING_WIFI = "Wi-fi iniciador...";
            WIFI_CONNECTION_FAILED_LINE_1 = "Verifique sua conectividade wi-fi e internet e tente novamente.";
            WIFI_CONNECTION_FAILED_LINE_2 = "Para arquivar sem carregar wi-fi desativar indo para";
            // "\\" gives single backslashes on screen, and the value ends with a trailing space
            // after the last menu level.
            WIFI_CONNECTION_FAILED_LINE_3 = "Menu principal \\ Opções do dispositivo \\ Wifi \\ Desativar ";
            MEASUREMENTS_AND_LOG_SAVED = "Medidas e arquivo de registro armazenados no cartão SD na pasta...";
            MEASUREMENTS_PROCESSED = " medidas processadas.";
            AVG = "Avg";
            SD = "SD";
            MIN = "Min";
            MAX = "Max";
            OF = "de";
            FRUIT = "Fruta";
            EMPTY = "Vazio";
            WAIT = "Esperar...";
            LOADING = "Carregamento...";
            UPLOAD_ON_ARCHIVE_ENABLED = "Upload no arquivo (Ativado)";
            UPLOAD_ON_ARCHIVE_DISABLED = "Upload no Arquivo (Desativado)";
            SERVER_ADDRESS = "Endereço do servidor";
            ENTER_DATA_SERVER_PROMPT_LINE_1 = "Digite o endereço do servidor de";
            ENTER_DATA_SERVER_PROMPT_LINE_2 = "dados usado para arquivar medições.";
            ENABLED = "Habilitado";
            DISABLED = "Desactivado";
            DATE_AND_TIME = "Data e Hora";
            GPS = "GPS";
            WIFI = "Wifi";
            DATA_SERVER = "Servidor de dados";
            FRUITMAPS = "harvestgrid.example";
            LANGUAGE = "Idioma";
            DATE_AND_TIME_PROMPT = "Digite a data e a hora atuais abaixo";
            DELETE = "Excluir";
            DELETE_BIN = "Excluir lixeira";
            DELETE_FRUIT = "Excluir frutas";
            FRUITMAPS_ON_ARCHIVE_ENABLED = "Upload no arquivo (Ativado)";
            FRUITMAPS_ON_ARCHIVE_DISABLED = "Upload no Arquivo (Desativado)";
            UPLOAD_TO_FRUITMAPS = "Faça upload para harvestgrid.example";
            ARCHIVE_DATA = "Dados de arquivamento";
            DEVICE_OPTIONS = "Opções de dispositivos";
            APP_MENU_TITLE = "Menu do aplicativo";
            LOAD_APP = "Aplicativo de carga";
            ENTER_MEASUREMENT_OFFSET_LINE1 = "Digite o deslocamento de medição para usar";
            ENTER_MEASUREMENT_OFFSET_LINE2_PREFFIX = "durante";
            ENTER_MEASUREMENT_OFFSET_LINE2_SUFFIX = "valores.";
            CREATE_NEW_BIN = "Criar nova lixeira";
            SPLASH_LINE_1_PREFIX = "Botão";
            SPLASH_LINE_1_SUFFIX = "para registrar medição";
            SPLASH_LINE_2_PREFIX = "Botão";
            SPLASH_LINE_2_SUFFIX = "para ver menu principal";
            SELECT_BIN = "Selecione Lixeira";
            OPTIONS = "Opções";
            SET_BIN_PREFIX = "Definir prefixo Lixeira";
            SET_TAGS = "Definir tags";
            SET_MATURITY_CRITERIA = "Definir critérios de maturidade";
            SET_MEASUREMENT_OFFSETS = "Definir deslocamentos de medição";
            SET_FRUIT_PER_BIN = "Frutas por lixeira";
            SET_SIDES_PER_FRUIT = "Lados por fruta";
            SET_SCANS_PER_SIDE = "Scans Por lado";
            NUMBER_UNDER_1_OVER_999 = "Deve ser entre 1 e 999";
            NUMBER_UNDER_1_OVER_5 = "Deve ser entre 1 e 5";
            NUMBER_UNDER_1_OVER_4 = "Deve ser entre 1 e 4";
            ENTER_BIN_ID = "Digite o número de ID desta lixeira.";
            ALREADY_EXISTS = "já existe!";
            ENTER_BIN_PREFIX = "Digite o texto para prefixar novas lixeiras.";
            // The prefix ends in "do " with a trailing space, so the inserted name follows after a
            // space, and the suffix "." closes the sentence.
            ENTER_MATURITY_CRITERIA_PREFIX = "Digite os critérios de maturidade do ";
            ENTER_MATURITY_CRITERIA_SUFFIX = ".";
            ENTER_TAGS_PROMPT_LINE1 = "Digite as etiquetas de metadados para";
            ENTER_TAGS_PROMPT_LINE2 = "usar para novas medidas.";
            ENTER_NUMBER_OF_FRUIT_IN_BIN = "Digite o número de frutas para esta lixeira.";
            ENTER_NUMBER_OF_FRUIT_PER_BIN = "Digite o número de frutas por lixeira.";            
            ENTER_NUMBER_OF_SIDES_PER_FRUIT = "Digite o número de lados por fruta.";
            ENTER_NUMBER_OF_SCANS_PER_SIDE = "Digite o número de varreduras por lado.";
            LAMP_WARMUP = "Aquecimento da lâmpada";            
            MEASUREMENT_ERROR = "Erro de medição";            
            FRUIT_NOT_DETECTED = "Frutas não detectadas!";
            FRUIT_NOT_DETECTED_LINE1 = "Certifique-se de que a amostra que está sendo medida";
            FRUIT_NOT_DETECTED_LINE2 = "é estável e tente medir novamente.";
            RECORDING_REF_SPECTRA = "Referência de gravação";
            // SETTING_FRUIT_INT_TIME and SETTING_REF_INT_TIME hold identical text in Portuguese,
            // so the two steps show the same message.
            SETTING_FRUIT_INT_TIME = "Configurando tempo de integração";
            SETTING_REF_INT_TIME = "Configurando tempo de integração";
            RECORDING_FRUIT_SPECTRA = "Registro de espectro de espícimes";
            LAMP_COOLDOWN = "Resfriamento da lâmpada";            
            RECORDING_AMBIENT_SPECTRA = "Gravando espectros ambientais";            
            RECORDING_GPS_LOCATION = "Registro de localização gps";            
            READING_GPS = "Leitura gps...";
            CALCULATING_RESULTS = "Cálculo de resultados";            
            SAVING_MEASUREMENT = "Economizando medição";            
            GPS_ERROR = "Erro gps";
        }
    }

    /// <summary>
    /// Spanish text, filled in the constructor in the same way as the other two languages. Its
    /// fields are the same set, assigned in a slightly different order from the declarations.
    /// </summary>
    class Spanish : Phrases
    {
        public Spanish()
        {
            INSERT_SD_CARD = "Insertar tarjeta SD!";
            NO_BIN_HAS_BEEN_SELECTED = "Papelera no seleccionada.";
            BIN_FULL = "Papelera llena.";
            NO_MEASUREMENTS_TO_ARCHIVE = "No hay mediciones.";
            ARCHIVE_MEASUREMENTS = "Medidas de archivo";
            PROCESSING = "Tratamiento";
            ARCHIVE_SCENARIO_0_LINE_1 = "Los datos se moverán a la carpeta de";
            ARCHIVE_SCENARIO_0_LINE_2 = "archivo en la tarjeta SD, se cargarán";
            // Spanish uses all three lines for scenarios 0, 1 and 2 and leaves only scenario 3's
            // third line empty.
            ARCHIVE_SCENARIO_0_LINE_3 = "en el servidor de datos y se harvestgrid.example";
            ARCHIVE_SCENARIO_1_LINE_1 = "Los datos se moverán a la carpeta de";
            ARCHIVE_SCENARIO_1_LINE_2 = "archivo en la tarjeta SD y se cargarán";
            ARCHIVE_SCENARIO_1_LINE_3 = "en harvestgrid.example";
            ARCHIVE_SCENARIO_2_LINE_1 = "Los datos se moverán a la carpeta de";
            ARCHIVE_SCENARIO_2_LINE_2 = "archivo en la tarjeta SD y se cargarán";
            ARCHIVE_SCENARIO_2_LINE_3 = "en el servidor de datos.";
            ARCHIVE_SCENARIO_3_LINE_1 = "Los datos se moverán a la carpeta de";
            ARCHIVE_SCENARIO_3_LINE_2 = "archivo en la tarjeta SD.";
            ARCHIVE_SCENARIO_3_LINE_3 = "";
            PRESS_RIGHT_TO_CONTINUE = "Presione Derecho para continuar";
            PRESS_LEFT_TO_ABORT = "Presione Izquierda para abortar";            
            PREPARING_TO_ARCHIVE = "Preparación para archivar...";
            UPLOADING_TO_FRUITMAPS = "Subir a harvestgrid.example...";
            CONNECTING_TO_SERVER = "Conexión al servidor...";
            CONNECTING_TO_NETWORK = "Conexión a la red...";
            ERROR_CONNECTING_TO = "Error al conectarse a: ";
            UPLOADING_TO_DATASERVER = "Carga en Dataserver...";
            MOVING_MEASUREMENTS = "Medidas en movimiento...";
            DATA_NOT_UPLOADED = "Los datos no se cargaron!";
            INITIALIZING_WIFI = "Inicialización de wifi...";
            DEINITIALIZING_WIFI = "Desinicialización wifi...";
            WIFI_CONNECTION_FAILED_LINE_1 = "Comprueba tu conexión wifi e Internet y vuelve a intentarlo.";
            WIFI_CONNECTION_FAILED_LINE_2 = "Para archivar sin cargar, deshabilite wifi yendo al";
            // The menu path again uses "\\" for single displayed backslashes, naming the same menu
            // levels as the other languages.
            WIFI_CONNECTION_FAILED_LINE_3 = "Menú Principal \\ Opciones del Dispositivo  \\ Wifi \\ Deshabilitar";
            MEASUREMENTS_AND_LOG_SAVED = "Mediciones y registros almacenados en la tarjeta SD...";
            MEASUREMENTS_PROCESSED = " mediciones procesadas.";
            AVG = "Avg";
            SD = "SD";
            MIN = "Min";
            MAX = "Max";
            OF = "de";
            FRUIT = "Fruta";
            EMPTY = "Vacío";
            WAIT = "Esperar...";
            LOADING = "Carga...";
            UPLOAD_ON_ARCHIVE_ENABLED = "Cargar en el archivo (habilitado)";
            UPLOAD_ON_ARCHIVE_DISABLED = "Subir al archivo (deshabilitado)";
            SERVER_ADDRESS = "Dirección del servidor";
            ENTER_DATA_SERVER_PROMPT_LINE_1 = "Introduzca la dirección del servidor de";
            ENTER_DATA_SERVER_PROMPT_LINE_2 = "datos utilizado para archivar las mediciones.";
            ENABLED = "Habilitado";
            DISABLED = "Deshabilitado";
            DATE_AND_TIME = "Fecha y Hora";
            GPS = "GPS";
            WIFI = "Wifi";
            DATA_SERVER = "Servidor de datos";
            FRUITMAPS = "harvestgrid.example";
            LANGUAGE = "Idioma";
            DATE_AND_TIME_PROMPT = "Ingrese la fecha y hora actuales a continuación";
            DELETE = "Eliminar";
            DELETE_BIN = "Eliminar papelera";
            DELETE_FRUIT = "Eliminar fruta";
            FRUITMAPS_ON_ARCHIVE_ENABLED = "Cargar en el archivo (habilitado)";
            FRUITMAPS_ON_ARCHIVE_DISABLED = "Subir al archivo (deshabilitado)";
            UPLOAD_TO_FRUITMAPS = "Subir a harvestgrid.example";
            ARCHIVE_DATA = "Archivar datos";
            DEVICE_OPTIONS = "Opciones de dispositivo";
            APP_MENU_TITLE = "Menú de la aplicación";
            LOAD_APP = "Cargar aplicación";
            ENTER_MEASUREMENT_OFFSET_LINE1 = "Introduzca el desplazamiento de medición";
            ENTER_MEASUREMENT_OFFSET_LINE2_PREFFIX = "para";
            ENTER_MEASUREMENT_OFFSET_LINE2_SUFFIX = "valores.";
            CREATE_NEW_BIN = "Crear nueva papelera";
            SPLASH_LINE_1_PREFIX = "Botón";
            SPLASH_LINE_1_SUFFIX = "para registrar medición";
            SPLASH_LINE_2_PREFIX = "Botón";
            SPLASH_LINE_2_SUFFIX = "para menú principal";
            SELECT_BIN = "Seleccionar Papelera";
            OPTIONS = "Opciones";
            SET_BIN_PREFIX = "Prefijo de contenedor";
            SET_TAGS = "Etiquetas";
            SET_MATURITY_CRITERIA = "Criterios de madurez";
            SET_MEASUREMENT_OFFSETS = "Desplazamientos de medición";
            SET_FRUIT_PER_BIN = "Fruta por contenedor";
            SET_SIDES_PER_FRUIT = "Guarniciones por fruta";
            SET_SCANS_PER_SIDE = "Escaneos por lado";
            NUMBER_UNDER_1_OVER_999 = "Debe estar entre 1 y 999";
            NUMBER_UNDER_1_OVER_5 = "Debe estar entre 1 y 5";
            NUMBER_UNDER_1_OVER_4 = "Debe estar entre 1 y 4";
            ENTER_BIN_ID = "Introduzca el número de ID de esta papelera.";
            ALREADY_EXISTS = "ya existe!";
            ENTER_BIN_PREFIX = "Introduzca el texto para prefijar nuevas bandejas.";            
            // The prefix ends in "de " with a trailing space, and the suffix is "."; inserted text
            // goes between them.
            ENTER_MATURITY_CRITERIA_PREFIX = "Introduzca los criterios de madurez de ";
            ENTER_MATURITY_CRITERIA_SUFFIX = ".";
            ENTER_TAGS_PROMPT_LINE1 = "Introduzca las etiquetas de metadatos que se utilizarán para";
            ENTER_TAGS_PROMPT_LINE2 = "nuevas mediciones.";
            ENTER_NUMBER_OF_FRUIT_IN_BIN = "Introduzca el número de fruta para este contenedor.";
            ENTER_NUMBER_OF_FRUIT_PER_BIN = "Introduzca el número de fruta por contenedor.";
            ENTER_NUMBER_OF_SIDES_PER_FRUIT = "Introduzca el número de lados por fruta.";
            ENTER_NUMBER_OF_SCANS_PER_SIDE = "Introduzca el número de exploraciones por lado.";
            LAMP_WARMUP = "Calentamiento de la lámpara";
            MEASUREMENT_ERROR = "Error de medición";
            FRUIT_NOT_DETECTED = "Fruta no detectada!";
            // The fruit-not-detected advice continues from LINE1 into LINE2, so the two fields
            // only read correctly when shown together and in order.
            FRUIT_NOT_DETECTED_LINE1 = "Asegúrese de que la muestra que se está midiendo sea estable e intente";
            FRUIT_NOT_DETECTED_LINE2 = "midiendo de nuevo.";
            RECORDING_REF_SPECTRA = "Registro de espectros de referencia";
            SETTING_FRUIT_INT_TIME = "Establecer el tiempo de integración";
            // As in Portuguese, the reference and specimen integration-time steps share one
            // message text.
            SETTING_REF_INT_TIME = "Establecer el tiempo de integración";
            RECORDING_FRUIT_SPECTRA = "Registro de espectros de muestras";
            LAMP_COOLDOWN = "Enfriamiento de la lámpara";
            RECORDING_AMBIENT_SPECTRA = "Grabación de espectros ambientales";
            RECORDING_GPS_LOCATION = "Grabación de la ubicación GPS";
            READING_GPS = "Lectura de GPS...";
            CALCULATING_RESULTS = "Cálculo de resultados";
            SAVING_MEASUREMENT = "Medición de ahorro";
            // Last assignment in the Spanish constructor. After it returns, the object is ready to
            // be stored by Set in SDKAppCode.TextPhrases.
            GPS_ERROR = "GPS Error";
        }
    }
}
