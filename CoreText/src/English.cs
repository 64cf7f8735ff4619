/*
 * Fills the Core.Text English set of shared interface texts. Phrases.Set creates a new instance
 * each time it receives ENGLISH and stores it in Phrases.Common. The constructor only writes
 * inherited members and reads none of them back. Members it does not assign keep whatever value
 * the base class gives them.
 */
using System.Runtime.CompilerServices;

namespace Core.Text
{
	public class English : AbstractBaseClass
	{
		/// <summary>
		/// Runs after the base constructor, so each assignment below replaces the base value for
		/// this instance.
		/// </summary>
		public English()
		{
			FRUITMAPS_UPLOADING = "Uploading...";
			
			// Upload failure texts: a title, a short cause, then a message split over three
			// members that reads as one sentence when shown in order.
			FRUITMAPS_ERROR_UPLOADING = "ERROR UPLOADING";
			FRUITMAPS_ERROR_UPLOADING_DEVICE_UNKNOWN = "Device Unknown";
			FRUITMAPS_ERROR_UPLOADING_LINE_1 = "This device has not been registered on FruitMaps.com";
			FRUITMAPS_ERROR_UPLOADING_LINE_2 = "Proceed to your account on FruitMaps.com and add this";
			FRUITMAPS_ERROR_UPLOADING_LINE_3 = "instrument as a device then try again.";
			
			// Each splash hint is held as a prefix and a suffix rather than as one sentence, and
			// the translated sets keep the same split.
			SPLASH_BUTTON_1_PREFIX = "Press";
			SPLASH_BUTTON_1_SUFFIX = "to record a measurement";
			SPLASH_BUTTON_2_PREFIX = "Press";
			SPLASH_BUTTON_2_SUFFIX = "to view the main menu";
			
			READY = "Ready";
			OF = "of";
					
			// Short status and statistic labels. STDEV includes the Greek sigma character.
			LOT 		= "Lot";
			LOCK 		= "Lock";
			RECORDS 	= "Records";
			AVG_DM_PERC = "Avg DM %";
			STDEV 		= "SD σ";
			
			// The three measurement stage texts come first, followed by finer progress steps and
			// startup checks.
			COLLECTING_MEASUREMENT				= "Collecting Measurement";
			PROCESSING_MEASUREMENT				= "Processing Measurement";
			CALCULATING_RESULTS					= "Calculating Results";
        
			WAITING_FOR_VOLTAGE_STABILITY		= "Waiting for voltage stability";
			RECORDING_REFERENCE_SPECTRA			= "Recording reference spectra";
			RECORDING_SPECIMEN_SPECTRA			= "Recording specimen spectra";
			INTERPOLATING_WAVELENGTHS			= "Interpolating wavelengths";
			TESTING_INTERNAL_FLASH				= "Testing internal flash memory";
			INDEXING_DATA						= "Indexing data";
			VERIFYING_INDEX						= "Verifying index";
			TESTING_SPECTROMETER_AND_LAMP		= "Testing Spectrometer and Lamp...";
			VERIFYING_BATTERY					= "Verifying Battery...";
			INITIALIZING_GPS					= "Initializing GPS...";
			LOADING_SETTINGS					= "Loading settings...";
			LOADING_APP							= "Loading app...";
			CHECKING_SD_CARD					= "Checking SD Card...";
			INITIALIZING						= "Initializing...";
        
			CURRENT_APP							= "Current App";
			
			// These severity titles are upper case, unlike the other labels in this set.
			INFORMATION							= "INFORMATION";
			WARNING             				= "WARNING";
			ERROR           					= "ERROR";
			SAVING                              = "Saving...";
			
			ENABLED           					= "Enabled";
			DISABLED            				= "Disabled";
			YES           						= "Yes";
        	NO            						= "No";
			
			BATTERY_LOW            				= "Battery Low!";
			SHUTTING_DOWN_GPS            	  	= "Shutting down GPS...";
			SHUTTING_DOWN             		  	= "Shutting down...";
			
			SD_CARD_MISSING    			  		= "The SD card is missing or corrupt."; 
			
			// Button hints that name the physical Left and Right keys.
			PRESS_LEFT_TO_ABORT            		= "Press Left to abort.";
			PRESS_RIGHT_TO_CONFIRM            	= "Press Right to confirm.";
			PRESS_RIGHT_TO_CONTINUE            	= "Press Right to continue.";
			PRESS_RIGHT_TO_ABORT            	= "Press Right to abort.";
			PRESS_LEFT_TO_RETRY            		= "Press Left to retry.";
			
			SCROLL_UP_AND_DOWN_TO_SELECT_NUMBERS                   = "Scroll up and down to select numbers.";
			SCROLL_UP_AND_DOWN_TO_SELECT_CHARACTERS                = "Scroll up and down to select characters.";
			SCROLL_RIGHT_PAST_THE_VALUE_ENTERED_TO_CONTINUE        = "Scroll right past the value entered to continue.";						
			SCROLL_LEFT_PAST_THE_VALUE_ENTERED_TO_ABORT            = "Scroll left past the value entered to abort.";
	
			UNSUPPORTED_RECORD_VERSION                    		   = "Unsupported record version.";
		}
	}
}
