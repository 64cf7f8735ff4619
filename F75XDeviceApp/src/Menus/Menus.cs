/*
 * Menus for browsing stored measurement lots by bin and by fruit, for switching the two upload
 * destinations on or off, and for editing each model's measurement offset. BrowseBin and
 * BrowseFruit draw straight into the display buffer from LotUtils statistics. Left and Right keys
 * hand control between them through MenuController.Setup, and the current bin and fruit live in
 * CustomAppCode static fields. The two upload menus rewrite one shared ArchiveAction string that
 * names every enabled destination, then persist it with Settings.Write followed by Settings.Save.
 * MeasurementOffsetsMenu opens a numeric text input whose callback stores the new offset and
 * reopens the menu.
 */
using System;
using GHI.OSHW.Hardware;
using Microsoft.SPOT;
using Microsoft.SPOT.Input;
using Microsoft.SPOT.IO;
using Microsoft.SPOT.Presentation;
using Microsoft.SPOT.Presentation.Controls;
using Microsoft.SPOT.Presentation.Media;
using Microsoft.SPOT.Touch;
using Microsoft.SPOT.Hardware;

using Core;
using Core.Data;
using Core.Hardware;
using static Core.Hardware.KeyPad;
using Core.Measurement;
using Core.Prompts;
using Core.Screens;
using Core.Utils;

using F75XDeviceApp.Prompts;
using Core.Screens;

using UI.Input;
using UI.Menus;

using IMenu = UI.Menus.IMenu;

namespace F75XDeviceApp.Menus {
	/// <summary>
	/// Shows one fruit of the current bin in a right-hand panel next to a bin summary in the left
	/// panel. Up and Down step through fruit numbers.
	/// </summary>
	internal class BrowseFruit : UserDrawnMenu, IMenu {
		
		/// <summary>
		/// Whole-bin statistics, computed once in the constructor; fruitStats is rebuilt on every
		/// Draw because FruitNumber changes.
		/// </summary>
		private Core.Utils.LotUtils.LotStats[] binStats;
		private Core.Utils.LotUtils.LotStats[] fruitStats;
		
		public BrowseFruit() {
			// One entry more than there are models: entry 0 supplies RecordCount, and entry k+1
			// pairs with Models[k], as the drawing code reads them. With three models the array
			// has four entries.
			binStats = new Core.Utils.LotUtils.LotStats[Core.Environment.CurrentApp.Models.Length + 1];
			for (int x = 0; x < binStats.Length; x++) {
				binStats[x] = Core.Utils.LotUtils.GetStats(Core.Utils.LotUtils.GetFullLotPath(F75XDeviceApp.CustomAppCode.Bin), x, false);
			}
			// The constructor draws at once, so callers only need MenuController.Setup(new
			// BrowseFruit()) to show it.
			Draw();
		}
			
		/// <summary>
		/// Up and Down keep FruitNumber within 1..BinTargetFruitCount and redraw even when the
		/// value is already at a limit. Left and Right close this menu before opening the next one.
		/// </summary>
		public void OnKeyDown(int aKeyCode, DateTime aTimestamp) {
			if (aKeyCode == KeyCode.Up) {
				if (CustomAppCode.FruitNumber > 1) {
					CustomAppCode.FruitNumber--;
				}
				Draw();
			} else if (aKeyCode == KeyCode.Down) {
				if (CustomAppCode.FruitNumber < CustomAppCode.BinTargetFruitCount) {
					CustomAppCode.FruitNumber++;
				}
				Draw();
			} else if (aKeyCode == KeyCode.Left) {
				Close();
				// Rebuilds the bin name from BinPrefix and the zero-padded BinNumber. IndexOf
				// returns -1 when that name is not in ExistingBins.
				int binArrayPos = Array.IndexOf(CustomAppCode.ExistingBins, (CustomAppCode.BinPrefix + Core.Utils.StringUtils.ZeroPadString(CustomAppCode.BinNumber, 3)));
				// A bin with no records that is also not in the existing list goes to the
				// number-of-fruit prompt; any other bin returns to BrowseBin, whose constructor
				// draws itself.
				if (binStats[0].RecordCount == 0 && binArrayPos == -1) {
					Prompts.EnterNumberOfFruit newLotScreen = new Prompts.EnterNumberOfFruit();
					newLotScreen.Show();
				} else {
					MenuController.Setup(new BrowseBin());
				}
			} else if (aKeyCode == KeyCode.Right) {
				Close();
				MenuController.Setup(new EditFruit());
				MenuController.Draw();
			}
		}
		
