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
                using (AudioFileReader reader = new AudioFileReader(srcFile))
                {
                    WaveFileWriter.CreateWaveFile(destFile, reader);
                }
                return AudioType.WAV;
            }
            else
                return AudioType.UNKNOWN;
        }
    }
}
