/*
 * Serializes a spectrometer measurement to and from a binary stream, extending the base
 * Measurement layout with calibration coefficients, four spectra, capture settings, predicted
 * constituents, tags, lot, user values and GPS data. ToStream calls the base writer first and then
 * appends fields in a fixed order. FromStream reads the base part, copies the rest of the stream
 * into the static buffer and walks it with a shared position in exactly that order. Any field
 * added to one method must be added at the same place in the other, or every later field is read
 * from the wrong offset.
 */
using System;
using System.IO;
using Common;
using Core;
using Core.Utils;

namespace F75XDeviceApp
{    
	public class AppMeasurement : Measurement
	{
		/// <summary>
		/// Scan counts and integration times are written and read in the middle of the record,
		/// after the four spectra and before SpectrometerZero.
		/// </summary>
		public int SpecimenScansToAverage = 1;
		public int ReferenceScansToAverage = 1;
		public float ReferenceIntegrationTime;
		public float SampleIntegrationTime;
		/// <summary>
		/// Each spectrum array starts empty so that ToStream can write a zero count without a null
		/// check.
		/// </summary>
		public float[] LightReferenceSpectra = new float[0];
		public float[] DarkReferenceSpectra = new float[0];
		public float[] LightSpecimenSpectra = new float[0];
		public float[] DarkSpecimenSpectra = new float[0];
		public float WavelengthInterpolationC0;
		public float WavelengthInterpolationC1;
		public float WavelengthInterpolationC2;
		public float WavelengthInterpolationC3;
		public float WavelengthInterpolationC4;
		public float WavelengthInterpolationC5;
		public float SpectrometerZero;
		/// <summary>
		/// SpectrometerSensorCount is neither written nor read, so a deserialized instance keeps
		/// 256 whatever the sender held.
		/// </summary>
		public int SpectrometerSensorCount = 256;
		
		/// <summary>
		/// Names and values are stored as two independently counted arrays, and nothing here checks
		/// that their lengths match.
		/// </summary>
		public string[] PredictionNames = new string[0];
		public float[] PredictionValues = new float[0];		
		
		public float Longitude;
		public float Latitude;
		public byte GPSFixQuality;
		public byte GPSSatellites;
		
		public string[] UserDefinedValues = new string[0];

		public AppMeasurement()
		{
		}