		private void Draw() {
			// Lot path of the fruit inside the bin's folder: backslash, bin name, backslash, FRUIT
			// plus the zero-padded fruit number.
			string source = "\\" + CustomAppCode.BinPrefix + Core.Utils.StringUtils.ZeroPadString(CustomAppCode.BinNumber, 3) + "\\FRUIT" + Core.Utils.StringUtils.ZeroPadString(CustomAppCode.FruitNumber, 3);
			fruitStats = new Core.Utils.LotUtils.LotStats[Core.Environment.CurrentApp.Models.Length + 1];
			// Bounded by binStats.Length, which equals fruitStats.Length because both are sized
			// Models.Length + 1.
			for (int x = 0; x < binStats.Length; x++) {
				fruitStats[x] = Core.Utils.LotUtils.GetStats(Core.Utils.LotUtils.GetFullLotPath(source), x, false);
			}
			
			// Order of checks: a running measurement wins, then a fruit listed in BinEmptyFruit,
			// then a bin below its target count, else the complete view.
			if (CustomAppCode.Measuring) {
				DrawMeasuring();
			}
				
			else if (Array.IndexOf(CustomAppCode.BinEmptyFruit, CustomAppCode.FruitNumber) != -1) {
				DrawFruitEmpty();
			} else if (binStats[0].RecordCount < CustomAppCode.BinTargetFruitCount) {
				DrawIncomplete();
			} else {
				DrawComplete();
			}
			// The Draw* helpers only write the buffer; this single update pushes the finished
			// frame to the screen.
			Display.Update(Display.Buffer);
		}
		
		/// <summary>
		/// Right panel shows the fruit number and "Empty"; the left panel repeats the bin summary
		/// drawn by the other views.
		/// </summary>
		private void DrawFruitEmpty() {
			DrawingUtils.ClearScreenBuffer(true);
			SmallFont.DrawString("Fruit " + CustomAppCode.FruitNumber, 150, 10, false);
			LargeFont.DrawString("Empty", 150, 40, false);
			
			// One-pixel vertical line at x=133 that splits the left bin panel from the right fruit
			// panel.
			DrawingUtils.DrawRectangle(133, 0, 1, 240, false, DrawingUtils.PixelColor.Black);

			SmallFont.DrawString(FontUtils.AddEllipseToBeginningOfString(FontUtils.FontSize.Small, CustomAppCode.BinPrefix + Core.Utils.StringUtils.ZeroPadString(CustomAppCode.BinNumber, 3), 125), 5, 10, false);
			TinyFont.DrawString("Fruit " + binStats[0].RecordCount + " of " + CustomAppCode.BinTargetFruitCount, 5, 40, false);
			// Casting to float avoids integer division, which would give 0 for any partial bin. 12
			// records of a 40-fruit target fill 0.3 of the bar.
			Utils.DrawingUtils.DrawProgressRect(5, 60, 120, 12, ((float)binStats[0].RecordCount / (float)CustomAppCode.BinTargetFruitCount), DrawingUtils.PixelColor.Black);
			
			// Outline drawn over the same rectangle as the fill.
			DrawingUtils.DrawRectangle(5, 60, 120, 12, false, DrawingUtils.PixelColor.Black);
		
			// Scrollbar total is the target count and its position is target - (FruitNumber - 1).
			// With a target of 40, fruit 1 gives 40 and fruit 40 gives 1.
			DrawingUtils.DrawVerticalScrollbar((float)CustomAppCode.BinTargetFruitCount, (float) (CustomAppCode.BinTargetFruitCount - (CustomAppCode.FruitNumber - 1)));
			
		}

