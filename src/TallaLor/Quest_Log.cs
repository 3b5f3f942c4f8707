/*
 * Holds a quest's title and its ordered steps, and writes them to and reads them from a binary
 * stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
namespace TallaLor
{
    /// <summary>
    /// Classe minimale, dà un titolo alla Quest e un elenco di step da compiere per completarla
    /// </summary>
    public sealed class Quest_Log : IBinarizable
    {
        public string title;
        public List<Quest_Step> steps;
        private bool completed;
        private bool started;
        /// <summary>
        /// completed and started are not part of the binary form, so they do not survive a write
        /// and read.
        /// </summary>
        public bool isCompleted {  set { completed = value; }}
        public bool isStarted { set { started = value; } }
        public Quest_Log()
        {
            steps = new List<Quest_Step>();
        }
        public Quest_Log(string title, Quest_Step first)
        {
            this.title = title;
            steps = new List<Quest_Step>(); steps.Add(first);
        }
        /// <summary>
        /// Format: the title, the step count as an Int32, then each step's priority and
        /// description. The step list is replaced, not appended to.
        /// </summary>
        public void binary_read(BinaryReader b)
        {
            title = b.ReadString();
            int steps_count = b.ReadInt32(); steps = new List<Quest_Step>();
            for (int i = 0; i < steps_count; i++) steps.Add(new Quest_Step(b));
        }
        public void Add_Step(Quest_Step s)
        {
            steps.Add(s);
        }
        public void binary_write(BinaryWriter b)
        {
            // A title left null by the parameterless constructor makes BinaryWriter throw
            // ArgumentNullException.
            b.Write(title);
            b.Write(steps.Count);
            for (int i = 0; i < steps.Count; i++) steps[i].binary_write(b);
        }
    }


    public sealed class Quest_Step : IBinarizable
    {
        public int priority;
        public string description;
        public Quest_Step(int priority, string description)
        {
            this.priority = priority;
            this.description = description;
        }
        /// <summary>
        /// Reads one step from the stream's current position, in the order binary_write writes it.
        /// </summary>
        public Quest_Step(BinaryReader b)
        {
            binary_read(b);
        }
        public void binary_read(BinaryReader b)
        {
            priority = b.ReadInt32();
            description = b.ReadString();
        }
        public void binary_write(BinaryWriter b)
        {
            b.Write(priority);
            b.Write(description);
        }
    }
}