		public override void ToStream(Stream aStream)
		{
			// The version is set before base.ToStream runs, so any use of BinaryFormatVersion
			// there sees 16.
			BinaryFormatVersion = 16;

			base.ToStream(aStream);

			//spectrometer capture parameters
			byte[] data = BitUtils.GetFloatBytes(WavelengthInterpolationC0);
			aStream.Write(data, 0, data.Length);
			data = BitUtils.GetFloatBytes(WavelengthInterpolationC1);
			aStream.Write(data, 0, data.Length);
			data = BitUtils.GetFloatBytes(WavelengthInterpolationC2);
			aStream.Write(data, 0, data.Length);
			data = BitUtils.GetFloatBytes(WavelengthInterpolationC3);
			aStream.Write(data, 0, data.Length);
			data = BitUtils.GetFloatBytes(WavelengthInterpolationC4);
			aStream.Write(data, 0, data.Length);
			data = BitUtils.GetFloatBytes(WavelengthInterpolationC5);
			aStream.Write(data, 0, data.Length);

			// Each array is written as an int count followed by that many 4-byte floats, which is
			// the shape ReadCount and the loops in FromStream expect.
			data = BitUtils.GetBytes(LightReferenceSpectra.Length);
			aStream.Write(data, 0, data.Length);

			foreach (float value in LightReferenceSpectra)
			{
				data = BitUtils.GetFloatBytes(value);
				aStream.Write(data, 0, data.Length);
			}

			data = BitUtils.GetBytes(DarkReferenceSpectra.Length);
			aStream.Write(data, 0, data.Length);

			foreach (float value in DarkReferenceSpectra)
			{
				data = BitUtils.GetFloatBytes(value);
				aStream.Write(data, 0, data.Length);
			}

			data = BitUtils.GetBytes(LightSpecimenSpectra.Length);
			aStream.Write(data, 0, data.Length);

			foreach (float value in LightSpecimenSpectra)
			{
				data = BitUtils.GetFloatBytes(value);
				aStream.Write(data, 0, data.Length);
			}

			data = BitUtils.GetBytes(DarkSpecimenSpectra.Length);
			aStream.Write(data, 0, data.Length);

			foreach (float value in DarkSpecimenSpectra)
			{
				data = BitUtils.GetFloatBytes(value);
				aStream.Write(data, 0, data.Length);
			}

			data = BitUtils.GetFloatBytes(ReferenceIntegrationTime);
			aStream.Write(data, 0, data.Length);
			data = BitUtils.GetFloatBytes(SampleIntegrationTime);
			aStream.Write(data, 0, data.Length);

			data = BitUtils.GetBytes(ReferenceScansToAverage);
			aStream.Write(data, 0, data.Length);
			data = BitUtils.GetBytes(SpecimenScansToAverage);
			aStream.Write(data, 0, data.Length);

			data = BitUtils.GetFloatBytes(SpectrometerZero);
			aStream.Write(data, 0, data.Length);

			// predicted constituents
			data = BitUtils.GetBytes(PredictionNames.Length);
			aStream.Write(data, 0, data.Length);

			foreach(string PredictionName in PredictionNames)
			{
				// Each name is written as a single length byte followed by its UTF-8 bytes.
				data = System.Text.Encoding.UTF8.GetBytes(PredictionName);
				aStream.WriteByte((byte)data.Length);
				aStream.Write(data, 0, data.Length);
			}

			data = BitUtils.GetBytes(PredictionValues.Length);
			aStream.Write(data, 0, data.Length);

			foreach(Single f in PredictionValues)
			{
				data = BitUtils.GetFloatBytes(f);
				aStream.Write(data, 0, data.Length);
			}			

			//tags and lot
			WriteShortString(aStream, Tags);
			WriteShortString(aStream, Lot);

			//user defined values
			data = BitUtils.GetBytes(UserDefinedValues.Length);
			aStream.Write(data, 0, data.Length);

			foreach(string UserDefinedValue in UserDefinedValues)
			{
				WriteShortString(aStream, UserDefinedValue);
			}

			//GPS values from device
			data = BitUtils.GetFloatBytes(Longitude);
			aStream.Write(data, 0, data.Length);
			data = BitUtils.GetFloatBytes(Latitude);			
			aStream.Write(data, 0, data.Length);
			// The two GPS bytes come last, and FromStream reads them by direct indexing.
			aStream.WriteByte(GPSFixQuality);
			aStream.WriteByte(GPSSatellites);

			aStream.Flush();
		}

		/// <summary>
		/// Writes a string as UTF-8 with a single-byte length prefix, keeping at most 255 bytes
		/// and never splitting a multi-byte character.
		/// </summary>
		private static void WriteShortString(Stream aStream, string aValue)
		{
			// A null aValue makes Encoding.GetBytes throw, while an empty string writes a single
			// zero length byte.
			byte[] data = System.Text.Encoding.UTF8.GetBytes(aValue);
			int length = Math.Min(data.Length, 255);
			// If the cut at 255 lands on a UTF-8 continuation byte (10xxxxxx), the length backs up
			// to that character's lead byte. For a 300-byte string where data[255] is a
			// continuation byte and data[254] is a lead byte, length becomes 254 and bytes 0 to
			// 253 are written.
			while (length > 0 && length < data.Length && (data[length] & 0xC0) == 0x80)
				length--;
			aStream.WriteByte((byte)length);
			aStream.Write(data, 0, length);
		}
		/// <summary>
		/// The static buffer is shared by all instances and is replaced on every FromStream call.
		/// </summary>
		static byte[] buffer = new byte[8096];