		/// <summary>
		/// Draws up to three rows at x=310, each a fruit average (fruitStats[k+1]) above the
		/// PredictionName of Models[k]. Model 0 is drawn without a length check, so at least one
		/// model must exist.
		/// </summary>
		private void DrawFruitPredictions() {
			const int labelYOffset = 20;
			const int leftMargin = 310;
			const int modelNameVerticalOffset = 7;
			const int rowDistance = 65;
			int baseRow = 55;
			const int modelLabelOffset = 7;
			
			// With baseRow 55 the value sits at y=35 and its label at 55+7-20 = 42, x=317.
			LargeFont.DrawString(Core.Utils.StringUtils.Format(fruitStats[1].Avg, 1), leftMargin, baseRow - 20, false, true);
			SmallFont.DrawString(Core.Environment.CurrentApp.Models[0].PredictionName, leftMargin+modelLabelOffset, baseRow + modelNameVerticalOffset - labelYOffset, false);
			baseRow+= rowDistance;
			if (Core.Environment.CurrentApp.Models.Length > 1) {
			LargeFont.DrawString(Core.Utils.StringUtils.Format(fruitStats[2].Avg, 1), leftMargin, baseRow - 20, false, true);
			SmallFont.DrawString(Core.Environment.CurrentApp.Models[1].PredictionName, leftMargin + modelLabelOffset, baseRow + modelNameVerticalOffset - labelYOffset, false);
			}
			// baseRow advances even when the second row is skipped, so the third row always lands
			// at baseRow 185.
			baseRow+= rowDistance;
			if (Core.Environment.CurrentApp.Models.Length > 2) {
				LargeFont.DrawString(Core.Utils.StringUtils.Format(fruitStats[3].Avg, 1), leftMargin, baseRow - 20, false, true);
				SmallFont.DrawString(Core.Environment.CurrentApp.Models[2].PredictionName, leftMargin + modelLabelOffset, baseRow + modelNameVerticalOffset - labelYOffset, false);
			}
		}		
		
		/// <summary>
		/// Same layout as the incomplete view, plus bin averages per model in the left panel at
		/// y=90, 120 and 150.
		/// </summary>
		private void DrawComplete() {
			
			DrawingUtils.ClearScreenBuffer(true);
			
			SmallFont.DrawString("Fruit " + CustomAppCode.FruitNumber, 150, 10, false);
				
			DrawFruitPredictions();
			
			DrawingUtils.DrawRectangle(133, 0, 1, 240, false, DrawingUtils.PixelColor.Black);

			SmallFont.DrawString(FontUtils.AddEllipseToBeginningOfString(FontUtils.FontSize.Small, CustomAppCode.BinPrefix + Core.Utils.StringUtils.ZeroPadString(CustomAppCode.BinNumber, 3), 125), 5, 10, false);
			TinyFont.DrawString("Fruit " + binStats[0].RecordCount + " of " + CustomAppCode.BinTargetFruitCount, 5, 40, false);
			Utils.DrawingUtils.DrawProgressRect(5, 60, 120, 12, ((float)binStats[0].RecordCount / (float)CustomAppCode.BinTargetFruitCount), DrawingUtils.PixelColor.Black);
			
			DrawingUtils.DrawRectangle(5, 60, 120, 12, false, DrawingUtils.PixelColor.Black);
			// Bin average for Models[0], formatted to one decimal; the next two lines add
			// Models[1] and Models[2] only when they exist.
			SmallFont.DrawString(Core.Utils.StringUtils.Format(binStats[1].Avg, 1), 60, 90, false, true);
			if (Core.Environment.CurrentApp.Models.Length > 1) SmallFont.DrawString(Core.Utils.StringUtils.Format(binStats[2].Avg, 1), 60, 120, false, true);
			if (Core.Environment.CurrentApp.Models.Length > 2) {
				SmallFont.DrawString(Core.Utils.StringUtils.Format(binStats[3].Avg, 1), 60, 150, false, true);
			}
			// Labels at x=65 and three pixels below each value row, so they line up with the
			// averages drawn at x=60.
			TinyFont.DrawString(Core.Environment.CurrentApp.Models[0].PredictionName, 65, 93, false, false);
			if (Core.Environment.CurrentApp.Models.Length > 1) TinyFont.DrawString(Core.Environment.CurrentApp.Models[1].PredictionName, 65, 123, false, false);
			if (Core.Environment.CurrentApp.Models.Length > 2) {
				TinyFont.DrawString(Core.Environment.CurrentApp.Models[2].PredictionName, 65, 153, false, false);
			}
			DrawingUtils.DrawVerticalScrollbar((float)CustomAppCode.BinTargetFruitCount, (float) (CustomAppCode.BinTargetFruitCount - (CustomAppCode.FruitNumber - 1)));
			
		}

