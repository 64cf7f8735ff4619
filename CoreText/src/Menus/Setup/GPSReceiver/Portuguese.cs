/*
 * Portuguese GPS receiver texts: state labels, on and off progress messages, and status captions.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.GPSReceiver
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			ENABLED = "Habilitado";
			DISABLED = "Desativado";
			
			GPS_STATE_ENABLED = "Estado GPS (ativado)";
			GPS_STATE_DISABLED = "Estado GPS (Desativado)";
			
			GPS_STATE = "Estado GPS";
			
			VIEW_STATUS = "Exibir status";
			
			TURNING_ON_GPS = "Ligando o GPS...";
			TURNING_OFF_GPS = "Desligando o GPS...";
			
			// Each caption ends with a colon and a space, as in the English set.
			LATITUDE = "Latitude: ";
			LONGITUDE = "Longitude: ";
			
			SATELLITES_IN_VIEW = "Satélites em vista: ";
			
			ACCURACY = "Precisão: ";
			
			FIX_AQUIRED = "Correção adquirida: ";
			
			UPDATED = "Atualizado: ";
			
			CURRENT = "Atual: ";
		}
	}
}
