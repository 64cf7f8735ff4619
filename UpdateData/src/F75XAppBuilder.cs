using System;
using System.Reflection;
using Common;
using F75XDeviceApp;
using UpdateData;

namespace DeviceDataLibraryV2
{
    /// <summary>
    /// The desktop side of the device app: the app whose generated code (its identity and models)
    /// carries the app ID of the app folder's Overview.xml, and its measurements read from
    /// .f750dat bytes, so that the models build their spectra and predictions with the code the
    /// device runs.
    /// </summary>
    public static class F75XAppBuilder
    {
        private static F75XApp mApp = null;

        // One app for the run, so the models handed out are always the same instances.
        private static F75XApp App
        {
            get
            {
                if (mApp == null || mApp.ID != Program.CurrentAppID)
                {
                    mApp = null;
                    foreach (Type type in typeof(F75XApp).Assembly.GetTypes())
                    {
                        MethodInfo init = type.Name == "GeneratedCode" ? type.GetMethod("Init", new Type[] { typeof(F75XApp) }) : null;
                        if (init != null)
                        {
                            // The chemometrics apps (SDK and Kiwi) run the generated code on themselves.
                            F75XApp app = new ChemometricsApp();
                            init.Invoke(null, new object[] { app });
                            if (app.ID == Program.CurrentAppID)
                            {
                                mApp = app;
                                break;
                            }
                        }
                    }
                    if (mApp == null)
                    {
                        throw new InvalidOperationException("The device app has no generated code for app " + Program.CurrentAppID);
                    }
                }
                return mApp;
            }
        }

        public static object[] GetModels()
        {
            return App.Models;
        }

        public static dynamic GetModelsDynamic()
        {
            return App.Models;
        }

        public static Measurement CreateMeasurement()
        {
            return App.CreateMeasurement();
        }

        /// <summary>
        /// Reads a measurement file's bytes with the device's reader and gives it the app's models
        /// to build their spectra from. Throws when the bytes are not a readable measurement.
        /// </summary>
        public static Measurement BuildModelSpectra(byte[] aData, string aFilename)
        {
            Measurement measurement = App.CreateMeasurement();
            measurement.FromBytes(aData);
            measurement.Filename = aFilename;
            measurement.Models = App.Models;
            return measurement;
        }

        /// <summary>
        /// Makes aModel the one model of the measurement.
        /// </summary>
        public static void SetModel(Measurement aMeasurement, Model aModel)
        {
            aMeasurement.Models = new Model[] { aModel };
        }
    }
}
