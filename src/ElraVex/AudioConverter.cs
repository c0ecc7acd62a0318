using NAudio.Wave;
using UnityEngine;
using System.IO;
using System;
namespace ElraVex
{
    /// <summary>
    /// 音频转AudioClip
    /// </summary>
    public static class AudioConverter
    {

        /// <param name="srcFile"></param>
        /// <param name="destFile"></param>
        /// <returns>返回AudioType，0代表无效;</returns>

        public static AudioType SaveToAudioClip(string srcFile, string destFile)
        {
            // Extension checks are case-sensitive, so ".WAV" gives UNKNOWN and nothing is written.
            if (srcFile.EndsWith(".wav"))
            {
                File.Copy(srcFile, destFile, true);
                return AudioType.WAV;
            }
            else if (srcFile.EndsWith(".ogg"))
            {
                File.Copy(srcFile, destFile, true);
                return AudioType.OGGVORBIS;
            }
            else if (srcFile.EndsWith(".mp3"))
            {
                // MP3 is decoded and rewritten as WAV, so WAV is returned. The other formats are
                // copied over any existing destFile.
                // NAudio's own MP3 reader needs the Windows ACM codec; NLayer decodes here.
                using (NLayer.MpegFile reader = new NLayer.MpegFile(srcFile))
                using (WaveFileWriter writer = new WaveFileWriter(destFile, new WaveFormat(reader.SampleRate, 16, reader.Channels)))
                {
                    float[] buffer = new float[reader.SampleRate * reader.Channels];
                    int count;
                    while ((count = reader.ReadSamples(buffer, 0, buffer.Length)) > 0)
                        writer.WriteSamples(buffer, 0, count);
                }
                return AudioType.WAV;
            }
            else
                return AudioType.UNKNOWN;
        }
    }
}
