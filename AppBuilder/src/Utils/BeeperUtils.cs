/*
 * Plays a sine tone by building a WAV file in memory and handing it to SoundPlayer, blocking until
 * playback ends.
 */
using System;
using System.IO;
using System.Media;

namespace AppBuilder.Utils
{
    static class BeeperUtils
    {
        public static void Beep(int Amplitude, int Frequency, int Duration)
        {
            // Scales Amplitude so that 1000 gives 32768 - 1 = 32767, the largest short; values
            // above about 1000 can push a peak past a short and make Convert.ToInt16 throw
            // OverflowException.
            double A = ((Amplitude * (System.Math.Pow(2, 15))) / 1000) - 1.0;
            double DeltaFT = 2 * Math.PI * Frequency / 44100.0;

            // Duration 1000 gives 44100 samples; each is written twice as a short, hence 4 bytes
            // per sample, 176400 bytes in all.
            int Samples = 441 * Duration / 10;
            int Bytes = Samples * 4;
            int[] Header = {1179011410, 36 + Bytes, 1163280727, 544501094, 16, 131073, 44100, 176400, 1048580 , 1635017060, Bytes};

            using (MemoryStream MS = new MemoryStream(44 + Bytes))
            {
                using (BinaryWriter BW = new BinaryWriter(MS))
                {
                    foreach (int I in Header)
                    {
                        BW.Write(I);
                    }
                    for (int T = 0; T < Samples; T++)
                    {
                        short Sample = Convert.ToInt16(A * Math.Sin(DeltaFT * T));
                        //stereo
                        BW.Write(Sample);
                        BW.Write(Sample);
                    }

                    BW.Flush();
                    // Rewinds past the written data so SoundPlayer reads the stream from its
                    // start.
                    MS.Seek(0, System.IO.SeekOrigin.Begin);
                    using (SoundPlayer Player = new SoundPlayer(MS))
                    {
                        Player.PlaySync();
                    }
                }
            }
        }
    }
}
