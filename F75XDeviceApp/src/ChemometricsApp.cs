/*
 * ChemometricsApp extends F75XApp to draw lot summaries and single measurements on the device
 * screen, to fill each measurement's prediction arrays from the configured Models, and to write
 * tab-separated text export rows. Both display methods choose a layout from the number of models:
 * up to two are shown side by side in large digits, up to four as small-font rows, and more as two
 * tiny-font columns that stop after 13 models. SetPredictions fills PredictionNames and
 * PredictionValues with one entry per model, in Models order, and the display and export code
 * reads those arrays by the same index. SaveMeasurement can draw the measurement in a "Saving..."
 * state, then hands it to the base save, then can open the saved file through UI.Utils.
 */
using System;
using Core.Hardware;
using System.IO;
using Microsoft.SPOT;
using Core.Utils;

namespace F75XDeviceApp
{
    public class ChemometricsApp : F75XApp
    {
        // can be set to false by a derived class
        protected bool DisplayMeasurementWhileSaving = true;
        /// <summary>
        /// When true, SaveMeasurement calls UI.Utils.ShowMeasurement with the saved measurement's
        /// Filename once the base save returns.
        /// </summary>
        public bool DisplayMeasurementAfterSaving = true;

        public ChemometricsApp() : base()
        {
        }
        
        public override void Init()
        {
            base.Init();
        }

        public override void SaveOptions()
        {
            base.SaveOptions();
        }

        public override void LoadOptions()
        {
            base.LoadOptions();
        }

        public override void ShowNotes()
        {
        }

