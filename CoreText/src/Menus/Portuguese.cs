/*
 * Portuguese menu texts assigning the same six labels. LOAD_APP is assigned before SETUP, which
 * has no effect because each assignment is separate.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			MEASUREMENT_OPTIONS = "Opções de medição";
			BROWSE_RECORDS = "Procurar medições";
			LOAD_APP = "Aplicativo de carga";
			SETUP = "Instrumento de configuração";
			
			DEFAULT_LOT = "Lote padrão para novas medições";
			
			UPLOAD_TO_FRUITMAPS = "Upload para FruitMaps.com";
		}
	}
}
