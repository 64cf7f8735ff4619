/*
 * Shows a single blank item and waits for a choice: Left goes back to the setup menu, Right opens
 * the advanced menu, other keys are ignored.
 */
using Core.Hardware;

namespace UI.Menus.Setup
{
	class CalibrationWarning : IMenu
	{
		public int DefaultItem()
		{
			return 1;
		}

		public string[] MenuItems()
		{
			return mMenuItems;
		}

		public void OnKeyDown(int aKeyCode, System.DateTime aTimestamp)
		{
			if (aKeyCode == KeyPad.KeyCode.Left)
			{
				MenuController.Setup(new Menu());
				MenuController.Draw();
			}
			else if (aKeyCode == KeyPad.KeyCode.Right)
			{
				MenuController.Setup(new Advanced.Menu());
				MenuController.Draw();
			}
		}

		/// <summary>
		/// A single blank entry, so the screen shows one empty item.
		/// </summary>
		string[] mMenuItems = new string[] { " " };
	}
}