        /// <summary>
        /// Stats index 0 supplies the lot's RecordCount, and index i + 1 supplies each model's Avg
        /// and SD. So model 0 reads GetStats(path, 1), and the file is scanned once more for every
        /// model drawn.
        /// </summary>
        public override void DisplayLot(string aFullLotPath, int aCurrentLotNo, int aTotalLotCount)
        {
            LotUtils.LotStats ThisLotData = LotUtils.GetStats(aFullLotPath, 0, false);

            bool blackOnWhite = false;

            // The screen is cleared to the opposite of the drawing color, so text drawn with blackOnWhite
            // stands out against it.
            Core.Utils.DrawingUtils.ClearScreenBuffer(!blackOnWhite);

            // The header shows the parent of the lot's relative path. When that parent is empty,
            // meaning the lot sits at the top level, it shows "\" instead.
            string lotName = LotUtils.GetParentLot(LotUtils.GetRelativeLotPath(aFullLotPath));
            if (lotName == "")
                lotName = "\\";
            string lotDescription = Path.GetFileName(aFullLotPath);

            LargeFont.DrawString(lotDescription, 5, 20, blackOnWhite);

            SmallFont.DrawString(lotName, 7, 5, blackOnWhite); // lot row

            TinyFont.DrawString(ThisLotData.RecordCount.ToString() + " Measurements in lot", 10, 85, blackOnWhite);


            lotName = FontUtils.AddEllipseToEndOfString(FontUtils.FontSize.Small, lotName, 380);
            lotDescription = FontUtils.AddEllipseToEndOfString(FontUtils.FontSize.Large, lotDescription, 380);



            // The branches pick a layout by model count. With zero models the first branch runs
            // and no model rows are drawn, but the header and record count still appear.
            if (Models.Length <= 2)
            {
                // These are the x positions for model 0 and model 1. The mean value starts 3
                // pixels left of its label.
                int[] labelLeft = { 15, 200 };
                int[] meanLeft = { 12, 197 };

                for (int i = 0; i < Models.Length; i++)
                {
                    LotUtils.LotStats ModelStats = LotUtils.GetStats(aFullLotPath, i + 1, false);

                    string ThisLotMeanText = StringUtils.Format(ModelStats.Avg, 1);
                    string ThisLotSD = StringUtils.Format(ModelStats.SD, 1);
                    string ThisLotPredType = Models[i].PredictionName;

                    LargeFont.DrawString(ThisLotMeanText, meanLeft[i], 142, blackOnWhite);

                    SmallFont.DrawString("SD: " + ThisLotSD, labelLeft[i], 205, blackOnWhite);
                    SmallFont.DrawString("Avg " + ThisLotPredType, labelLeft[i], 124, blackOnWhite);
                }

            }
            else if (Models.Length <= 4)
            {
                TinyFont.DrawString("Avg", 235, 112, blackOnWhite);
                TinyFont.DrawString("SD", 315, 112, blackOnWhite);
                for (int i = 0; i < Models.Length; i++)
                {
                    LotUtils.LotStats ModelStats = LotUtils.GetStats(aFullLotPath, i + 1, false);

                    string ThisLotMeanText = StringUtils.Format(ModelStats.Avg, 1);
                    string ThisLotSD = StringUtils.Format(ModelStats.SD, 1);
                    string ThisLotPredType = Models[i].PredictionName;

                    // Rows are 27 pixels apart, so model 0 sits at y = 128 and model 3 at y = 209.
                    SmallFont.DrawString(ThisLotPredType, 12, 128 + 27 * i, blackOnWhite);
                    SmallFont.DrawString(ThisLotMeanText, 235, 128 + 27 * i, blackOnWhite);
                    SmallFont.DrawString(ThisLotSD, 315, 128 + 27 * i, blackOnWhite);
                }
            }
            else if (Models.Length > 4)
            {
                TinyFont.DrawString("Avg", 104, 115, blackOnWhite);
                TinyFont.DrawString("SD", 154, 115, blackOnWhite);
                // The left column holds at most six models, with rows 18 pixels apart from y =
                // 132. The sixth row (i = 5) lands at y = 222.
                for (int i = 0; i < (Models.Length > 6 ? 6 : Models.Length); i++)
                {
                    LotUtils.LotStats ModelStats = LotUtils.GetStats(aFullLotPath, i + 1, false);

                    string meanText = StringUtils.Format(ModelStats.Avg, 1);
                    string sdText = StringUtils.Format(ModelStats.SD, 1);
                    string predType = Models[i].PredictionName;

                    TinyFont.DrawString(predType, 12, 132 + 18 * i, blackOnWhite);
                    TinyFont.DrawString(meanText, 104, 132 + 18 * i, blackOnWhite);
                    TinyFont.DrawString(sdText, 154, 132 + 18 * i, blackOnWhite);
                }

                // The right column only gets its own Avg/SD headings when a seventh model exists.
                if (Models.Length > 6)
                {
                    TinyFont.DrawString("Avg", 297, 115, blackOnWhite);
                    TinyFont.DrawString("SD", 347, 115, blackOnWhite);
                }

                // Models 6 through 12 use row i - 6, so model 6 lines up with model 0 at y = 132.
                // Any model past the 13th is not drawn. Names here are cut with an ellipsis to 85
                // pixels so they fit before the Avg column at x = 297.
                for (int i = 6; i < (Models.Length > 13 ? 13 : Models.Length); i++)
                {
                    LotUtils.LotStats ModelStats = LotUtils.GetStats(aFullLotPath, i + 1, false);

                    string meanText = StringUtils.Format(ModelStats.Avg, 1);
                    string sdText = StringUtils.Format(ModelStats.SD, 1);
                    string predType = FontUtils.AddEllipseToEndOfString(FontUtils.FontSize.Tiny, Models[i].PredictionName, 85);

                    TinyFont.DrawString(predType, 205, 132 + 18 * (i - 6), blackOnWhite);
                    TinyFont.DrawString(meanText, 297, 132 + 18 * (i - 6), blackOnWhite);
                    TinyFont.DrawString(sdText, 347, 132 + 18 * (i - 6), blackOnWhite);
                }
            }

            // This is the right edge used to right-align the counter with a 5-pixel margin. A text
            // 40 pixels wide is drawn at x = 391 - 45 = 346.
            float width = 391;

            // The "n of m" counter appears only when a total is known. The scrollbar is drawn
            // either way.
            if (aTotalLotCount > 0)
            {
                string TotalText = aCurrentLotNo + " of " + aTotalLotCount;
                int chrWidth = FontUtils.MeasureString(FontUtils.FontSize.Tiny, TotalText);
                TinyFont.DrawString(TotalText, (int)(width - (chrWidth + 5)), 5, blackOnWhite);
            }
            DrawingUtils.DrawVerticalScrollbar(aTotalLotCount, aCurrentLotNo, false);

            // Nothing reaches the screen until the finished buffer is pushed here.
            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
        }

