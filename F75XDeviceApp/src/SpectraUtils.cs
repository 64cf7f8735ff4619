/*
 * Turns one instrument measurement into a processed spectrum and resamples it onto a model's
 * wavelength grid. SetRawSpectra fills the shared RawSpectra buffer in three in-place stages:
 * reflectance from light and dark readings, absorbance as log10(1/R), then a Savitzky-Golay second
 * derivative. LinearInterpolation maps the 256-pixel detector onto model wavelengths using a
 * calibration polynomial. SetSpectrometerWavelengths caches that polynomial's coefficients, pixel
 * centres, edges and widths in static fields. All state is static, so callers share one buffer and
 * one calibration, and SetRawSpectra must run before LinearInterpolation for the model to see
 * current data.
 */
using System;
using Common;

namespace F75XDeviceApp {
    public static class SpectraUtils {
        /// <summary>
        /// Working buffer shared by every stage: after SetRawSpectra it holds the second-derivative
        /// spectrum, not raw counts.
        /// </summary>
        public static float[] RawSpectra = new float[0];
        /// <summary>
        /// Scratch output for the filter, kept between calls and reallocated only when the spectrum
        /// length changes.
        /// </summary>
        private static float[] smoothedDerivativeAbsorbanceSpectra = new float[0];

        /// <summary>
        /// Calibration coefficients mapping pixel index to wavelength; these defaults give 300 at
        /// pixel 0 and 300 + 3.3 × 255 = 1141.5 at pixel 255 until a measurement replaces them.
        /// </summary>
        public static float C0 = 300;
        public static float C1 = 3.3f;
        public static float C2 = 0;
        public static float C3 = 0;
        public static float C4 = 0;
        public static float C5 = 0;

        /// <summary>
        /// Per-pixel tables filled by SetSpectrometerWavelengths: each pixel's upper and lower
        /// boundary wavelength, and their difference.
        /// </summary>
        private static float[] rightEdges = new float[256];
        private static float[] leftEdges = new float[256];
        private static float[] pixelSizes = new float[256];

        /// <summary>
        /// Null until the first calibration, and that null is what forces the first table build.
        /// </summary>
        public static float[] SpectrometerWavelengths = null;

        public static void SetRawSpectra(AppMeasurement newMeasurement) {
            // The array is replaced only when the sensor count differs, so repeated measurements
            // from one device reuse it.
            if (RawSpectra.Length != newMeasurement.SpectrometerSensorCount) {
                RawSpectra = null;
                RawSpectra = new float[newMeasurement.SpectrometerSensorCount];
            }

            // reflectance: spectrum = (reading - dark_reading) / (reference - dark_reference)
            SetReflectanceSpecra(newMeasurement);
            // Each stage reads RawSpectra as the previous one left it, so this order cannot
            // change.
            SetAbsorbanceSpectra(newMeasurement);
            SetSavGol2DSpectra(newMeasurement);
        }

        public static void LinearInterpolation(Model aModel, AppMeasurement aMeasurement) {
            SetSpectrometerWavelengths(aMeasurement);

            if (aModel.Spectra.Length != aModel.Wavelengths.Length) {
                aModel.Spectra = new float[aModel.Wavelengths.Length];
            }

            MathUtils.LinearSlopeNoStats lsns;
            float[] pixelWavelengths = new float[0];
            float[] pixelValues = new float[0];
            // Bin width comes from the first two model wavelengths only, so the grid needs at
            // least two evenly spaced points; 1 nm spacing gives a half-width of 0.5.
            float modelSmallestPixel = aModel.Wavelengths[1] - aModel.Wavelengths[0];
            float modelSmallestPixelHalf = modelSmallestPixel / 2f;
            float waveStart = 0;
            float waveEnd = 0;
            int startPixel = 0;
            int endPixel = 0;
            int numPixels = 0;
            float modelWavelength = 0f;

            for (int modelPixel = 0; modelPixel < aModel.Wavelengths.Length; modelPixel++) {
                modelWavelength = aModel.Wavelengths[modelPixel];

                waveStart = modelWavelength - modelSmallestPixelHalf;
                waveEnd = modelWavelength + modelSmallestPixelHalf;

                // The search resumes just before the previous window's end instead of at pixel 0,
                // which relies on model wavelengths ascending.
                startPixel = Math.Max(0, endPixel - 2);
                for (int p = startPixel; p < SpectrometerWavelengths.Length - 1; p++) {
                    if (leftEdges[p] >= waveStart || rightEdges[p] >= waveStart) {
                        startPixel = p;
                        break;
                    }
                }
                // If no right edge reaches waveEnd, endPixel stays at startPixel + 1, so a window
                // always spans at least two pixels.
                endPixel = startPixel + 1;
                for (int p = endPixel; p < SpectrometerWavelengths.Length - 1; p++) {
                    if (rightEdges[p] >= waveEnd) {
                        endPixel = (ushort)p;
                        break;
                    }
                }

                // With default calibration and model wavelength 333 (window 332.5–333.5), pixel 10
                // (right edge 334.65) starts and pixel 11 (right edge 337.95) ends, giving two
                // pixels.
                numPixels = endPixel - startPixel + 1;

                if (pixelWavelengths.Length != numPixels) {
                    pixelWavelengths = new float[numPixels];
                    pixelValues = new float[numPixels];
                }

                if (numPixels >= 1) {
                    for (int p = 0; p < numPixels; p++) {
                        pixelWavelengths[p] = SpectrometerWavelengths[startPixel + p];
                    }

                    for (int p = 0; p < numPixels; p++) {
                        // Dividing by pixel width gives a value per wavelength unit, so pixels of
                        // different widths can be fitted together.
                        pixelValues[p] = RawSpectra[startPixel + p] / pixelSizes[startPixel + p];
                    }

                    lsns = MathUtils.LinearRegressionNoStats(pixelWavelengths, pixelValues);
                    // The fitted line is evaluated at the model wavelength and scaled by the model
                    // bin width to give the amount falling in that bin.
                    aModel.Spectra[modelPixel] = (lsns.Slope * modelWavelength + lsns.Intercept) * modelSmallestPixel;
                } else {
                    aModel.Spectra[modelPixel] = (RawSpectra[startPixel] / pixelSizes[startPixel]) * (pixelSizes[startPixel] / (modelSmallestPixel));
                }
            }
        }

