/*
 * Model whose SetPrediction casts the measurement to AppMeasurement and sets PredictionValue from
 * System.Random.NextDouble, a value in [0, 1).
 */
using System;
using Common.Math;
using F75XDeviceApp;
using Microsoft.SPOT;

public class UserDefinedModel : F75XDeviceApp.AppBuilderModel
{
    public override void SetPrediction(Common.Measurement aMeasurement)
    {
        AppMeasurement lMeasurement = (AppMeasurement)aMeasurement;
        System.Random random = new System.Random();
        PredictionValue = (float) random.NextDouble();
    }
}