		/// <summary>
		/// Shown while CustomAppCode.Measuring is set. It has no scrollbar and no prediction rows.
		/// </summary>
		private void DrawMeasuring() {
			DrawingUtils.ClearScreenBuffer(true);
			
			SmallFont.DrawString("Fruit " + CustomAppCode.FruitNumber, 150, 10, false);
			LargeFont.DrawString("Wait...", 150, 45, false);

			// The fraction is fixed at 0.05, so this bar stays the same short length on every
			// redraw.
			Utils.DrawingUtils.DrawProgressRect(165, 115, 175, 5, 0.05f, DrawingUtils.PixelColor.Black);
			DrawingUtils.DrawRectangle(133, 0, 1, 240, false, DrawingUtils.PixelColor.Black);

			SmallFont.DrawString(FontUtils.AddEllipseToBeginningOfString(FontUtils.FontSize.Small, CustomAppCode.BinPrefix + Core.Utils.StringUtils.ZeroPadString(CustomAppCode.BinNumber, 3), 125), 5, 10, false);
			TinyFont.DrawString("Fruit " + binStats[0].RecordCount + " of " + CustomAppCode.BinTargetFruitCount, 5, 40, false);
			Utils.DrawingUtils.DrawProgressRect(5, 60, 120, 12, ((float)binStats[0].RecordCount / (float)CustomAppCode.BinTargetFruitCount), DrawingUtils.PixelColor.Black);
			DrawingUtils.DrawRectangle(5, 60, 120, 12, false, DrawingUtils.PixelColor.Black);
		}
		
		/// <summary>
		/// Used while the bin has fewer records than its target. It shows the same fruit
		/// predictions as the complete view, without the bin averages.
		/// </summary>
		private void DrawIncomplete() {
			DrawingUtils.ClearScreenBuffer(true);
			
			SmallFont.DrawString("Fruit " + CustomAppCode.FruitNumber, 150, 10, false);
			DrawFruitPredictions();
			DrawingUtils.DrawRectangle(133, 0, 1, 240, false, DrawingUtils.PixelColor.Black);

			SmallFont.DrawString(FontUtils.AddEllipseToBeginningOfString(FontUtils.FontSize.Small, CustomAppCode.BinPrefix + Core.Utils.StringUtils.ZeroPadString(CustomAppCode.BinNumber, 3), 125), 5, 10, false);
			TinyFont.DrawString("Fruit " + binStats[0].RecordCount + " of " + CustomAppCode.BinTargetFruitCount, 5, 40, false);
			Utils.DrawingUtils.DrawProgressRect(5, 60, 120, 12, ((float)binStats[0].RecordCount / (float)CustomAppCode.BinTargetFruitCount), DrawingUtils.PixelColor.Black);
			
			DrawingUtils.DrawRectangle(5, 60, 120, 12, false, DrawingUtils.PixelColor.Black);
			DrawingUtils.DrawVerticalScrollbar((float)CustomAppCode.BinTargetFruitCount, (float) (CustomAppCode.BinTargetFruitCount - (CustomAppCode.FruitNumber - 1)));
		}
	}
	
	/// <summary>
	/// Steps through ExistingBins and shows the current bin's record count, a per-model
	/// Avg/SD/Min/Max table and a maturity share.
	/// </summary>
	internal class BrowseBin : UserDrawnMenu, IMenu {
		
		private Core.Utils.LotUtils.LotStats[] binStats;
		/// <summary>
		/// Index of the current bin in ExistingBins, used for the Up and Down limits and the
		/// scrollbar.
		/// </summary>
		private int binPos;
		// The running app's warning model and maturity criteria (the SDK app keeps its own).
		private static int WarningModelOrdinal { get { return Core.Environment.CurrentApp is SDKAppCode ? SDKAppCode.BinWarningModelOrdinal : CustomAppCode.BinWarningModelOrdinal; } }
		private static float MaturityCriteria { get { return Core.Environment.CurrentApp is SDKAppCode ? SDKAppCode.MaturityCriteria : CustomAppCode.MaturityCriteria; } }
		
		/// <summary>
		/// Stats are reloaded from the bin lot on every draw because Up and Down change
		/// CustomAppCode.Bin.
		/// </summary>
		private void Draw() {
			binStats = new Core.Utils.LotUtils.LotStats[Core.Environment.CurrentApp.Models.Length + 1];
			for (int x = 0; x < binStats.Length; x++) {
				binStats[x] = Core.Utils.LotUtils.GetStats(Core.Utils.LotUtils.GetFullLotPath(CustomAppCode.Bin), x, false);
			}
			
			DrawStats();
			Display.Update(Display.Buffer);
		}
		