        /// <summary>
        /// The whole file is read into memory and deserialized into a new AppMeasurement. The lot
        /// shown comes from the file's directory, not from the Lot field stored in the measurement.
        /// </summary>
        public override void DisplayMeasurement(string aMeasurementFile, int aRecordNumber, int aRecordCount)
        {
            AppMeasurement Meas = new AppMeasurement();
            Meas.FromStream(new MemoryStream(File.ReadAllBytes(aMeasurementFile)));
            DisplayMeasurement(Meas, LotUtils.GetRelativeLotPath(Path.GetDirectoryName(aMeasurementFile)), aRecordNumber, aRecordCount);
        }

        /// <summary>
        /// SaveMeasurement calls this overload directly with the in-memory measurement, so no file
        /// read is needed.
        /// </summary>
        public void DisplayMeasurement(AppMeasurement measurement, string aRelativeLot, int aRecordNumber, int aRecordCount)
        {
            bool blackOnWhite = true;

            Core.Utils.DrawingUtils.ClearScreenBuffer(!blackOnWhite);

            // The lot row is drawn black on white (true) regardless of blackOnWhite.
            SmallFont.DrawString(ref Core.Hardware.Display.Buffer, LotUtils.GetRelativeLotPath(aRelativeLot), 7, 5, true); // lot row

            float width = 391;

            // Zero for both the record number and the count is the signal SaveMeasurement sends.
            // It shows "Saving..." at a fixed x of 336 instead of a counter.
            if (aRecordNumber == 0 && aRecordCount == 0)
            {
                TinyFont.DrawString("Saving...", (int)(width - 55), 5, blackOnWhite);
            }
            else
            {
                string wherestring = aRecordNumber + " of " + aRecordCount;
                int chrWidth = FontUtils.MeasureString(FontUtils.FontSize.Tiny, wherestring);
                TinyFont.DrawString(wherestring, (int)(width - (chrWidth + 5)), 5, blackOnWhite);
            }
            TinyFont.DrawString("Measured: " + (measurement.Timestamp.ToString("MM/dd/yyyy HH:mm:ss")), 7, 37, blackOnWhite);

            string loc = "";
            // A position of exactly 0,0 counts as having no location. Otherwise longitude is
            // printed before latitude, each with 5 decimals, and the fix status comes from
            // GPSFixQuality.
            if (measurement.Longitude != 0 || measurement.Latitude != 0)
                loc = StringUtils.Format(measurement.Longitude, 5) + ", " + StringUtils.Format(measurement.Latitude, 5) + " " + ((measurement.GPSFixQuality > 0) ? "(GPS Fix)" : "(No GPS Fix)");
            else loc = "Unknown (No GPS Fix)";
            TinyFont.DrawString("Location: " + loc, 7, 57, blackOnWhite);
            TinyFont.DrawString("Tags: " + FontUtils.AddEllipseToEndOfString(FontUtils.FontSize.Tiny, measurement.Tags, 320), 7, 77, blackOnWhite);

            if (Models.Length <= 2)
            {
                int[] labelLeft = { 15, 200 };
                int[] meanLeft = { 12, 197 };
                for (int i = 0; i < Models.Length && i < measurement.PredictionValues.Length; i++)
                {
                    // PredictionNames and PredictionValues are indexed by the current Models, and
                    // only the entries the measurement holds are drawn. Older files saved with
                    // fewer models show just their own predictions.
                    SmallFont.DrawString(measurement.PredictionNames[i], labelLeft[i], 124, blackOnWhite);
                    // Display precision comes from the current model at the same index, not from
                    // the measurement.
                    LargeFont.DrawString(StringUtils.Format(measurement.PredictionValues[i], Models[i].DisplayFormatDecimalPrecision), meanLeft[i], 142, blackOnWhite);
                }
            }
            else if (Models.Length <= 4)
            {
                // Unlike the lot view, this layout shows only each prediction value at x = 235,
                // with no SD column.
                for (int i = 0; i < Models.Length && i < measurement.PredictionValues.Length; i++)
                {
                    string MeasPredType = measurement.PredictionNames[i];
                    SmallFont.DrawString(MeasPredType, 12, 128 + 27 * i, blackOnWhite);
                    SmallFont.DrawString(StringUtils.Format(measurement.PredictionValues[i], Models[i].DisplayFormatDecimalPrecision), 235, 128 + 27 * i, blackOnWhite);
                }
            }
            else if (Models.Length > 4)
            {
                for (int i = 0; i < (Models.Length > 6 ? 6 : Models.Length) && i < measurement.PredictionValues.Length; i++)
                {
                    string MeasPredType = measurement.PredictionNames[i];
                    TinyFont.DrawString(MeasPredType, 12, 132 + 18 * i, blackOnWhite);
                    TinyFont.DrawString(StringUtils.Format(measurement.PredictionValues[i], Models[i].DisplayFormatDecimalPrecision), 104, 132 + 18 * i, blackOnWhite);
                }

                // The second column starts at model 6 and stops at 13 models or at the
                // measurement's value count, whichever is lower.
                for (int i = 6; i < (Models.Length > 13 ? 13 : Models.Length) && i < measurement.PredictionValues.Length; i++)
                {
                    string MeasPredType = measurement.PredictionNames[i];
                    TinyFont.DrawString(MeasPredType, 205, 132 + 18 * (i - 6), blackOnWhite);
                    TinyFont.DrawString(StringUtils.Format(measurement.PredictionValues[i], Models[i].DisplayFormatDecimalPrecision), 297, 132 + 18 * (i - 6), blackOnWhite);
                }
            }

            // Unlike DisplayLot, the scrollbar appears only when there is more than one record, so
            // the 0-of-0 saving view has none.
            if (aRecordCount > 1)
            {
                DrawingUtils.DrawVerticalScrollbar(aRecordCount, aRecordNumber, false);
            }

            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
        }

