using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RPG;
using Microsoft.Xna.Framework.Input;

namespace TallaLor
{
    internal sealed class Game_Gameplay_Recording : IBinarizable
    {
        private int frame_flush_rate = 0;
        private int version = 1; // Version control


        internal struct Recorded_Frame : IBinarizable
        {
            internal int frame;
            internal InputHelper.Recorded_Input input;

            public Recorded_Frame(int frame, InputHelper.Recorded_Input input)
            {
                this.frame = frame;
                this.input = input;
            }

            public void binary_write(BinaryWriter writer)
            {
                writer.Write(frame);
                input.binary_write(writer);
            }

            public void binary_read(BinaryReader reader)
            {
                frame = reader.ReadInt32();
                input.binary_read(reader);
            }
        }

        public int seed { get; private set; }
        private int _current_frame;
        private int current_frame
        {
            get
            {
                return this._current_frame;
            }
        }
        private Queue<Recorded_Frame> frames;
        private InputHelper.Recorded_Input last_frame_input;

        private Queue<Recorded_Frame> replaying_frames;

        public static Game_Gameplay_Recording Instance;

        internal static void Create()
        {
            Instance = new Game_Gameplay_Recording();
        }

        private bool _is_recording;
        private bool _is_replaying;

        public Game_Gameplay_Recording()
        {
            seed = DateTime.Now.Millisecond;
            // the frames are kept in memory until they are sent or written
            frames = new Queue<Recorded_Frame>();
        }
        public Game_Gameplay_Recording(int transition)
        {
            if (transition == 0)
                seed = DateTime.Now.Millisecond;
        }

        internal void record(InputHelper input)
        {
            if (Input.Button.Zoom.held)
            {
                frame_flush_rate = !frame_flush_rate.Equals(0) ? 0 : 3;
            }
            if (this._current_frame.Equals(0))
            {
                frames.Enqueue(
                    new Recorded_Frame(
                        current_frame,
                        input.current_input
                    )
                );
                last_frame_input = input.current_input;
            }
            else if (last_frame_input.check_difference(input.current_input))
            {
                frames.Enqueue(
                    new Recorded_Frame(
                        current_frame,
                        input.current_input
                    )
                );
                last_frame_input = input.current_input;
            }

            this._current_frame++;
        }

        private bool new_data;
        private string recording_file;
        private System.IO.BinaryWriter append_writer;
        private bool debug_recording;
        public static string selected_recording_name;
        private string rec_text;
        private string rep_text;
        internal void setup_recording(string selected_recording_name)
        {
#if !FINAL
            if(selected_recording_name != "" && debug_recording)
            {
                recording_file = selected_recording_name + ".dsr";

                new_data = !File.Exists(rec_dir + "/" + recording_file);

                append_writer = new BinaryWriter(File.Open(rec_dir + "/" + recording_file, FileMode.Append));
                if (new_data)
                    save_state();

                is_recording = true;
                is_replaying = false;
                frames = new Queue<Recorded_Frame>();
                return;
            }
#endif
            is_recording = false;
            is_replaying = false;
            frames = null;
        }

        /// <summary>
        /// Starts a new recording file with the header binary_read expects: the flag, the
        /// version, the frame and the seed.
        /// </summary>
        private void save_state()
        {
            append_writer.Write(new_data);
            append_writer.Write(version);
            append_writer.Write(_current_frame);
            append_writer.Write(seed);
        }

