/*
 * Chinese factory-reset texts: a completion message and a confirmation prompt whose third line
 * holds no text.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.Advanced.FactoryReset
{	
	 public class Chinese : AbstractBaseClass
    {
        public Chinese()
        {
            FACTORY_RESET_COMPLETE = "恢复出厂设置完成";			
            
			CONFIRM_FACTORY_RESET_LINE_1 = "你想执行出厂重置?";
			CONFIRM_FACTORY_RESET_LINE_2 = "该仪器将关闭时恢复出厂设置完成";
			CONFIRM_FACTORY_RESET_LINE_3 = "";
        }
	}
}
