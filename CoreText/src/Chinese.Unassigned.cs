/*
 * Chinese text set whose empty constructor leaves every member at its base value.
 */
using System.Runtime.CompilerServices;

namespace Core.Text
{	
    public class Chinese : AbstractBaseClass
    {
        public Chinese()
        {
            
        }
	}
}
