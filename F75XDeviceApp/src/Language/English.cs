/*
 * Fills the inherited Phrases fields with English text for the app's menu labels, input prompts,
 * validation messages, archive and upload progress, and measurement steps. The menus read these
 * through SDKAppCode.TextPhrases both to draw labels and to decide what to do, because their
 * OnRight handlers compare the selected item's text with the same fields. Labels shown together in
 * one menu must therefore stay distinct. Multi-line messages are split into numbered LINE fields;
 * EditTags, for example, joins its two prompt lines with a newline. PREFIX and SUFFIX pairs wrap a
 * value that the caller inserts between them.
 */
namespace F75XDeviceApp.Language
{
	class English : Phrases
	{
		/// <summary>
		/// All text is assigned here in the constructor, so the phrases are available only after an
		/// English instance has been created.
		/// </summary>
		public English()
		{
			INSERT_SD_CARD = "Insert SD Card!";
			NO_BIN_HAS_BEEN_SELECTED = "No bin has been selected.";
			BIN_FULL = "Bin full, select a new bin.";
			NO_MEASUREMENTS_TO_ARCHIVE = "No measurements to archive.";
			ARCHIVE_MEASUREMENTS = "Archive Measurements";
			PROCESSING = "Processing";
			// Scenarios 0 to 3 cover four cases: upload to both the Data Server and FruitMaps.com,
			// FruitMaps.com only, the Data Server only, and no upload. Each scenario keeps three
			// line fields.
			ARCHIVE_SCENARIO_0_LINE_1 = "Data will be moved to the archive";
			ARCHIVE_SCENARIO_0_LINE_2 = "folder on the SD Card, uploaded to";
			ARCHIVE_SCENARIO_0_LINE_3 = "the Data Server and FruitMaps.com";
			ARCHIVE_SCENARIO_1_LINE_1 = "Data will be moved to the archive";
			ARCHIVE_SCENARIO_1_LINE_2 = "folder on the SD Card and uploaded";
			ARCHIVE_SCENARIO_1_LINE_3 = "to FruitMaps.com";
			ARCHIVE_SCENARIO_2_LINE_1 = "Data will be moved to the archive";
			ARCHIVE_SCENARIO_2_LINE_2 = "folder on the SD Card and uploaded";
			ARCHIVE_SCENARIO_2_LINE_3 = "to the Data Server.";
			ARCHIVE_SCENARIO_3_LINE_1 = "Data will be moved to the archive";
			ARCHIVE_SCENARIO_3_LINE_2 = "folder on the SD Card.";
			ARCHIVE_SCENARIO_3_LINE_3 = "";
			PRESS_RIGHT_TO_CONTINUE = "Press Right to continue";
			PRESS_LEFT_TO_ABORT = "Press Left to abort";
			PREPARING_TO_ARCHIVE = "Preparing to archive...";
			UPLOADING_TO_FRUITMAPS = "Uploading to FruitMaps.com...";
			CONNECTING_TO_SERVER = "Connecting to server...";
			CONNECTING_TO_NETWORK = "Connecting to network...";
			// Ends in a colon and a space so that a target name can be appended directly after it.
			ERROR_CONNECTING_TO = "Error connecting to: ";
			UPLOADING_TO_DATASERVER = "Uploading to Dataserver...";
			MOVING_MEASUREMENTS = "Moving measurements...";
			DATA_NOT_UPLOADED = "Data was not uploaded!";
			INITIALIZING_WIFI = "Initializing wifi...";
			DEINITIALIZING_WIFI = "Deinitializing wifi...";
			WIFI_CONNECTION_FAILED_LINE_1 = "Check your wifi and internet connectivity, then try again.";
			WIFI_CONNECTION_FAILED_LINE_2 = "To archive without uploading disable wifi by going to";
			// The doubled backslashes are C# escapes, so the displayed path shows single
			// backslashes between the menu names that lead to the Wifi setting.
			WIFI_CONNECTION_FAILED_LINE_3 = "Main Menu \\ Device Options \\ Wifi \\ Disable ";
			MEASUREMENTS_AND_LOG_SAVED = "Measurements and log file stored on SD Card in folder...";
			// The leading space lets a count be placed directly in front, so a count of 12 reads
			// "12 measurements processed."
			MEASUREMENTS_PROCESSED = " measurements processed.";
			AVG = "Avg";
			SD = "SD";
			MIN = "Min";
			MAX = "Max";
			OF = "of";
			FRUIT = "Fruit";
			EMPTY = "Empty";
			WAIT = "Wait...";
			LOADING = "Loading...";
			UPLOAD_ON_ARCHIVE_ENABLED = "Upload on Archive (Enabled)";
			UPLOAD_ON_ARCHIVE_DISABLED = "Upload on Archive (Disabled)";
			SERVER_ADDRESS = "Server Address";
			ENTER_DATA_SERVER_PROMPT_LINE_1 = "Enter the address of the data server";
			ENTER_DATA_SERVER_PROMPT_LINE_2 = "used to archive measurements.";
			ENABLED = "Enabled";
			DISABLED = "Disabled";
			DATE_AND_TIME = "Date and Time";
			GPS = "GPS";
			WIFI = "Wifi";
			DATA_SERVER = "Data Server";
			FRUITMAPS = "FruitMaps.com";
			LANGUAGE = "Language";
			DATE_AND_TIME_PROMPT = "Enter the current date and time below";
			DELETE = "Delete";
			DELETE_BIN = "Delete Bin";
			DELETE_FRUIT = "Delete Fruit";
			// Has the same text as UPLOAD_ON_ARCHIVE_ENABLED and DISABLED, but the separate fields
			// let each setting carry its own wording.
			FRUITMAPS_ON_ARCHIVE_ENABLED = "Upload on Archive (Enabled)";
			FRUITMAPS_ON_ARCHIVE_DISABLED = "Upload on Archive (Disabled)";
			UPLOAD_TO_FRUITMAPS = "Upload to FruitMaps.com";
			ARCHIVE_DATA = "Archive Data";
			DEVICE_OPTIONS = "Device Options";
			APP_MENU_TITLE = "App Menu";
			LOAD_APP = "Load App";
			ENTER_MEASUREMENT_OFFSET_LINE1 = "Enter the measurement offset to use";
			// This prefix and the suffix below surround the name of the value being offset, giving
			// a line such as "for X values."
			ENTER_MEASUREMENT_OFFSET_LINE2_PREFFIX = "for";
			ENTER_MEASUREMENT_OFFSET_LINE2_SUFFIX = "values.";
			CREATE_NEW_BIN = "Create New Bin";
			SPLASH_LINE_1_PREFIX = "Press";
			SPLASH_LINE_1_SUFFIX = "to record a measurement";
			SPLASH_LINE_2_PREFIX = "Press";
			SPLASH_LINE_2_SUFFIX = "to view the main menu";
			SELECT_BIN = "Select Bin";
			OPTIONS = "Options";
			SET_BIN_PREFIX = "Bin Prefix";
			SET_TAGS = "Tags";
			SET_MATURITY_CRITERIA = "Maturity Criteria";
			SET_MEASUREMENT_OFFSETS = "Measurement Offsets";
			SET_FRUIT_PER_BIN = "Fruit Per Bin";
			SET_SIDES_PER_FRUIT = "Sides Per Fruit";
			SET_SCANS_PER_SIDE = "Scans Per Side";
			// CreateNewBin and EnterNumberOfFruit show this when an entered number falls outside 1
			// to 999.
			NUMBER_UNDER_1_OVER_999 = "Must be between 1 and 999";
			NUMBER_UNDER_1_OVER_5 = "Must be between 1 and 5";
			NUMBER_UNDER_1_OVER_4 = "Must be between 1 and 4";
			ENTER_BIN_ID = "Enter the ID number for this bin.";
			// The leading space separates it from the bin name placed before it.
			ALREADY_EXISTS = " already exists!";
			ENTER_BIN_PREFIX = "Enter the text to prefix new bins.";
			// EditMaturityCriteria puts the first model's PredictionName between this prefix and
			// the suffix to build its prompt.
			ENTER_MATURITY_CRITERIA_PREFIX = "Enter the ";
			ENTER_MATURITY_CRITERIA_SUFFIX = " maturity criteria.";
			// EditTags joins LINE1 and LINE2 with a newline to make a two-line prompt.
			ENTER_TAGS_PROMPT_LINE1 = "Enter the metadata tags to use for";
			ENTER_TAGS_PROMPT_LINE2 = "new measurements.";
			ENTER_NUMBER_OF_FRUIT_IN_BIN = "Enter the number of fruit for this bin.";
			ENTER_NUMBER_OF_FRUIT_PER_BIN = "Enter the number of fruit per bin.";
			ENTER_NUMBER_OF_SIDES_PER_FRUIT = "Enter the number of sides per fruit.";
			ENTER_NUMBER_OF_SCANS_PER_SIDE = "Enter the number of scans per side.";
        	LAMP_WARMUP = "Lamp warmup";
        	MEASUREMENT_ERROR = "Measurement Error";
        	FRUIT_NOT_DETECTED = "Fruit not detected!";
        	FRUIT_NOT_DETECTED_LINE1 = "Ensure the sample being measured is stable and try";
        	FRUIT_NOT_DETECTED_LINE2 = "measuring again.";
        	RECORDING_REF_SPECTRA = "Recording reference spectra";
        	SETTING_REF_INT_TIME = "Setting reference integration time";
        	SETTING_FRUIT_INT_TIME = "Setting specimen integration time";
        	RECORDING_FRUIT_SPECTRA = "Recording specimen spectra";
        	LAMP_COOLDOWN = "Lamp cooldown";
        	RECORDING_AMBIENT_SPECTRA = "Recording ambient spectra";
        	RECORDING_GPS_LOCATION = "Recording GPS location";
        	READING_GPS = "Reading GPS...";
        	CALCULATING_RESULTS = "Calculating results";
        	SAVING_MEASUREMENT = "Saving measurement";
			GPS_ERROR = "GPS Error";
		}
	}
}
