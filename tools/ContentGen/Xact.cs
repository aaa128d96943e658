using System;
using System.IO;
using System.Text;

namespace ContentGen
{
    /// <summary>
    /// Writes the XACT files Sound.cs opens (Sound/sound.xgs, Sound/Wave Bank.xwb,
    /// Sound/Sound Bank.xsb), laid out as MonoGame's readers in MonoGame.Framework/Audio/Xact read
    /// them. Each cue plays one plain sine tone of its own pitch; music cues loop forever and belong
    /// to the "Music" category, sound effects play once in "Default".
    /// </summary>
    static class Xact
    {
        const int SampleRate = 22050;
        const int ContentVersion = 46; // XACT content version of the XNA 4.0 tools (not checked)
        const byte ZeroDecibels = 0xB4; // XACT's volume byte for 0 dB

        // Category indices in sound.xgs; a sound names its category by index.
        const ushort DefaultCategory = 1;
        const ushort MusicCategory = 2;

        // Cue name, tone frequency in Hz, and whether it is music. Music tones are even numbers of
        // Hz lasting 0.5 s, so each holds whole cycles and loops without a click.
        static readonly (string Name, int Hz, bool Music)[] Cues =
        {
            ("akatsuki-japan", 220, true),
            ("izuru", 246, true),
            ("enishi-japan", 262, true),
            ("193", 294, true),
            ("inaho-japan", 330, true),
            ("takanoniharuka", 350, true),
            ("tsudumi-japan2", 392, true),
            ("kashiwagi", 440, true),
            ("away2", 520, false),
            ("asioto", 620, false),
            ("jump", 700, false),
            ("stageChange", 780, false),
            ("chari", 880, false),
            ("land", 990, false),
            ("hiraku", 1050, false),
            ("tojiru2", 1180, false),
            ("don", 1320, false),
            ("wind", 1480, false),
        };

