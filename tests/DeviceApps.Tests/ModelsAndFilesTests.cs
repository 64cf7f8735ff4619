/*
 * Unit checks of the device-side measurement and model types, without booting the firmware. One
 * test round-trips an AppMeasurement through ToStream and FromBytes, including how over-long tags
 * are cut. Another expects FromBytes to reject a truncated file. The last two compute a PLSModel
 * and an ANNModel prediction from hand-set spectra and weights and compare them with values worked
 * out in comments.
 */
using System;
using System.IO;
using F75XDeviceApp;
using Xunit;

namespace DeviceApps.Tests
{
    public class ModelsAndFilesTests
    {
        [Fact]
        public void MeasurementFileReadsBackWhatWasWritten()
        {
            AppMeasurement m = new AppMeasurement();
            m.DeviceID = "F751-0042";
            m.FirmwareVersion = "v1.2.3 build 4";
            m.Timestamp = new DateTime(2026, 3, 4, 5, 6, 7);
            m.TextFileStartPos = 120;
            m.TextFileEndPos = 188;
            m.Lot = "\\BIN001\\FRUIT002\\SIDE001";
            m.Tags = "#User1";
            m.LightReferenceSpectra = new float[] { 1.5f, 2.5f };
            m.DarkSpecimenSpectra = new float[] { -3f };
            m.WavelengthInterpolationC5 = 1.4e-9f;
            m.SampleIntegrationTime = 12.5f;
            m.ReferenceScansToAverage = 8;
            m.PredictionNames = new string[] { "Brix", "DM" };
            m.PredictionValues = new float[] { 12.25f, 17.5f };
            m.UserDefinedValues = new string[] { "a" };
            m.Latitude = -37.5f;
            m.GPSSatellites = 7;
            MemoryStream ms = new MemoryStream();
            m.ToStream(ms);

            AppMeasurement r = new AppMeasurement();
            r.FromBytes(ms.ToArray());

            // FromBytes reports format version 16 for what ToStream wrote.
            Assert.Equal(16, r.BinaryFormatVersion);
            // MeasurementID was not set here, so this only checks that the ID the object held
            // reads back unchanged.
            Assert.Equal(m.MeasurementID, r.MeasurementID);
            // 120L and 188L appear because the offsets read back as long; a boxed int would not
            // equal them.
            Assert.Equal(new object[] { m.DeviceID, m.FirmwareVersion, m.Timestamp, 120L, 188L, m.Lot, m.Tags },
                         new object[] { r.DeviceID, r.FirmwareVersion, r.Timestamp, r.TextFileStartPos, r.TextFileEndPos, r.Lot, r.Tags });
            Assert.Equal(m.LightReferenceSpectra, r.LightReferenceSpectra);
            Assert.Equal(m.DarkSpecimenSpectra, r.DarkSpecimenSpectra);
            // LightSpecimenSpectra was never set, and it reads back as an empty array.
            Assert.Empty(r.LightSpecimenSpectra);
            Assert.Equal(m.WavelengthInterpolationC5, r.WavelengthInterpolationC5);
            Assert.Equal(12.5f, r.SampleIntegrationTime);
            Assert.Equal(8, r.ReferenceScansToAverage);
            Assert.Equal(m.PredictionNames, r.PredictionNames);
            Assert.Equal(m.PredictionValues, r.PredictionValues);
            Assert.Equal(m.UserDefinedValues, r.UserDefinedValues);
            // GPSSatellites reads back as a byte.
            Assert.Equal(new object[] { -37.5f, (byte)7 }, new object[] { r.Latitude, r.GPSSatellites });

            // tags longer than their one-byte length can tell are cut at 255 bytes, between characters
            m.Tags = new string('\u00e9', 200);
            ms = new MemoryStream();
            m.ToStream(ms);
            r = new AppMeasurement();
            r.FromBytes(ms.ToArray());
            // The other fields checked alongside still read correctly after the cut tags.
            Assert.Equal(new object[] { new string('\u00e9', 127), m.Lot, -37.5f }, new object[] { r.Tags, r.Lot, r.Latitude });
        }

        [Fact]
        public void TruncatedMeasurementFileIsRejected()
        {
            MemoryStream ms = new MemoryStream();
            new AppMeasurement().ToStream(ms);
            // These are the first 20 bytes of a default measurement. ThrowsAny also accepts
            // IOException subclasses such as EndOfStreamException.
            byte[] cut = new byte[20];
            Array.Copy(ms.ToArray(), cut, cut.Length);
            Assert.ThrowsAny<IOException>(() => new AppMeasurement().FromBytes(cut));
        }

        [Fact]
        public void PLSPredictsInterceptPlusSpectraTimesCoefficientsThenBias()
        {
            PLSModel pls = new PLSModel();
            pls.Spectra = new float[] { 1f, 2f, 3f };
            pls.RegressionCoefficients = new float[] { 0.5f, -1f, 2f };
            pls.Intercept = 10f;
            pls.BiasCorrectionSlope = 2f;
            pls.BiasCorrectionIntercept = -1f;
            pls.SetPrediction(new AppMeasurement());
            // (10 + 0.5 - 2 + 6) * 2 - 1
            Assert.Equal(28f, pls.PredictionValue, 4);

            // Coefficients that do not match the spectra leave only the intercept.
            pls.RegressionCoefficients = new float[] { 1f };
            pls.BiasCorrectionSlope = 1f;
            pls.BiasCorrectionIntercept = 0f;
            pls.SetPrediction(new AppMeasurement());
            // One coefficient against three spectrum values adds nothing. With slope 1 and
            // intercept 0, the prediction is just 10.
            Assert.Equal(10f, pls.PredictionValue, 4);
        }

        [Fact]
        public void ANNPredictsLogisticNeuronsTimesCoefficientsPlusOutputBias()
        {
            ANNModel ann = new ANNModel();
            ann.Spectra = new float[] { 1f, 2f };
            // One float[] per neuron, each holding one weight per spectrum value.
            ann.WavelengthNeurons = new object[] { new float[] { 1f, -0.5f }, new float[] { 0.25f, 0.25f } };
            ann.NeuronBiases = new float[] { 0f, 1f };
            ann.NeuronCoefficients = new float[] { 4f, -2f };
            ann.OutputBias = 3f;
            ann.SetPrediction(new AppMeasurement());
            // neuron 1: 1 - 1 + 0 = 0 -> 0.5 * 4; neuron 2: 0.75 + 1 -> sigmoid(1.75) * -2
            double expected = 2 + (1 / (1 + Math.Exp(-1.75))) * -2 + 3;
            // The comparison is to four decimal places.
            Assert.Equal(expected, ann.PredictionValue, 4);
        }
    }
}