		private static int ReadCount(byte[] aBuffer, ref int aPos, int aItemSize)
		{
			int count = BitUtils.ToInt32(aBuffer, ref aPos);
			// A count is rejected when it is negative or needs more bytes than remain. For
			// example, with 100 bytes left and 4-byte items, the largest accepted count is 25.
			// Strings use an item size of 1 because each one takes at least its length byte.
			if (count < 0 || count > (aBuffer.Length - aPos) / aItemSize)
				throw new IOException("Invalid element count");
			return count;
		}
		public override void FromBytes(byte[] aData)
		{
			// A MemoryStream supports Length and Position, which FromStream needs to size its
			// buffer.
			FromStream(new MemoryStream(aData));
		}
		public override void FromStream(Stream aStream)
		{
			base.FromStream(aStream);

			// The buffer holds only the bytes after the base part, so pos starts at 0 at the first
			// coefficient.
			buffer = new byte[aStream.Length - aStream.Position];
			aStream.Read(buffer, 0, buffer.Length);

			int pos = 0;

			WavelengthInterpolationC0 = BitUtils.ToFloat(buffer, ref pos);
			WavelengthInterpolationC1 = BitUtils.ToFloat(buffer, ref pos);
			WavelengthInterpolationC2 = BitUtils.ToFloat(buffer, ref pos);
			WavelengthInterpolationC3 = BitUtils.ToFloat(buffer, ref pos);
			WavelengthInterpolationC4 = BitUtils.ToFloat(buffer, ref pos);
			WavelengthInterpolationC5 = BitUtils.ToFloat(buffer, ref pos);

			LightReferenceSpectra = new float[ReadCount(buffer, ref pos, 4)];
			for (int i = 0; i < LightReferenceSpectra.Length; i++)
			{
				LightReferenceSpectra[i] = BitUtils.ToFloat(buffer, ref pos);
			}

			DarkReferenceSpectra = new float[ReadCount(buffer, ref pos, 4)];
			for (int i = 0; i < DarkReferenceSpectra.Length; i++)
			{
				DarkReferenceSpectra[i] = BitUtils.ToFloat(buffer, ref pos);
			}


			LightSpecimenSpectra = new float[ReadCount(buffer, ref pos, 4)];
			for (int i = 0; i < LightSpecimenSpectra.Length; i++)
			{
				LightSpecimenSpectra[i] = BitUtils.ToFloat(buffer, ref pos);
			}

			DarkSpecimenSpectra = new float[ReadCount(buffer, ref pos, 4)];
			for (int i = 0; i < DarkSpecimenSpectra.Length; i++)
			{
				DarkSpecimenSpectra[i] = BitUtils.ToFloat(buffer, ref pos);
			}

			ReferenceIntegrationTime = BitUtils.ToFloat(buffer, ref pos);
			SampleIntegrationTime = BitUtils.ToFloat(buffer, ref pos);

			ReferenceScansToAverage = BitUtils.ToInt32(buffer, ref pos);
			SpecimenScansToAverage = BitUtils.ToInt32(buffer, ref pos);

			SpectrometerZero = BitUtils.ToFloat(buffer, ref pos);

			// predicted constituents
			PredictionNames = new string[ReadCount(buffer, ref pos, 1)];
			for (int i = 0; i < PredictionNames.Length; i++)
			{
				PredictionNames[i] = BitUtils.ToString(buffer, ref pos, true);
			}

			PredictionValues = new float[ReadCount(buffer, ref pos, 4)];
			for (int i = 0; i < PredictionValues.Length; i++)
			{
				PredictionValues[i] = BitUtils.ToFloat(buffer, ref pos);
			}

			// Tags and Lot are read in the same order they were written, between the prediction
			// values and the user-defined values.
			Tags = BitUtils.ToString(buffer, ref pos, true);
			Lot = BitUtils.ToString(buffer, ref pos, true);

			UserDefinedValues = new string[ReadCount(buffer, ref pos, 1)];
			for (int i = 0; i < UserDefinedValues.Length; i++)
			{
				UserDefinedValues[i] = BitUtils.ToString(buffer, ref pos, true);
			}

			Longitude = BitUtils.ToFloat(buffer, ref pos);
			Latitude = BitUtils.ToFloat(buffer, ref pos);
			// Indexing past the end of buffer here throws IndexOutOfRangeException when the record
			// is truncated.
			GPSFixQuality = buffer[pos++];
			GPSSatellites = buffer[pos++];			
		}

	}
}
