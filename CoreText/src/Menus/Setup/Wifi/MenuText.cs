/*
 * Wireless-network and upload texts in four languages. An abstract base declares the fields, and
 * the Chinese, English, Portuguese and Spanish subclasses each assign every one of them in their
 * constructors, in the same order. Because the classes share one base, code holding a base
 * reference reads the same field names whichever language object it was given. Multi-line messages
 * are split into numbered line fields, and the connection-error message also ends its second line
 * with a newline.
 */
namespace Core.Text.Menus.Setup.Wifi {
	
    /// <summary>
    /// Adding a field here requires an assignment in all four constructors. A language that leaves
    /// it out reads null while the others show text. Some field names repeat ones from other
    /// namespaces, such as ENABLED, but each belongs to its own class.
    /// </summary>
    public abstract class AbstractBaseClass {
        public string ENABLED;
        public string DISABLED;
        public string INITIALIZING_WIFI;
        public string DEINITIALIZING_WIFI;
        /// <summary>
        /// In every language, CONNECTING_TO, SEARCHING_FOR and CONNECT_ERR_LINE_1 end without a
        /// trailing space. Any name joined after them needs its own separator.
        /// </summary>
        public string CONNECTING_TO;
        public string NETWORK_CONNECTED;
        public string INVALID_PASSPHRASE;
        public string ENTER_KEY;
        public string NO_NETWORKS_FOUND;
        public string NETWORKS;
        public string WIFI_STATE;
        public string CONNECT_ERR_LINE_1;
        public string CONNECT_ERR_LINE_2;
        public string CONNECT_ERR_LINE_3;
        public string CONNECTING;
        public string SEARCHING_FOR;
        public string COLLECTING_MEASUREMENTS_TO_UPLOAD;
        public string NO_RECORDS_FOUND;
        /// <summary>
        /// These two lines form one sentence, and the break point differs by language. Edit the
        /// pair together so each half still reads correctly.
        /// </summary>
        public string NO_RECORDS_ERR_LINE1;
        public string NO_RECORDS_ERR_LINE2;
        public string UPLOAD_SUCCESS_LINE1;
        public string UPLOAD_SUCCESS_LINE2;
        public string UPLOAD_ERR_TITLE;
        public string UPLOAD_ERR_LINE1;
        public string UPLOAD_ERR_LINE2;
    }

    public class Chinese : AbstractBaseClass {
        
        /// <summary>
        /// Runs the implicit base constructor, then assigns each field. The ENABLED and DISABLED
        /// texts match those set on the top-level Chinese class in Core.Text, but they are separate
        /// fields, so changing one leaves the other untouched.
        /// </summary>
        public Chinese() : base() {
            this.ENABLED = "启用";
            this.DISABLED = "残疾人";
            this.INITIALIZING_WIFI = "初始化无线网络...";
            this.DEINITIALIZING_WIFI = "使无线上网合法化...";
            this.CONNECTING_TO = "连接到";
            this.NETWORK_CONNECTED = "联网";
            this.INVALID_PASSPHRASE = "无效的密码";
            this.ENTER_KEY = "输入网络安全密钥";
            this.NO_NETWORKS_FOUND = "未找到网络";
            this.NETWORKS = "网络";
            this.WIFI_STATE = "无线网络状态";
            this.CONNECT_ERR_LINE_1 = "错误连接到";
            this.CONNECT_ERR_LINE_2 = "可以选择不同的网络\n";
            this.CONNECT_ERR_LINE_3 = "在设置仪器无线网络菜单中";
            this.CONNECTING = "连接...";
            this.SEARCHING_FOR = "搜索";
            this.COLLECTING_MEASUREMENTS_TO_UPLOAD = "收集要上传的测量结果...";
            this.NO_RECORDS_FOUND = "未找到任何记录!";
            this.NO_RECORDS_ERR_LINE1 = "没有新的测量记录";
            this.NO_RECORDS_ERR_LINE2 = "此设备上传.";
            this.UPLOAD_SUCCESS_LINE1 = "通过添加此内容查看FruitMaps.com上上传的记录";
            this.UPLOAD_SUCCESS_LINE2 = "仪器到您的帐户的设备列表";
            this.UPLOAD_ERR_TITLE = "执行上传程序的错误";
            this.UPLOAD_ERR_LINE1 = "某些记录可能未正确上传或存档";
            this.UPLOAD_ERR_LINE2 = "";
        }
    }
    
    public class English : AbstractBaseClass {
        
        /// <summary>
        /// Assigns English text in the same order as the declarations. It is the only class here
        /// with English strings, which makes it the reference point when checking the other
        /// translations field by field.
        /// </summary>
        public English() : base() {
            this.ENABLED = "Enabled";
            this.DISABLED = "Disabled";
            this.INITIALIZING_WIFI = "Initializing Wifi...";
            this.DEINITIALIZING_WIFI = "Deinitializing Wifi...";
            this.CONNECTING_TO = "Connecting to";
            this.NETWORK_CONNECTED = "Network Connected!";
            this.INVALID_PASSPHRASE = "Invalid passphrase!";
            this.ENTER_KEY = "Enter Network Security Key";
            this.NO_NETWORKS_FOUND = "No networks found!";
            this.NETWORKS = "Networks";
            this.WIFI_STATE = "Wifi State";
            this.CONNECT_ERR_LINE_1 = "Error connecting to";
            this.CONNECT_ERR_LINE_2 = "A different network can be selected\n";
            this.CONNECT_ERR_LINE_3 = "in Setup Instrument\\WiFi menu.";
            this.CONNECTING = "Connecting...";
            this.SEARCHING_FOR = "Searching for";
            this.COLLECTING_MEASUREMENTS_TO_UPLOAD = "Collecting measurements to upload...";
            this.NO_RECORDS_FOUND = "No records found!";
            this.NO_RECORDS_ERR_LINE1 = "There are no new measurement records on";
            this.NO_RECORDS_ERR_LINE2 = "this device to upload.";
            this.UPLOAD_SUCCESS_LINE1 = "View uploaded records on FruitMaps.com by adding this";
            this.UPLOAD_SUCCESS_LINE2 = "instrument to your account's list of devices.";
            this.UPLOAD_ERR_TITLE = "Error executing upload routine.";
            // These two English lines name a cause, the GPS location lying outside the defined
            // plots. The Chinese, Portuguese and Spanish lines instead say that some records may
            // not have been uploaded or archived correctly.
            this.UPLOAD_ERR_LINE1 = "Some records were not uploaded.  The GPS location";
            this.UPLOAD_ERR_LINE2 = "may be outside the plots defined on Fruitmaps.";
        }
    }
    