        public override bool CollectRawSpectra(Common.Measurement aMeasurement)
        {
            return base.CollectRawSpectra(aMeasurement);
        }

        public override void SaveMeasurement(Common.Measurement aMeasurement)
        {
            // The cast throws if the base class passes a measurement that is not an
            // AppMeasurement.
            AppMeasurement measurement = (AppMeasurement)aMeasurement;
            if(DisplayMeasurementWhileSaving)
                DisplayMeasurement(measurement, aMeasurement.Lot, 0, 0);
            base.SaveMeasurement(measurement);
            if (DisplayMeasurementAfterSaving)
                UI.Utils.ShowMeasurement(measurement.Filename);
        }

        public override void SetPredictions(AppMeasurement aMeasurement)
        {
            // Both arrays are replaced and sized to the current Models, so index i always matches
            // Models[i] for the export and display code.
            aMeasurement.PredictionNames = new string[Models.Length];
            aMeasurement.PredictionValues = new float[Models.Length];

            for (int i = 0; i < Models.Length; ++i)
            {
                Common.Model Model = Models[i];
                // SetPrediction must run before PredictionName and PredictionValue are read,
                // because both values are copied from the model right after this call.
                Model.SetPrediction(aMeasurement);

                aMeasurement.PredictionNames[i] = Model.PredictionName;
                aMeasurement.PredictionValues[i] = Model.PredictionValue;
            }
        }

        public override void WriteTextFileHeader(Common.Measurement aMeasurement, TextWriter tr)
        {
            // One header column is written per model, using Model.Name rather than PredictionName,
            // in the same order as the entry rows.
            tr.Write("Measurement ID\tDevice ID\tLot");
            for (int i = 0; i < Models.Length; i++)
            {
                tr.Write("\t" + Models[i].Name);
            }

            // Rows end with CRLF whatever the platform's default newline is.
            tr.Write("\r\n");
        }

        public override void WriteTextFileEntry(Common.Measurement aMeasurement, TextWriter tr)
        {
            AppMeasurement Meas = (AppMeasurement)aMeasurement;
            tr.Write(Meas.MeasurementID + "\t" + Meas.DeviceID + "\t" + Meas.Lot);
            // This loop expects PredictionValues to hold at least Models.Length entries, which
            // SetPredictions provides when the same models are loaded.
            for (int i = 0; i < Models.Length; i++)
            {
                // Export precision uses TextOutputDecimalPrecision, which is separate from the
                // on-screen DisplayFormatDecimalPrecision.
                tr.Write("\t" + StringUtils.Format(Meas.PredictionValues[i], Models[i].TextOutputDecimalPrecision));
            }

            tr.Write("\r\n");
        }
    }
}
