/*
 * Holds the active shared text set in Common, which stays null until Set picks one, plus display
 * names for the languages.
 */
using System.Runtime.CompilerServices;

namespace Core.Text
{
	public static class Phrases
	{
		public enum Language : byte
		{	
			ENGLISH		= 0,
			SPANISH		= 1,
			PORTUGUESE	= 2,
			CHINESE		= 3,
			HEBREW		= 4,
			
		}
		
		public static AbstractBaseClass Common = null;
		
		public static string ENGLISH	= "English";
		public static string PORTUGUESE	= "Português";
		public static string SPANISH 	= "Spanish";
		public static string CHINESE 	= "中文";
		public static string HEBREW 	= "עברית";
		
		/// <summary>
		/// Builds a new instance on every call and replaces Common with it. HEBREW, or any other
		/// value not handled here, leaves Common unchanged.
		/// </summary>
		public static void Set(Language aLanguage)
		{
			if(aLanguage == Language.ENGLISH)
				{Common = new English();}
		
			else if (aLanguage == Language.PORTUGUESE)
				{Common = new Portuguese();}	
		
			else if (aLanguage == Language.CHINESE)
				{Common = new Chinese();}
			
			else if (aLanguage == Language.SPANISH)
				{Common = new Spanish();}
		}
		
		
	}
}
