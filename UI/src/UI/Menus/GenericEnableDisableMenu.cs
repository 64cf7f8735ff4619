/*
 * Two-item menu that offers Enabled and Disabled, opens with the current setting highlighted and
 * reports the choice through a delegate supplied by the caller. Right passes true for the first
 * item and false for the second, Left returns to BackMenu, and Up and Down scroll through
 * MenuController.
 */
using System;
using Microsoft.SPOT;
using Core.Text;
using Core.Hardware;
using Core.Utils; 

namespace UI.Menus
{
    public class GenericEnableDisableMenu:IMenu
    {


        private GenericEnableDisableMenuValueHandler valueHandler;
        public GenericEnableDisableMenu(Delegate aValueChanged, bool aInitialValue, IMenu aBackMenu)
        {
            valueHandler = new GenericEnableDisableMenuValueHandler(aValueChanged);
            valueHandler.value = aInitialValue;
            valueHandler.BackMenu = aBackMenu;

        }
        /// <summary>
        /// Holds the back menu, the initial value and the delegate called when a choice is made.
        /// </summary>
        public class GenericEnableDisableMenuValueHandler
        {
            public IMenu BackMenu;
            public delegate bool ValueChanged(bool value);
            public bool value;
            public Delegate HandleValueChange;

            public GenericEnableDisableMenuValueHandler(Delegate aHandler)
            {
                HandleValueChange = aHandler;
            }

            /// <summary>
            /// Invokes the handler's method with the delegate object as target and the bool as its
            /// only argument, then casts the result to bool, so the handler must return a bool.
            /// </summary>
            public bool Update(bool value)
            {
                return (bool)HandleValueChange.Method.Invoke(HandleValueChange, new object[] { value });
            }
        }

        /// <summary>
        /// Order matters: DefaultItem and the Right key both treat item 1 as Enabled and item 2 as
        /// Disabled.
        /// </summary>
        private string[] mMenuItems = new string[]{
		                         		                            Phrases.Common.ENABLED,
		                         		                            Phrases.Common.DISABLED
		                         	                            };

        public int DefaultItem()
        {
            
            if (valueHandler.value)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        public string[] MenuItems()
        {
            return mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                MenuController.Setup(valueHandler.BackMenu);
                MenuController.Draw();
            }
            else if (aKeyCode == KeyPad.KeyCode.Right)
            {
                // The handler's result is not used, and no menu change happens here.
                valueHandler.Update(MenuController.CurrentMenuItem == 1);
            }
            else if (aKeyCode == KeyPad.KeyCode.Up)
            {
                MenuController.ScrollUp();
            }
            else if (aKeyCode == KeyPad.KeyCode.Down)
            {
                MenuController.ScrollDown();
            }
        }

    }
}
