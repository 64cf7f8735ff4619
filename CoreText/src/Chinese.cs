/*
 * Chinese user-interface text for the device's status, prompt and upload messages. An abstract
 * base declares one public string field per message, and the Chinese subclass fills them in its
 * constructor. Code written against the base therefore reads the same field names whichever
 * language object it holds. The fields have no initializers, so each starts as null and holds text
 * only once a constructor assigns it; because they are public and writable, any holder can also
 * change them later.
 */
namespace Core.Text {

    /// <summary>
    /// The class is abstract, so only a language subclass can be created. It defines no
    /// constructor, so a subclass's base() call reaches the implicit parameterless one, which
    /// leaves every field null. A field added here needs an assignment in each subclass
    /// constructor, or that language reads null for it.
    /// </summary>
    public abstract class AbstractBaseClass {
        /// <summary>
        /// The upload texts come first. The upload error is split over three line fields so that
        /// each part can be placed on its own row.
        /// </summary>
        public string FRUITMAPS_UPLOADING;
        public string FRUITMAPS_PROCESSING_MEASUREMENT;
        public string FRUITMAPS_ERROR_UPLOADING;
        public string FRUITMAPS_ERROR_UPLOADING_DEVICE_UNKNOWN;
        public string FRUITMAPS_ERROR_UPLOADING_LINE_1;
        public string FRUITMAPS_ERROR_UPLOADING_LINE_2;
        public string FRUITMAPS_ERROR_UPLOADING_LINE_3;
        public string OF;
        public string LOCK;
        public string LOT;
        public string RECORDS;
        public string AVG_DM_PERC;
        public string STDEV;
        /// <summary>
        /// Each splash hint is split into a prefix and a suffix so the two parts can sit on either
        /// side of other content. In the Chinese text, both prefixes hold the same string.
        /// </summary>
        public string SPLASH_BUTTON_1_PREFIX;
        public string SPLASH_BUTTON_1_SUFFIX;
        public string SPLASH_BUTTON_2_PREFIX;
        public string SPLASH_BUTTON_2_SUFFIX;
        public string READY;
        public string COLLECTING_MEASUREMENT;
        public string PROCESSING_MEASUREMENT;
        public string CALCULATING_RESULTS;
        public string WAITING_FOR_VOLTAGE_STABILITY;
        public string RECORDING_REFERENCE_SPECTRA;
        public string RECORDING_SPECIMEN_SPECTRA;
        public string INTERPOLATING_WAVELENGTHS;
        public string TESTING_INTERNAL_FLASH;
        public string INDEXING_DATA;
        public string VERIFYING_INDEX;
        public string TESTING_SPECTROMETER_AND_LAMP;
        public string VERIFYING_BATTERY;
        public string INITIALIZING_GPS;
        public string LOADING_SETTINGS;
        public string LOADING_APP;
        public string CHECKING_SD_CARD;
        public string INITIALIZING;
        public string CURRENT_APP;
        public string INFORMATION;
        public string WARNING;
        public string ERROR;
        public string SAVING;
        public string ENABLED;
        public string DISABLED;
        public string YES;
        public string NO;
        public string BATTERY_LOW;
        public string SHUTTING_DOWN_GPS;
        public string SHUTTING_DOWN;
        public string SD_CARD_MISSING;
        public string PRESS_LEFT_TO_ABORT;
        public string PRESS_RIGHT_TO_CONFIRM;
        public string PRESS_RIGHT_TO_CONTINUE;
        public string PRESS_RIGHT_TO_ABORT;
        public string PRESS_LEFT_TO_RETRY;
        public string SCROLL_UP_AND_DOWN_TO_SELECT_NUMBERS;
        public string SCROLL_UP_AND_DOWN_TO_SELECT_CHARACTERS;
        public string SCROLL_RIGHT_PAST_THE_VALUE_ENTERED_TO_CONTINUE;
        public string SCROLL_LEFT_PAST_THE_VALUE_ENTERED_TO_ABORT;
        public string UNSUPPORTED_RECORD_VERSION;
    }

	public class Chinese : AbstractBaseClass {
        