		private void DrawStats() {
			DrawingUtils.ClearScreenBuffer(true);
			
			SmallFont.DrawString(CustomAppCode.BinPrefix + Core.Utils.StringUtils.ZeroPadString(CustomAppCode.BinNumber, 3), 5, 10, false);
			TinyFont.DrawString("Fruit " + binStats[0].RecordCount + " of " + CustomAppCode.BinTargetFruitCount, 5, 40, false);
			Utils.DrawingUtils.DrawProgressRect(5, 60, 375, 12, ((float)binStats[0].RecordCount / (float)CustomAppCode.BinTargetFruitCount), DrawingUtils.PixelColor.Black);
			DrawingUtils.DrawRectangle(5, 60, 370, 12, false, DrawingUtils.PixelColor.Black);
			// An empty bin shows only "Empty" and skips both the table and the maturity line.
			if (binStats[0].RecordCount == 0) {
				LargeFont.DrawString("Empty", 5, 85, false);
			} else {
				// Row 0 of stats is cols itself, and rows[0] is blank, so the first printed row is
				// the column header.
				string[] cols = new string[] { "Avg", "SD", "Min", "Max" };
				string[] rows;
				string[][] stats;
				// More than two models gives three rows (models beyond the third are not shown),
				// exactly one gives one row, and any other count gives two rows.
				if (Core.Environment.CurrentApp.Models.Length > 2) {
					rows = new string[] { "", Core.Environment.CurrentApp.Models[0].PredictionName, Core.Environment.CurrentApp.Models[1].PredictionName, Core.Environment.CurrentApp.Models[2].PredictionName };
					stats = new string[][] { cols, new string[] { Core.Utils.StringUtils.Format(binStats[1].Avg, 1), Core.Utils.StringUtils.Format(binStats[1].SD, 2), Core.Utils.StringUtils.Format(binStats[1].Min, 1), Core.Utils.StringUtils.Format(binStats[1].Max, 1) }, new string[] { Core.Utils.StringUtils.Format(binStats[2].Avg, 1), Core.Utils.StringUtils.Format(binStats[2].SD, 2), Core.Utils.StringUtils.Format(binStats[2].Min, 1), Core.Utils.StringUtils.Format(binStats[2].Max, 1) }, new string[] { Core.Utils.StringUtils.Format(binStats[3].Avg, 1), Core.Utils.StringUtils.Format(binStats[3].SD, 2), Core.Utils.StringUtils.Format(binStats[3].Min, 1), Core.Utils.StringUtils.Format(binStats[3].Max, 1) } };
				} else if (Core.Environment.CurrentApp.Models.Length == 1) {
					rows = new string[] { "", Core.Environment.CurrentApp.Models[0].PredictionName };
					stats = new string[][] { cols, new string[] { Core.Utils.StringUtils.Format(binStats[1].Avg, 1), Core.Utils.StringUtils.Format(binStats[1].SD, 2), Core.Utils.StringUtils.Format(binStats[1].Min, 1), Core.Utils.StringUtils.Format(binStats[1].Max, 1) } };
				} else {
					rows = new string[] { "", Core.Environment.CurrentApp.Models[0].PredictionName, Core.Environment.CurrentApp.Models[1].PredictionName };
					stats = new string[][] { cols, new string[] { Core.Utils.StringUtils.Format(binStats[1].Avg, 1), Core.Utils.StringUtils.Format(binStats[1].SD, 2), Core.Utils.StringUtils.Format(binStats[1].Min, 1), Core.Utils.StringUtils.Format(binStats[1].Max, 1) }, new string[] { Core.Utils.StringUtils.Format(binStats[2].Avg, 1), Core.Utils.StringUtils.Format(binStats[2].SD, 2), Core.Utils.StringUtils.Format(binStats[2].Min, 1), Core.Utils.StringUtils.Format(binStats[2].Max, 1) } };
				}
				
				// Rows are 30 px apart from y=85. col starts at 90 and gains 72 before each cell,
				// so cells fall at x = 162, 234, 306 and 378.
				int row = 85;
				int col = 5;
				for (int r = 0; r < rows.Length; r++) {
					SmallFont.DrawString(rows[r], 80, row, false, true);
					col = 90;
					for (int c = 0; c < cols.Length; c++) {
						col += 72;
						SmallFont.DrawString(stats[r][c], col, row, false, true);
					}
					row += 30;
					col = 5;
				}
				
				// Counts predictions of the warning model strictly above MaturityCriteria. The
				// stats index is offset by one like the rest of the array.
				float matureCount = 0;
				int predictionCount = binStats[WarningModelOrdinal + 1].Predictions.Length;
				foreach (float prediction in binStats[WarningModelOrdinal + 1].Predictions) {
					if (prediction > MaturityCriteria) {
						matureCount++;
					}
				}
				// matureCount is a float, so the division keeps its fraction: 9 mature of 12
				// prints 75.
				TinyFont.DrawString(Core.Utils.StringUtils.Format(matureCount / predictionCount * 100f, 0) + "% of fruit > " + Core.Utils.StringUtils.Format(MaturityCriteria, 1) + " " + Core.Environment.CurrentApp.Models[WarningModelOrdinal].Name, 10, 220, false);
			}
			// Total is the number of existing bins and the position is count - binPos, so the
			// first bin gives the full count.
			DrawingUtils.DrawVerticalScrollbar((float)CustomAppCode.ExistingBins.Length, (float) (CustomAppCode.ExistingBins.Length - binPos));
		}
		