        /// <summary>
        /// Puts the game back in the state the recording at path began in: its random numbers
        /// come from the seed stored in its header.
        /// </summary>
        private void game_restore_state(string path)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.ReadBoolean();
                reader.ReadInt32();
                reader.ReadInt32();
                Globals.rangen = new Random(reader.ReadInt32());
            }
        }

        private void renameTempFiles()
        {
            foreach (string file in Directory.GetFiles(FileManager.DocumentsPath + "Recordings"))
            {
                if (file.Contains(".dsr~"))
                {
                    string target = file.Replace(".dsr~", ".dsr");
                    if (File.Exists(target))
                        File.Delete(target);
                    File.Move(file, target);
                }
            }
        }

        internal void setup_replaying()
        {
#if !FINAL
            if (debug_recording && selected_recording_name != "")
            {
                is_recording = false;
                is_replaying = true;

                if (selected_recording_name.Contains('!'))
                {
                    string complete_name = selected_recording_name.Substring(selected_recording_name.IndexOf('!') + 1);

                    replaying_frames = new Queue<Recorded_Frame>();
                    using (BinaryReader reader = new BinaryReader(File.OpenRead(rec_dir + "/" + complete_name + ".dsr")))
                        binary_read(reader);
                    game_restore_state(rec_dir + "/" + complete_name + ".dsr");
                }
                else
                {
                    replaying_frames = new Queue<Recorded_Frame>();
                    using (BinaryReader reader = new BinaryReader(File.OpenRead(rec_dir + "/" + selected_recording_name + ".dsr")))
                        binary_read(reader);
                    game_restore_state(rec_dir + "/" + selected_recording_name + ".dsr");
                }
            }
            else
#endif
            {
                is_recording = false;
                is_replaying = false;
            }
        }

        internal void remove_recording(string filename)
        {
            File.Delete(rec_dir + "/" + filename);
        }

        internal void stop()
        {
            _current_frame = 0;
            frames = null;
            replaying_frames = null;
            if (append_writer != null)
                append_writer.Close();
            recording_file = rec_dir + "/" + this._current_frame.ToString() + "!" + selected_recording_name + ".dsr";
            new_data = false;
            this.seed = DateTime.Now.Millisecond;
            renameTempFiles();
        }

        public void binary_write(BinaryWriter writer)
        {
            writer.Write(new_data);
            writer.Write(version);
            writer.Write(_current_frame);
            writer.Write(seed);

            Queue<Recorded_Frame> pending = new Queue<Recorded_Frame>(frames ?? new Queue<Recorded_Frame>());

            while (pending.Count > 0)
            {
                writer.Write((Int64)pending.Dequeue().frame);
            }
        }

        /// <summary>
        /// The recording as binary_write writes it, in base64, as it is sent to the server.
        /// </summary>
        internal string to_base64()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                    binary_write(writer);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public void binary_read(BinaryReader reader)
        {
            new_data = reader.ReadBoolean();
            version = reader.ReadInt32();
            if (version == 0)
                return;
            _current_frame = reader.ReadInt32();
            seed = reader.ReadInt32();

            while (reader.BaseStream.Position < reader.BaseStream.Length - 1)
            {
                int frame = (int)reader.ReadInt64();
                replaying_frames.Enqueue(new Recorded_Frame(frame, new InputHelper.Recorded_Input().setup_from_int()));
            }
        }

        internal void Update()
        {
            if (is_replaying && replaying_frames.Count != 0)
            {
                if(replaying_frames.Peek().frame <= this._current_frame)
                {
                    Globals.rangen = new Random(seed);
                    Recorded_Frame f = replaying_frames.Dequeue();
                    int incidence = 60 / 28;
                    InputHelper.overrided_input = !f.input.Equals(0) ? f.input : InputHelper.overrided_input;

                    for (int i = 0; i < incidence; i++)
                        Globals.scene.Update();
                }
            }
            if(is_recording)
            {
                Save_Recording();
                if (frames.Count != 0 && this._current_frame > frames.Peek().frame)
                    renameTempFiles();
                if (frames.Count != 0 && this._current_frame == frames.Peek().frame)
                    renameTempFiles();
            }
        }

        private void Save_Recording()
        {
            if (!frame_flush_rate.Equals(0) && frame_flush_rate >= 3)
            {
                frame_flush_rate = 0;
                if (frames.Count != 0 && this._current_frame > frames.Peek().frame)
                {
                    if(this._current_frame >= (frames.Peek().frame + 3))
                    {
                        Recorded_Frame f = frames.Dequeue();
                        append_writer.Write((Int64)f.frame);
                        f.input.binary_write(append_writer);
                    }
                }
                if (frames.Count != 0 && this._current_frame == frames.Peek().frame)
                {
                    if (frames.Peek().frame >= (this._current_frame + 3))
                    {
                        Recorded_Frame f = frames.Dequeue();
                        append_writer.Write((Int64)f.frame);
                        f.input.binary_write(append_writer);
                    }
                }
            }
        }

        public static string rec_dir { get { return FileManager.DocumentsPath + "Recordings"; } }
        public bool is_recording { private get { return this._is_recording; } set { this._is_recording = value; } }
        public bool is_replaying { private get { return this._is_replaying; } set { this._is_replaying = value; } }
        internal void Draw()
        {
        }

        public bool is_running { get { return is_recording || is_replaying; } }
    }
}
