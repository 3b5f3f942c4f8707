using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RPG;
namespace TallaLor
{
    public sealed class SaveDataBase : IBinarizable
    {
        public List<string> names;
        public List<int> indxs;
        public List<int> lvls;
        public long ticks;//data del salvataggio
        public long timeplayed;//tempo di gioco complessivo
        public BGS last_BGS;
        public BGM last_BGM;
        public int episode;

        public SaveDataBase()
        {
        }
        /// <summary>
        /// Each list is written as an int count followed by its items. Any exception is only
        /// logged, which can leave a partial record in the stream.
        /// </summary>
        public void binary_write(BinaryWriter b)
        {
            try
            {
                b.Write((int)names.Count);
                for (int i = 0; i < names.Count; i++) b.Write(names[i]);
                b.Write((int)indxs.Count);
                for (int i = 0; i < indxs.Count; i++) b.Write(indxs[i]);
                b.Write((int)lvls.Count);
                for (int i = 0; i < lvls.Count; i++) b.Write(lvls[i]);
                b.Write((long)ticks);
                b.Write((long)timeplayed);
                // The fade, volume and looped values are cast to byte, so values above 255 wrap
                // around.
                b.Write((byte)last_BGS.fade);
                b.Write((byte)last_BGS.volume);
                b.Write((byte)last_BGS.looped);
                b.Write((int)last_BGS.buzzer);
                b.Write((byte)last_BGM.fade);
                b.Write((byte)last_BGM.volume);
                b.Write((byte)last_BGM.looped);
                b.Write((int)last_BGM.buzzer);
                b.Write((int)episode);
            }
            catch(Exception e)
            {
                Trace.error(e.Message, "");
            }

        }
        public void binary_read(BinaryReader b)
        {
            try
            {
                int count = Binarizator.read_int(b);
                names = new List<string>();
                for (int i = 0; i < count; i++) names.Add(b.ReadString());
                count = Binarizator.read_int(b);
                indxs = new List<int>();
                for (int i = 0; i < count; i++) indxs.Add(Binarizator.read_int(b));
                count = Binarizator.read_int(b);
                lvls = new List<int>();
                for (int i = 0; i < count; i++) lvls.Add(Binarizator.read_int(b));
                ticks = b.ReadInt64();
                timeplayed = b.ReadInt64();
                // The BGS and BGM constructors read from the stream themselves, so their byte
                // layout must match the writes above.
                last_BGS = new BGS((string) null, b);
                last_BGM = new BGM((string) null, b);
                episode = Binarizator.read_int(b);
            }
            catch(Exception e)
            {
                Trace.error(e.Message, "");
            }

        }
    }
}
