/*
 * A save slot summary (party names, indices, levels, timestamps, last background sound and music,
 * and episode), read and written in one fixed binary order.
 */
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
        public void binary_write(BinaryWriter b)
        {
            // Any exception is logged and swallowed, so a failure leaves a partly written record
            // in the stream and the caller is not told.
            try
            {
                // Each list is written as its own Int32 count followed by its items; the three
                // counts are not checked against each other.
                b.Write(names.Count);
                for (int i = 0; i < names.Count; i++) b.Write(names[i]);
                b.Write(indxs.Count);
                for (int i = 0; i < indxs.Count; i++) b.Write(indxs[i]);
                b.Write(lvls.Count);
                for (int i = 0; i < lvls.Count; i++) b.Write(lvls[i]);
                b.Write(ticks);
                b.Write(timeplayed);
                last_BGS.binary_write(b);
                last_BGM.binary_write(b);
                b.Write(episode);
            }
            catch(Exception e)
            {
                FileLogger.Log(e.Message);
            }

        }
        public void binary_read(BinaryReader b)
        {
            // On failure, fields assigned before the error keep their new values and the rest keep
            // their old ones.
            try
            {
                int count = b.ReadInt32();
                names = new List<string>();
                for (int i = 0; i < count; i++) names.Add(b.ReadString());
                count = b.ReadInt32();
                indxs = new List<int>();
                for (int i = 0; i < count; i++) indxs.Add(b.ReadInt32());
                count = b.ReadInt32();
                lvls = new List<int>();
                for (int i = 0; i < count; i++) lvls.Add(b.ReadInt32());
                ticks = b.ReadInt64();
                timeplayed = b.ReadInt64();
                // BGS and BGM each read their own part of the stream, so their read order must
                // match their binary_write.
                last_BGS = new BGS(b);
                last_BGM = new BGM(b);
                episode = b.ReadInt32();
            }
            catch(Exception e)
            {
                FileLogger.Log(e.Message);
            }

        }
    }
}