		public BrowseBin() {
			binPos = Array.IndexOf(CustomAppCode.ExistingBins, CustomAppCode.Bin);
			Draw();
		}
		
		/// <summary>
		/// Up and Down move only within ExistingBins and do nothing at either end. Each move sets
		/// CustomAppCode.Bin and loads that bin's data for the running app type before redrawing.
		/// </summary>
		public void OnKeyDown(int aKeyCode, DateTime aTimestamp) {
			if (aKeyCode == KeyCode.Up) {
				if (binPos > 0) {
					binPos--;
					CustomAppCode.Bin = CustomAppCode.ExistingBins[binPos];
					if (Core.Environment.CurrentApp is SDKAppCode) SDKAppCode.LoadBinAppData(); else CustomAppCode.LoadBinAppData();
					Draw();
				}
			} else if (aKeyCode == KeyCode.Down) {
				if (binPos < CustomAppCode.ExistingBins.Length - 1) {
					binPos++;
					CustomAppCode.Bin = CustomAppCode.ExistingBins[binPos];
					if (Core.Environment.CurrentApp is SDKAppCode) SDKAppCode.LoadBinAppData(); else CustomAppCode.LoadBinAppData();
					Draw();
				}
			} else if (aKeyCode == KeyCode.Left) {
				Close();
				MenuController.Setup(new SelectBin());
				MenuController.Draw();
			} else if (aKeyCode == KeyCode.Right) {
				Close();
				// Browsing a bin always starts at fruit 1.
				CustomAppCode.FruitNumber = 1;
				MenuController.Setup(new BrowseFruit());
			}
		}
		
		
	}
	
	/// <summary>
	/// Enabled/Disabled switch for the "Data Server" part of ArchiveAction that keeps any
	/// "FruitMaps.com" part. The values written are "None", "Data Server", "FruitMaps.com" and
	/// "FruitMaps.com and Data Server".
	/// </summary>
	internal class DataServerUploadMenu : ExtendedMenuBaseClass {
		
		/// <summary>
		/// Static, so the cursor position is remembered across instances. OnLeft saves the item and
		/// resets the page, and OnRight saves both.
		/// </summary>
		private static int DefaultVisibleItem = 1;
		private static int DefaultPage = 0;
		
		public DataServerUploadMenu() {
			CurrentSelectedVisibleItem = DefaultVisibleItem;
			CurrentPage = DefaultPage;
			// Overwritten just below. The selection is set from the current setting instead: 1
			// when Data Server is present and 2 otherwise, matching the order of allItems.
			CurrentSelectedItem = (DefaultPage * 8) + DefaultVisibleItem;
			F75XApp app = (F75XApp) Core.Environment.CurrentApp;
			if (app.Options.ArchiveAction.IndexOf("Data Server") > -1) {
				CurrentSelectedItem = 1;
			} else {
				CurrentSelectedItem = 2;
			}
			allItems = new string[]{"Enabled","Disabled"};
		}
		