        /// <summary>Writes the three files into contentDir/Sound.</summary>
        public static void Write(string contentDir)
        {
            string dir = Path.Combine(contentDir, "Sound");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "sound.xgs"), Settings());
            File.WriteAllBytes(Path.Combine(dir, "Wave Bank.xwb"), WaveBank());
            File.WriteAllBytes(Path.Combine(dir, "Sound Bank.xsb"), SoundBank());
        }

        // Global settings: the categories Global, Default and Music; no variables, RPC curves or DSP.
        static byte[] Settings()
        {
            string[] names = { "Global", "Default", "Music" };
            const uint catsOffset = 77; // right after the header
            const uint catNamesOffset = catsOffset + 3 * 10;
            uint end = catNamesOffset + (uint)Encoding.ASCII.GetByteCount(string.Join("\0", names) + "\0");

            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("XGSF"));
            w.Write((ushort)ContentVersion);
            w.Write((ushort)42); // format version MonoGame expects
            w.Write((ushort)0); // crc (not checked)
            w.Write(0L); // last modified
            w.Write((byte)1); // platform
            w.Write((ushort)names.Length);
            w.Write((ushort)0); // variables
            w.Write((ushort)0x16);
            w.Write((ushort)0x16);
            w.Write((ushort)0); // RPC curves
            w.Write((ushort)0); // DSP presets
            w.Write((ushort)0); // DSP parameters
            w.Write(catsOffset);
            w.Write(end); // variables (none)
            w.Write(uint.MaxValue);
            w.Write(uint.MaxValue); // category name index (not read)
            w.Write(uint.MaxValue);
            w.Write(uint.MaxValue); // variable name index (not read)
            w.Write(catNamesOffset);
            w.Write(end); // variable names (none)
            w.Write(uint.MaxValue); // RPC curves
            w.Write(uint.MaxValue); // DSP presets
            w.Write(uint.MaxValue); // DSP parameters

            // Global and Default have no instance limit; Music plays one sound at a time and a new
            // one replaces the old (MaxInstanceBehavior.ReplaceOldest = 2).
            Category(w, 0xFF, 0, 0xFFFF, 0x02);
            Category(w, 0xFF, 0, 0, 0x02);
            Category(w, 1, 2 << 3, 0, 0x03); // background music, public
            foreach (string name in names)
            {
                w.Write(Encoding.ASCII.GetBytes(name + "\0"));
            }
            return ms.ToArray();
        }

        static void Category(BinaryWriter w, byte maxInstances, byte instanceFlags, ushort parent, byte visibility)
        {
            w.Write(maxInstances);
            w.Write((ushort)0); // fade in, ms
            w.Write((ushort)0); // fade out, ms
            w.Write(instanceFlags);
            w.Write(parent);
            w.Write(ZeroDecibels);
            w.Write(visibility);
        }

        // In-memory wave bank "Wave Bank": one 16-bit mono PCM wave per cue, in cue order.
        static byte[] WaveBank()
        {
            var waves = new byte[Cues.Length][];
            for (int i = 0; i < Cues.Length; i++)
            {
                waves[i] = Cues[i].Music ? Tone(Cues[i].Hz, SampleRate / 2, false) : Tone(Cues[i].Hz, SampleRate * 3 / 10, true);
            }

            const int dataOffset = 52; // bank data segment, after the header
            const int dataLength = 96;
            const int entriesOffset = dataOffset + dataLength;
            int entriesLength = Cues.Length * 24;
            int wavesOffset = entriesOffset + entriesLength;
            var offsets = new int[Cues.Length];
            int wavesLength = 0;
            for (int i = 0; i < Cues.Length; i++)
            {
                offsets[i] = wavesLength;
                wavesLength += (waves[i].Length + 3) & ~3; // 4-byte alignment
            }

            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("WBND"));
            w.Write(ContentVersion);
            w.Write(44); // header version
            w.Write(dataOffset);
            w.Write(dataLength);
            w.Write(entriesOffset);
            w.Write(entriesLength);
            w.Write(wavesOffset); // seek tables (none)
            w.Write(0);
            w.Write(wavesOffset); // entry names (none)
            w.Write(0);
            w.Write(wavesOffset);
            w.Write(wavesLength);

            w.Write(0); // flags: in-memory bank, no names, not compact
            w.Write(Cues.Length);
            w.Write(Name("Wave Bank")); // the name the sound bank refers to
            w.Write(24); // entry size
            w.Write(0); // entry name size
            w.Write(4); // alignment
            w.Write(0); // compact format (unused)
            w.Write(0L); // build time

            // PCM mini format: tag 0 (2 bits), channels (3), rate (18), block align (8), 16-bit (1).
            int format = (1 << 2) | (SampleRate << 5) | (2 << 23) | (1 << 31);
            for (int i = 0; i < Cues.Length; i++)
            {
                int samples = waves[i].Length / 2;
                w.Write(samples << 4); // duration in samples, no flags
                w.Write(format);
                w.Write(offsets[i]);
                w.Write(waves[i].Length);
                w.Write(0); // loop region start (MonoGame loops through the play event)
                w.Write(Cues[i].Music ? samples : 0);
            }
            for (int i = 0; i < Cues.Length; i++)
            {
                w.Write(waves[i]);
                w.Write(new byte[((waves[i].Length + 3) & ~3) - waves[i].Length]);
            }
            return ms.ToArray();
        }

        // A sine at half full scale; sound effects fade in and out over 10 ms.
        static byte[] Tone(int hz, int samples, bool fade)
        {
            var data = new byte[samples * 2];
            for (int i = 0; i < samples; i++)
            {
                double v = 0.5 * Math.Sin(2 * Math.PI * hz * i / SampleRate);
                if (fade)
                {
                    v *= Math.Min(1.0, Math.Min(i, samples - 1 - i) / (SampleRate * 0.01));
                }
                short s = (short)Math.Round(v * short.MaxValue);
                data[2 * i] = (byte)s;
                data[2 * i + 1] = (byte)(s >> 8);
            }
            return data;
        }

        // Sound bank "Sound Bank": one simple cue per name, each pointing at a complex sound with
        // one clip whose play-wave event plays the cue's wave; loop count 255 is infinite.
        static byte[] SoundBank()
        {
            byte[] cueNames = Encoding.ASCII.GetBytes(string.Join("\0", Array.ConvertAll(Cues, c => c.Name)) + "\0");
            const int soundSize = 19; // sound entry with one clip
            const int eventsSize = 17; // clip event table with one play-wave event
            const uint waveBanksOffset = 74 + 64; // after the header and the bank name
            const uint simpleCuesOffset = waveBanksOffset + 64;
            uint cueNamesOffset = simpleCuesOffset + (uint)Cues.Length * 5;
            uint soundsOffset = cueNamesOffset + (uint)cueNames.Length;

            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("SDBK"));
            w.Write((ushort)ContentVersion);
            w.Write((ushort)43); // format version MonoGame expects
            w.Write((ushort)0); // crc (not checked)
            w.Write(0L); // last modified
            w.Write((byte)1); // platform
            w.Write((ushort)Cues.Length); // simple cues
            w.Write((ushort)0); // complex cues
            w.Write((ushort)0);
            w.Write((ushort)Cues.Length); // all cues
            w.Write((byte)1); // wave banks
            w.Write((ushort)Cues.Length); // sounds
            w.Write((ushort)cueNames.Length);
            w.Write((ushort)0);
            w.Write(simpleCuesOffset);
            w.Write(uint.MaxValue); // complex cues (none)
            w.Write(cueNamesOffset);
            w.Write(uint.MaxValue);
            w.Write(uint.MaxValue); // variation tables (none)
            w.Write(uint.MaxValue); // transition tables (none)
            w.Write(waveBanksOffset);
            w.Write(uint.MaxValue); // cue name hash table (not read)
            w.Write(uint.MaxValue); // cue name hash values (not read)
            w.Write(soundsOffset);
            w.Write(Name("Sound Bank"));

            w.Write(Name("Wave Bank"));
            for (int i = 0; i < Cues.Length; i++)
            {
                w.Write((byte)0); // flags
                w.Write(soundsOffset + (uint)(i * (soundSize + eventsSize)));
            }
            w.Write(cueNames);

            for (int i = 0; i < Cues.Length; i++)
            {
                w.Write((byte)0x01); // complex sound, no RPC, no DSP
                w.Write(Cues[i].Music ? MusicCategory : DefaultCategory);
                w.Write(ZeroDecibels);
                w.Write((short)0); // pitch
                w.Write((byte)0); // priority
                w.Write((ushort)0); // not read
                w.Write((byte)1); // clips
                w.Write(ZeroDecibels); // clip volume
                w.Write((uint)ms.Position + 4 + 4); // clip events, right after this clip entry
                w.Write((ushort)0); // filter off
                w.Write((ushort)0); // filter frequency

                w.Write((byte)1); // events
                w.Write(1u); // event 1 = play wave, at time 0
                w.Write((ushort)0); // random time offset
                w.Write((byte)0);
                w.Write((byte)0); // event flags
                w.Write((ushort)i); // wave index in the wave bank
                w.Write((byte)0); // wave bank index
                w.Write((byte)(Cues[i].Music ? 255 : 0)); // loop count
                w.Write((ushort)0); // pan angle
                w.Write((ushort)0); // pan arc
            }
            return ms.ToArray();
        }

        // A name in a 64-byte zero-padded field.
        static byte[] Name(string name)
        {
            var bytes = new byte[64];
            Encoding.ASCII.GetBytes(name, 0, name.Length, bytes, 0);
            return bytes;
        }
    }
}