        /// <summary>
        /// Converts reflectance in place to absorbance, log10(1/R).
        /// </summary>
        public static void SetAbsorbanceSpectra(AppMeasurement aMeasurement) {
            float r = 0f;
            for (int i = 0; i < RawSpectra.Length; i++) {
                r = RawSpectra[i];
                // Zero reflectance is left as 0 rather than taking the log of infinity.
                if (r != 0) {
                    RawSpectra[i] = (float) Math.Log10(1f / r);
                }
            }
        }

        public static void SetReflectanceSpecra(AppMeasurement aMeasurement) {
            for (int i = 0; i < RawSpectra.Length; i++) {
                // Specimen and reference signals are each dark-corrected and divided by their own
                // integration time, so readings taken with different exposures compare as rates.
                RawSpectra[i] = ((aMeasurement.LightSpecimenSpectra[i] - aMeasurement.DarkSpecimenSpectra[i]) / aMeasurement.SampleIntegrationTime) / ((aMeasurement.LightReferenceSpectra[i] - aMeasurement.DarkReferenceSpectra[i]) / aMeasurement.ReferenceIntegrationTime);
            }
        }

        public static void SetSavGol2DSpectra(AppMeasurement aMeasurement) {
            if (smoothedDerivativeAbsorbanceSpectra.Length != RawSpectra.Length) {
                smoothedDerivativeAbsorbanceSpectra = new float[RawSpectra.Length];
            } else {
                // Clearing matters because the filter loop adds into each element with +=.
                Array.Clear(smoothedDerivativeAbsorbanceSpectra, 0, smoothedDerivativeAbsorbanceSpectra.Length);
            }

            // savitzky-golay filter window 9, order = 2, second derivative.
            float[] savGolWindow = new float[] {
                0.030303031f,
                0.007575758f,
               -0.008658009f,
               -0.018398268f,
               -0.021645023f,
               -0.018398268f,
               -0.008658009f,
                0.007575758f,
                0.030303031f
            };

            // zero out starting pixels
            for (int i = 0; i < 0 + 4; i++) {
                // The nine-point window needs four neighbours on each side, so the first and last
                // four outputs are set to 0; the spectrum needs at least four values for these
                // writes.
                smoothedDerivativeAbsorbanceSpectra[i] = 0;
            }

            // apply savitzky-golay filter
            for (int i = 0 + 4; i < smoothedDerivativeAbsorbanceSpectra.Length - 4; i++) {
                smoothedDerivativeAbsorbanceSpectra[i] += (
                    RawSpectra[i-4] * savGolWindow[0] +
                    RawSpectra[i-3] * savGolWindow[1] +
                    RawSpectra[i-2] * savGolWindow[2] +
                    RawSpectra[i-1] * savGolWindow[3] +
                    RawSpectra[i  ] * savGolWindow[4] +
                    RawSpectra[i+1] * savGolWindow[5] +
                    RawSpectra[i+2] * savGolWindow[6] +
                    RawSpectra[i+3] * savGolWindow[7] +
                    RawSpectra[i+4] * savGolWindow[8]
                );
            }

            // zero out ending pixels
            for (int i = smoothedDerivativeAbsorbanceSpectra.Length - 4; i < smoothedDerivativeAbsorbanceSpectra.Length; i++) {
                smoothedDerivativeAbsorbanceSpectra[i] = 0;
            }

            for (int i = 0; i < smoothedDerivativeAbsorbanceSpectra.Length; i++) {
                smoothedDerivativeAbsorbanceSpectra[i] = smoothedDerivativeAbsorbanceSpectra[i];

                // Non-finite results become 0; a NaN absorbance, such as log10 of a negative
                // reflectance, spreads through the window to up to four neighbours, which are
                // zeroed here too.
                if (
                    Double.IsInfinity(   smoothedDerivativeAbsorbanceSpectra[i]) ||
                    Double.IsNaN(        smoothedDerivativeAbsorbanceSpectra[i]) ||
                    Double.IsNegativeInfinity(smoothedDerivativeAbsorbanceSpectra[i]) ||
                    Double.IsPositiveInfinity(smoothedDerivativeAbsorbanceSpectra[i])
                ) {
                    smoothedDerivativeAbsorbanceSpectra[i] = 0f;
                }
            }

            // Overwrites the absorbance in RawSpectra with the derivative, which is what
            // LinearInterpolation later reads.
            Array.Copy(smoothedDerivativeAbsorbanceSpectra, RawSpectra, RawSpectra.Length);
        }