    public class Portuguese : AbstractBaseClass {
        
        /// <summary>
        /// Uses the same field order as the other three constructors, so a line-by-line comparison
        /// across the four classes lines up field for field.
        /// </summary>
        public Portuguese() : base() {
            this.ENABLED = "Habilitado";
            this.DISABLED = "Desativado";
            this.INITIALIZING_WIFI = "Wifi inicializador...";
            this.DEINITIALIZING_WIFI = "Deiniciando Wifi...";
            this.CONNECTING_TO = "Conectando-se a";
            this.NETWORK_CONNECTED = "Rede conectada!";
            this.INVALID_PASSPHRASE = "Frase-senha inválida!";
            this.ENTER_KEY = "Digite a chave de segurança da rede";
            this.NO_NETWORKS_FOUND = "Nenhuma rede encontrada!";
            this.NETWORKS = "Redes";
            this.WIFI_STATE = "Wifi Status";
            this.CONNECT_ERR_LINE_1 = "Conexão de erro";
            this.CONNECT_ERR_LINE_2 = "Uma rede diferente pode ser selecionada\n";
            this.CONNECT_ERR_LINE_3 = "no menu Configuração Instrumento\\WiFi.";
            this.CONNECTING = "Conectar...";
            this.SEARCHING_FOR = "Procurando";
            this.COLLECTING_MEASUREMENTS_TO_UPLOAD = "Coletando medidas para carregar...";
            this.NO_RECORDS_FOUND = "Nenhum registro encontrado!";
            this.NO_RECORDS_ERR_LINE1 = "Não há novos registros de medição em";
            this.NO_RECORDS_ERR_LINE2 = "este dispositivo para carregar.";
            this.UPLOAD_SUCCESS_LINE1 = "Exibir registros carregados em FruitMaps.com adicionando este";
            this.UPLOAD_SUCCESS_LINE2 = "instrumento para a lista de dispositivos da sua conta.";
            this.UPLOAD_ERR_TITLE = "Erro executando rotina de upload.";
            this.UPLOAD_ERR_LINE1 = "Alguns registros podem não ter sido carregados ou";
            this.UPLOAD_ERR_LINE2 = "arquivado corretamente.";
        }
    }
    
    public class Spanish : AbstractBaseClass {
        
        /// <summary>
        /// ENABLED and DISABLED here repeat the texts the GPS receiver Spanish class uses, but they
        /// are separate fields. Each screen's wording can change without touching the other.
        /// </summary>
        public Spanish() : base() {
            this.ENABLED = "Habilitado";
            this.DISABLED = "Deshabilitado";
            this.INITIALIZING_WIFI = "Inicializando WiFi...";
            this.DEINITIALIZING_WIFI = "La desinicialización de WiFi...";
            this.CONNECTING_TO = "Conectando a";
            this.NETWORK_CONNECTED = "Conectado a la red!";
            this.INVALID_PASSPHRASE = "Contraseña no es válida!";
            this.ENTER_KEY = "Ingrese la clave de red";
            this.NO_NETWORKS_FOUND = "No hay redes disponibles!";
            this.NETWORKS = "Redes";
            this.WIFI_STATE = "Estado de Wifi";
            this.CONNECT_ERR_LINE_1 = "Error al conectarse a la";
            this.CONNECT_ERR_LINE_2 = "Puede seleccionar una red diferente en\n";
            this.CONNECT_ERR_LINE_3 = "el menú de Configuración del Equipo\\Redes";
            this.CONNECTING = "Conectando...";
            this.SEARCHING_FOR = "Buscando la red";
            this.COLLECTING_MEASUREMENTS_TO_UPLOAD = "Colectando mediciones para cargar...";
            this.NO_RECORDS_FOUND = "No se encontraron medidas!";
            this.NO_RECORDS_ERR_LINE1 = "No hay nuevas mediciones en este";
            this.NO_RECORDS_ERR_LINE2 = "dispositivo para cargar.";
            this.UPLOAD_SUCCESS_LINE1 = "Accede cuenta FruitMaps.com para mirar las medidas";
            this.UPLOAD_SUCCESS_LINE2 = "y registrar el equipo en la lista de dispositivos.";
            this.UPLOAD_ERR_TITLE = "Error al ejecutar la rutina de carga.";
            this.UPLOAD_ERR_LINE1 = "Es posible que algunos registros no se hayan";
            this.UPLOAD_ERR_LINE2 = "cargado o archivado correctamente.";
        }
    }
    
}