		public override void OnLeft(string aCurrentMenuItemText) {
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = 0;
			MenuController.Setup(new DataServerMenu());
			MenuController.Draw();
		}
		
		public override void OnRight(string aCurrentMenuItemText) {
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = CurrentPage;
			if (aCurrentMenuItemText == "Disabled") {
				// Message shown while settings are written; the DataServerMenu drawn afterwards
				// replaces it.
				Core.Screens.GenericMessage.DrawCentered("Processing...");
				F75XApp app = (F75XApp) Core.Environment.CurrentApp;
				// "FruitMaps.com and Data Server" becomes "FruitMaps.com", and "Data Server"
				// becomes "None".
				app.Options.ArchiveAction = app.Options.ArchiveAction.IndexOf("FruitMaps.com") > -1 ? "FruitMaps.com" : "None";
				// Stored under the app name plus ".Options.ArchiveAction"; Save follows each
				// Write.
				Core.Utils.Settings.Write(app.Name + ".Options.ArchiveAction", app.Options.ArchiveAction);
				Core.Utils.Settings.Save();
				MenuController.Setup(new DataServerMenu());
				MenuController.Draw();
			} else if (aCurrentMenuItemText == "Enabled") {
				Core.Screens.GenericMessage.DrawCentered("Processing...");
				F75XApp app = (F75XApp) Core.Environment.CurrentApp;
				app.Options.ArchiveAction = app.Options.ArchiveAction.IndexOf("FruitMaps.com") > -1 ? "FruitMaps.com and Data Server" : "Data Server";
				Core.Utils.Settings.Write(app.Name + ".Options.ArchiveAction", app.Options.ArchiveAction);
				Core.Utils.Settings.Save();
				MenuController.Setup(new DataServerMenu());
				MenuController.Draw();
			}
		}
		
	}
	
	/// <summary>
	/// Mirror of DataServerUploadMenu for the "FruitMaps.com" part of ArchiveAction, keeping any
	/// "Data Server" part.
	/// </summary>
	internal class FruitMapsUploadMenu : ExtendedMenuBaseClass {
		
		private static int DefaultVisibleItem = 1;
		private static int DefaultPage = 0;
		
		public FruitMapsUploadMenu() {
			CurrentSelectedVisibleItem = DefaultVisibleItem;
			CurrentPage = DefaultPage;
			CurrentSelectedItem = (DefaultPage * 8) + DefaultVisibleItem;
			F75XApp app = (F75XApp) Core.Environment.CurrentApp;
			// Matching the substring "FruitMaps" covers both "FruitMaps.com" and "FruitMaps.com
			// and Data Server".
			if (app.Options.ArchiveAction.IndexOf("FruitMaps") > -1) {
				CurrentSelectedItem = 1;
			} else {
				CurrentSelectedItem = 2;
			}
			allItems = new string[]{"Enabled","Disabled"};
		}
		
		public override void OnLeft(string aCurrentMenuItemText) {
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = 0;
			MenuController.Setup(new FruitMapsMenu());
			MenuController.Draw();
		}
		
		public override void OnRight(string aCurrentMenuItemText) {
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = CurrentPage;
			if (aCurrentMenuItemText == "Disabled") {
				Core.Screens.GenericMessage.DrawCentered("Processing...");
				F75XApp app = (F75XApp) Core.Environment.CurrentApp;
				// "FruitMaps.com and Data Server" becomes "Data Server", and "FruitMaps.com"
				// becomes "None".
				app.Options.ArchiveAction = app.Options.ArchiveAction.IndexOf("Data Server") > -1 ? "Data Server" : "None";
				Core.Utils.Settings.Write(app.Name + ".Options.ArchiveAction", app.Options.ArchiveAction);
				Core.Utils.Settings.Save();
				MenuController.Setup(new FruitMapsMenu());
				MenuController.Draw();
			} else if (aCurrentMenuItemText == "Enabled") {
				Core.Screens.GenericMessage.DrawCentered("Processing...");
				F75XApp app = (F75XApp) Core.Environment.CurrentApp;
				app.Options.ArchiveAction = app.Options.ArchiveAction.IndexOf("Data Server") > -1 ? "FruitMaps.com and Data Server" : "FruitMaps.com";
				Core.Utils.Settings.Write(app.Name + ".Options.ArchiveAction", app.Options.ArchiveAction);
				Core.Utils.Settings.Save();
				MenuController.Setup(new FruitMapsMenu());
				MenuController.Draw();
			}
		}
		
	}
	