        private static float sizeOfPixel(int aPixel) {
            return rightEdges[aPixel] - leftEdges[aPixel];
        }

        private static float pixelWavelength(float aPixel) {
            // When C4 + C5 sums to zero a cubic in the zero-based pixel index is used; otherwise a
            // fifth-order polynomial in the one-based index (pixel + 1).
            if (C5 + C4 == 0) {
                return (float)(C0 + (C1 * aPixel) + (C2 * Math.Pow(aPixel, 2)) + (C3 * Math.Pow(aPixel, 3)));
            } else {
                return (float) (
                    C0 +
                    (C1 * (aPixel + 1)) +
                    (C2 * Math.Pow(aPixel + 1, 2)) +
                    (C3 * Math.Pow(aPixel + 1, 3)) +
                    (C4 * Math.Pow(aPixel + 1, 4)) +
                    (C5 * Math.Pow(aPixel + 1, 5))
                );
            }
        }

        private static float rightEdgeOfPixel(int aPixel) {
            // Edges are the calibration evaluated half a pixel either side of the centre; for
            // pixel 10 with defaults that is 331.35 and 334.65, width 3.3.
            return pixelWavelength(aPixel + .5f);
        }

        private static float leftEdgeOfPixel(int aPixel) {
            return pixelWavelength(aPixel - .5f);
        }

        /// <summary>
        /// Rebuilds the wavelength, edge and width tables only when none exist yet or any
        /// coefficient differs from the measurement's.
        /// </summary>
        public static void SetSpectrometerWavelengths(AppMeasurement newMeasurement) {
            // don't reset spectrometer wavelengths unless the interpolation parameters have changed
            if (SpectrometerWavelengths == null ||
                C0 != newMeasurement.WavelengthInterpolationC0 ||
                C1 != newMeasurement.WavelengthInterpolationC1 ||
                C2 != newMeasurement.WavelengthInterpolationC2 ||
                C3 != newMeasurement.WavelengthInterpolationC3 ||
                C4 != newMeasurement.WavelengthInterpolationC4 ||
                C5 != newMeasurement.WavelengthInterpolationC5
            ) {
                C0 = newMeasurement.WavelengthInterpolationC0;
                C1 = newMeasurement.WavelengthInterpolationC1;
                C2 = newMeasurement.WavelengthInterpolationC2;
                C3 = newMeasurement.WavelengthInterpolationC3;
                C4 = newMeasurement.WavelengthInterpolationC4;
                C5 = newMeasurement.WavelengthInterpolationC5;

                if (SpectrometerWavelengths == null) {
                    SpectrometerWavelengths = new float[256];
                }

                // All 256 entries are refilled from the newly stored coefficients, so the tables
                // always match C0–C5.
                for (int i = 0; i < 256; i++) {
                    SpectrometerWavelengths[i] = pixelWavelength(i);
                    leftEdges[i] = leftEdgeOfPixel(i);
                    rightEdges[i] = rightEdgeOfPixel(i);
                    pixelSizes[i] = sizeOfPixel(i);
                }
            }
        }
    }
}