        /// <summary>
        /// Runs base() first, which leaves every field null, then assigns the Chinese text field by
        /// field. The order of the assignments has no effect, because each line writes a distinct
        /// field. Each new instance gets its own fields, so changing one Chinese object's public
        /// fields does not alter another's.
        /// </summary>
        public Chinese() : base() {
            this.FRUITMAPS_UPLOADING = "上传...";            
            this.FRUITMAPS_ERROR_UPLOADING = "错误上传";
            this.FRUITMAPS_ERROR_UPLOADING_DEVICE_UNKNOWN = "设备未知";
            this.FRUITMAPS_ERROR_UPLOADING_LINE_1 = "此设备尚未在 FruitMaps.com.com 上注册";
            this.FRUITMAPS_ERROR_UPLOADING_LINE_2 = "请继续进入您在 fruitmaps.com 上的帐户并添加此内容";
            this.FRUITMAPS_ERROR_UPLOADING_LINE_3 = "仪器作为一个设备, 然后再试一次。";            
            this.SPLASH_BUTTON_1_PREFIX = "按";
            this.SPLASH_BUTTON_1_SUFFIX = "以录制测量";            
            this.SPLASH_BUTTON_2_PREFIX = "按";
            this.SPLASH_BUTTON_2_SUFFIX = "以查看主菜单";
            this.READY = "准备";
            this.COLLECTING_MEASUREMENT = "采集测量";
            this.PROCESSING_MEASUREMENT = "加工测量";
            this.CALCULATING_RESULTS = "计算结果";
            this.WAITING_FOR_VOLTAGE_STABILITY = "电压稳定在等待";
            this.RECORDING_REFERENCE_SPECTRA = "记录参考光谱";
            this.RECORDING_SPECIMEN_SPECTRA = "记录标本谱";
            this.INTERPOLATING_WAVELENGTHS = "插值的波长";
            this.TESTING_INTERNAL_FLASH = "测试内部闪存";
            this.INDEXING_DATA = "索引数据";
            this.VERIFYING_INDEX = "验证索引";            
            this.TESTING_SPECTROMETER_AND_LAMP = "测试光谱仪和灯...";            
            this.VERIFYING_BATTERY = "验证电池...";            
            this.INITIALIZING_GPS = "初始化 GPS...";            
            this.LOADING_SETTINGS = "加载设置...";            
            this.CHECKING_SD_CARD = "检查 SD 卡...";            
            this.INITIALIZING = "初始化...";            
            this.LOADING_APP = "装载型号...";            
            this.CURRENT_APP = "电流模型";            
            this.INFORMATION = "信息";            
            this.WARNING = "警告";            
            this.ERROR = "错误";            
            this.SAVING = "保存...";            
            this.ENABLED = "启用";            
            this.DISABLED = "残疾人";            
            this.YES = "对";
            this.LOCK = "锁定";
            this.NO = "没有";            
            this.OF = "的";            
            this.LOT = "很多";            
            this.RECORDS = "记录";            
            // These two values are kept as Latin letters and symbols, with σ as the Greek
            // standard-deviation sign, rather than Chinese characters.
            this.AVG_DM_PERC = "Avg DM %";            
            this.STDEV = "SD σ";            
            this.BATTERY_LOW = "电量不足!";            
            this.SHUTTING_DOWN_GPS = "关闭 GPS...";            
            this.SHUTTING_DOWN = "关闭...";            
            this.SD_CARD_MISSING = "SD卡已丢失或损坏";            
            this.PRESS_LEFT_TO_ABORT = "按左键中止";            
            this.PRESS_RIGHT_TO_CONFIRM = "按右键确认";            
            this.PRESS_RIGHT_TO_CONTINUE = "按右继续";            
            this.PRESS_RIGHT_TO_ABORT = "按右中止";            
            this.PRESS_LEFT_TO_RETRY = "按左键重试";      
      
            this.SCROLL_UP_AND_DOWN_TO_SELECT_NUMBERS = "上下滚动来选择号码";
            this.SCROLL_UP_AND_DOWN_TO_SELECT_CHARACTERS = "上下滚动来选择字符";
            this.SCROLL_RIGHT_PAST_THE_VALUE_ENTERED_TO_CONTINUE = "滚动右侧以前输入的值继续";            
            this.SCROLL_LEFT_PAST_THE_VALUE_ENTERED_TO_ABORT = "向左滚动过去的输入值中止";
            this.UNSUPPORTED_RECORD_VERSION = "不支持的记录版本";
        }
    }
}