	/// <summary>
	/// Lists each model by PredictionName and edits its BiasCorrectionIntercept through a numeric
	/// text input.
	/// </summary>
	internal class MeasurementOffsetsMenu : ExtendedMenuBaseClass {
		
		private static int DefaultVisibleItem = 1;
		private static int DefaultPage = 0;
		/// <summary>
		/// Carries the chosen model from OnRight to the input callback, which runs after this menu
		/// has been replaced.
		/// </summary>
		public static int ModelIndex = 0;
		
		public MeasurementOffsetsMenu() {
			CurrentSelectedVisibleItem = DefaultVisibleItem;
			CurrentPage = DefaultPage;
			CurrentSelectedItem = (DefaultPage * 8) + DefaultVisibleItem;
			F75XApp app = (F75XApp) Core.Environment.CurrentApp;
			allItems = new string[app.Models.Length];
			for (int x = 0; x < app.Models.Length; x++) {
				allItems[x] = app.Models[x].PredictionName;
			}
		}
		
		public override void OnLeft(string aCurrentMenuItemText) {
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = 0;
			// Returns to VarietyOptionsMenu for CustomAppCode and to AppOptionsMenu for any other
			// app.
			MenuController.Setup(Core.Environment.CurrentApp is CustomAppCode ? (IMenu) new VarietyOptionsMenu() : new AppOptionsMenu());
			MenuController.Draw();
		}
		
		public override void OnRight(string aCurrentMenuItemText) {
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = CurrentPage;
			string modelName = "";
			// Picks the first model whose PredictionName equals the selected text. If none
			// matches, ModelIndex keeps its previous value and modelName stays empty.
			for (int x = 0; x < Core.Environment.CurrentApp.Models.Length; x++) {
				if (Core.Environment.CurrentApp.Models[x].PredictionName == aCurrentMenuItemText) {
					ModelIndex = x;
					modelName = Core.Environment.CurrentApp.Models[x].Name;
					break;
				}
			}
			TextPromptValue.ValueChanged inputEvent = new TextPromptValue.ValueChanged(InputDialogValueChanged);
			TextPromptValue tpv = new TextPromptValue(inputEvent);
			tpv.Type = TextPromptValueType.Decimal_2;
			// Allows only digits, '.' and '-'. The field is pre-filled with the current intercept
			// at two decimals.
			GenericTextInput ti = new GenericTextInput("0123456789.-".ToCharArray(), "Enter the measurement offset to use\nfor " + CustomAppCode.Variety + " " + modelName +" values.", Core.Utils.StringUtils.Format(Core.Environment.CurrentApp.Models[ModelIndex].BiasCorrectionIntercept, 2).ToCharArray(), tpv, (IMenu) null, (IMenu) null, true);
			MenuController.Setup(ti);
			ti.Draw(GenericDataInput.TextPromptDataType.Numeric);
		}
		
		/// <summary>
		/// A null value returns to a fresh offsets menu without saving. The cast succeeds only for
		/// a boxed double; anything else throws, is caught, and returns false without changing the
		/// screen.
		/// </summary>
		private bool InputDialogValueChanged(object value) {
			if (value == null) {
				MenuController.Setup(new MeasurementOffsetsMenu());
				MenuController.Draw();
				return false;
			}
			float val = 0;
			try {
				val = (float) ((double) value);
			} catch {
				return false;
			}
			// Sets the live model value first, then persists it under the same value so later
			// reads of the setting match.
			Core.Environment.CurrentApp.Models[ModelIndex].BiasCorrectionIntercept = val;
			// The settings key combines app, variety (the Kiwi app's only) and model name, as each
			// app reads it, so each variety stores its own offset for each model.
			Core.Utils.Settings.Write(Core.Environment.CurrentApp.Name + (Core.Environment.CurrentApp is CustomAppCode ? "." + CustomAppCode.Variety : "") + "." + Core.Environment.CurrentApp.Models[ModelIndex].Name + ".BiasCorrectionIntercept", Core.Environment.CurrentApp.Models[ModelIndex].BiasCorrectionIntercept);
			// Save runs after Write so the new offset is persisted before the menu reopens.
			Core.Utils.Settings.Save();
			MenuController.Setup(new MeasurementOffsetsMenu());
			MenuController.Draw();
			return true;
		}
		
	}
}
