/*
 * Drives four audio channels. BGM and ME are Songs played through the single MediaPlayer, while SE
 * and BGS are SoundEffectInstances loaded once and cached in Cache lists. Each channel keeps its
 * own volume from 0 to 1, which is multiplied by the shared music or sound volume whenever it is
 * applied. update advances the BGM and BGS fades each frame. An ME started over a playing BGM sets
 * meStoppingBGM, and update restarts the BGM once the MediaPlayer reports Stopped. System sound
 * cues index system_sound_data and play through play_SE.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;

namespace RPG
{
    public sealed class SoundManager
    {
        // Only one song can be played at a time through the Media Player, even with multiple
        // Song instances, so we keep different songs for each type
        Song ME, BGM;

        /// <summary>
        /// SE holds only the most recent effect instance. Earlier effects keep playing and stay
        /// reachable through instance_list, which lets stop_SE stop them.
        /// </summary>
        SoundEffectInstance SE, BGS;

        // Track the last media player song, so that we can resume when the app is sidelined
        Song MediaPlayer_Now_Playing;

        public BGS LastBGS;

        public BGM LastBGM;

        #region Volume Control
        public bool BGSfading;
        public bool BGMfading;
        public bool MEfading;

        /// <summary>
        /// The play methods clamp the 0-100 percentages to a 0-1 range before storing these
        /// per-channel volumes.
        /// </summary>
        float BGSvolume, BGMvolume, MEvolume, SEvolume;
        float BGStime, BGMtime, MEtime;
        float BGSfadeoff, BGMfadeoff, MEfadeoff;
        /// <summary>
        /// update sets these fade factors, which fall from 1 to 0 over a fade.
        /// </summary>
        float bgm_fade_factor, me_fade_factor, bgs_fade_factor;
        float _musicVolume, _soundVolume;

        /// <summary>
        /// Setting either master volume reapplies it at once to the channels it covers: music
        /// applies to BGM and ME, and sound applies to SE and BGS.
        /// </summary>
        float musicVolume
        {
            set
            {
                _musicVolume = value;
                apply_bgm_volume_change();
                apply_me_volume_change();
            }
        }

        float soundVolume
        {
            set
            {
                _soundVolume = value;
                apply_se_volume_change();
                apply_bgs_volume_change();
            }
        }

        void apply_bgm_volume_change()
        {
            // MediaPlayer.Volume is shared by every song, so it is written only while BGM is the
            // active song; otherwise this would change an ME's volume. Example: BGMvolume 0.8,
            // music volume 0.5 and a fade factor of 0.25 give 0.1.
            if (BGM != null && MediaPlayer.Queue.ActiveSong == BGM)
                MediaPlayer.Volume = BGMvolume * _musicVolume * (BGMfading ? bgm_fade_factor : 1);
        }

        void apply_me_volume_change()
        {
            if (ME != null && MediaPlayer.Queue.ActiveSong == ME)
                MediaPlayer.Volume = MEvolume * _musicVolume;
        }

        void apply_se_volume_change()
        {
            if (SE != null) SE.Volume = SEvolume * _soundVolume;
        }

        void apply_bgs_volume_change()
        {
            if (BGS != null) BGS.Volume = BGSvolume * _soundVolume;
            // A fading-out BGS instance keeps its fade factor, while a newly started BGS plays at
            // its full channel volume.
            if (BGStoSTOP != null) BGStoSTOP.Volume = BGSvolume * _soundVolume * bgs_fade_factor;
        }
        #endregion

        #region Mute Control
        bool last_muted;
        #endregion

        Dictionary<string, int> recently_played_sounds;
        bool meStoppingBGM;
        Dictionary<string, SoundEffect> system_sounds;
        /// <summary>
        /// Weak references let finished effect instances be collected; play_SE removes dead entries
        /// on every call.
        /// </summary>
        List<WeakReference> instance_list;

        public SoundManager()
        {
            // Both master volumes start at 1, so channel volumes pass through unchanged until
            // MusicVolume_100 or SoundVolume_100 is set.
            _musicVolume = _soundVolume = 1;
            instance_list = new List<WeakReference>();
        }

        // Audio files are found by name, with any extension, in Audio/<folder> under Cache.graphicPath
        static string find_file(string folder, string filename)
        {
            // A null Cache.graphicPath gives a path relative to the working directory. The
            // filename + ".*" pattern matches any extension and takes the first file GetFiles
            // returns, in an order that is not guaranteed. Example: folder SE with filename Cursor
            // searches Audio/SE for Cursor.*.
            string dir = Path.Combine(Cache.graphicPath ?? "", "Audio", folder);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, filename + ".*").FirstOrDefault() : null;
        }

        static Song load_song(string folder, string filename)
        {
            string path = find_file(folder, filename);
            // A missing file and missing audio hardware both return null, which the callers treat
            // as nothing to play. The song is named by filename, which lets play_BGM compare
            // BGM.Name with the requested file.
            try { return path == null ? null : Song.FromUri(filename, new Uri(path, UriKind.Relative)); }
            catch (NoAudioHardwareException) { return null; }
        }

        // Each effect file is read once and kept by name in the Cache list of its kind
        static SoundEffectInstance load_effect(SDictionary<string, Resource> list, string folder, string filename, int pitch)
        {
            Resource effect;
            try
            {
                // A cache hit skips the disk read. The Resource keeps the decoded SoundEffect, and
                // each call creates a new instance, so several plays of the same effect can
                // overlap.
                if (!list.TryGetValue(filename, out effect))
                {
                    string path = find_file(folder, filename);
                    if (path == null) return null;
                    list[filename] = effect = new Resource(path, folder, SoundEffect.FromFile(path));
                }
                SoundEffectInstance instance = ((SoundEffect)effect.resource).CreateInstance();
                // Pitch is given in percent, and log2(pitch/100) turns it into octaves: 100 gives
                // 0, 200 gives +1, 50 gives -1 and 150 gives about 0.585. Values outside -1 to 1
                // are clamped, and a pitch of 0 gives negative infinity, which clamps to -1.
                instance.Pitch = MathHelper.Clamp((float)Math.Log(pitch / 100.0, 2), -1, 1);
                return instance;
            }
            catch (NoAudioHardwareException) { return null; }
        }

        void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Advances fades by timestep (seconds) and must be called every frame, or fades never finish.
        /// </summary>
        public void update(float timestep)
        {
            if (BGMfading)
            {
                BGMtime += timestep;
                // The fade is linear: factor = 1 - elapsed/length. Example: for a 2 s fade, 0.5 s
                // in gives 0.75. Once elapsed reaches the length the factor becomes 0 and stop_BGM
                // runs, which also clears BGMfading. A zero-length fade reaches 0 on the first
                // update.
                bgm_fade_factor = BGMtime < BGMfadeoff ? 1 - BGMtime / BGMfadeoff : 0;
                apply_bgm_volume_change();
                if (bgm_fade_factor == 0) stop_BGM();
            }
            if (BGSfading)
            {
                BGStime += timestep;
                bgs_fade_factor = BGStime < BGSfadeoff ? 1 - BGStime / BGSfadeoff : 0;
                apply_bgs_volume_change();
                // The end of a BGS fade disposes only the old fading instance; the current BGS is
                // left untouched.
                if (bgs_fade_factor == 0) { BGStoSTOP?.Dispose(); BGStoSTOP = null; BGSfading = false; }
            }
            // The end of the ME is detected here by polling each frame. The deferred BGM then
            // plays from its start with repeat turned back on.
            if (meStoppingBGM && MediaPlayer.State == MediaState.Stopped)
            {
                meStoppingBGM = false;
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(BGM);
                apply_bgm_volume_change();
            }
        }

        #region System Sounds
        /// <summary>
        /// The system sounds that the game's data names (RPG.System.sounds), set when the data is
        /// read, in the order of RPG Maker VX: 0 cursor, 1 decision, 2 cancel, 3 buzzer, 4 equip,
        /// 5 save, 6 load, 7 battle start, 8 escape, 9 enemy attack, 10 enemy damage, 11 enemy
        /// collapse, 12 actor damage, 13 actor collapse, 14 recovery, 15 miss, 16 evasion, 17 shop,
        /// 18 use item, 19 use skill.
        /// </summary>
        public static AudioFile[] system_sound_data;

        private void play_system_sound(int index)
        {
            // A null table, an index at or past the table's end, a null entry or an empty name all
            // play nothing.
            AudioFile cue = system_sound_data != null && index < system_sound_data.Length ? system_sound_data[index] : null;
            if (cue != null && !string.IsNullOrEmpty(cue.name))
                play_SE(cue.name, cue.volume, cue.pitch);
        }

        public void play_cursor()
        {
            play_system_sound(0);
        }

        public void play_decision()
        {
            play_system_sound(1);
        }

        public void play_buzzer()
        {
            play_system_sound(3);
        }

        public void play_cancel()
        {
            play_system_sound(2);
        }

        /// <summary>
        /// The cancel sound of the cursor, on the shared sound manager.
        /// </summary>
        public static void play_cursor_cancel()
        {
            // This static helper plays the cancel sound through the shared AudioFile.Sound
            // manager.
            AudioFile.Sound.play_cancel();
        }

        public void play_save()
        {
            play_system_sound(5);
        }

        public void play_load()
        {
            play_system_sound(6);
        }

        public void play_actor_collapse()
        {
            play_system_sound(13);
        }

        public void play_enemy_collapse()
        {
            play_system_sound(11);
        }

        public void play_escape()
        {
            play_system_sound(8);
        }

        public void play_evasion()
        {
            play_system_sound(16);
        }

        public void play_actor_damage()
        {
            play_system_sound(12);
        }

        public void play_enemy_damage()
        {
            play_system_sound(10);
        }

        public void play_recovery()
        {
            play_system_sound(14);
        }

        public void play_battle_start()
        {
            play_system_sound(7);
        }

        public void play_use_skill()
        {
            play_system_sound(19);
        }

        public void play_shop()
        {
            play_system_sound(17);
        }
        #endregion

        #region Sound Effects
        public void play_SE(string filename, int volume, int pitch)
        {
            // The volume is given in percent, so 150 clamps to 1 and a negative value to 0. The
            // volume is stored before loading, so it is kept even when the load fails.
            SEvolume = MathHelper.Clamp(volume / 100f, 0, 1);
            // SE is overwritten with the load result, so a failed load leaves SE null. A previous
            // instance can then be reached only through instance_list.
            if ((SE = load_effect(Cache.SElist, "SE", filename, pitch)) == null) return;
            apply_se_volume_change();
            SE.Play();
            // References to instances that have already been collected are removed before the new
            // one is added, which keeps the list from growing without limit.
            instance_list.RemoveAll(reference => !reference.IsAlive);
            instance_list.Add(new WeakReference(SE));
        }

        public void play_BGM(string filename, int volume, int pitch)
        {
            BGMvolume = MathHelper.Clamp(volume / 100f, 0, 1);
            // A request for the BGM that is already playing and not fading only updates its volume
            // and keeps its position. The same name while fading is restarted instead.
            if (BGM != null && BGM.Name == filename && !BGMfading) { apply_bgm_volume_change(); return; }
            // stop_BGM also clears meStoppingBGM, so any earlier deferred restart is dropped
            // before a new one can be set.
            stop_BGM();
            if ((BGM = load_song("BGM", filename)) == null) return;
            // While an ME is still sounding, the new BGM is only loaded and marked as deferred;
            // update plays it once the ME stops.
            if (ME != null && MediaPlayer.Queue.ActiveSong == ME && MediaPlayer.State != MediaState.Stopped) { meStoppingBGM = true; return; }
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(BGM);
            apply_bgm_volume_change();
        }

        public void play_BGS(string filename, int volume, int pitch)
        {
            BGSvolume = MathHelper.Clamp(volume / 100f, 0, 1);
            // Only one BGS plays at a time: the previous one is disposed here. An instance that is
            // fading in BGStoSTOP keeps going.
            stop_BGS();
            if ((BGS = load_effect(Cache.BGSlist, "BGS", filename, pitch)) == null) return;
            BGS.IsLooped = true;
            apply_bgs_volume_change();
            BGS.Play();
        }

        public void play_ME(string filename, int volume, int pitch)
        {
            stop_ME();
            MEvolume = MathHelper.Clamp(volume / 100f, 0, 1);
            if ((ME = load_song("ME", filename)) == null) return;
            // The |= keeps a pending restart that was already set and adds one when the BGM is
            // actually playing. A paused BGM is not marked, so it is not resumed after the ME.
            meStoppingBGM |= BGM != null && MediaPlayer.Queue.ActiveSong == BGM && MediaPlayer.State == MediaState.Playing;
            MediaPlayer.IsRepeating = false;
            MediaPlayer.Play(ME);
            apply_me_volume_change();
        }

        public void stop_ME()
        {
            // MediaPlayer.Stop runs only when ME is the active song, so stopping the ME never cuts
            // off a BGM that has taken over the player.
            if (ME != null && MediaPlayer.Queue.ActiveSong == ME) MediaPlayer.Stop();
            ME?.Dispose();
            ME = null;
        }

        public void stop_SE()
        {
            foreach (WeakReference reference in instance_list)
                (reference.Target as SoundEffectInstance)?.Stop();
            instance_list.Clear();
        }

        public void stop_BGM()
        {
            if (BGM != null && MediaPlayer.Queue.ActiveSong == BGM) MediaPlayer.Stop();
            BGM?.Dispose();
            BGM = null;
            BGMfading = meStoppingBGM = false;
        }

        public void stop_BGS()
        {
            // This disposes only the current BGS; an instance that is fading in BGStoSTOP is left
            // to update.
            BGS?.Dispose();
            BGS = null;
        }

        public void stop_BGS(bool timed)
        {
        }

        public void stop_BGM(string new_filename)
        {
        }

        public void stop_ME(string new_filename)
        {
        }

        public void bgm_fade(int milliseconds)
        {
            // This only starts the fade, and update does the rest. Milliseconds are converted to
            // seconds to match update's timestep; for example, 1500 gives 1.5.
            BGMfading = true;
            BGMtime = 0;
            BGMfadeoff = milliseconds / 1000f;
        }

        public void bgm_pause()
        {
            // Pausing and resuming affect the player only while BGM is the active song, so an ME
            // is never paused by mistake.
            if (BGM != null && MediaPlayer.Queue.ActiveSong == BGM) MediaPlayer.Pause();
        }

        public void bgm_unpause()
        {
            if (BGM != null && MediaPlayer.Queue.ActiveSong == BGM) MediaPlayer.Resume();
        }

        SoundEffectInstance BGStoSTOP;

        public void bgs_fade(int milliseconds)
        {
            // A fade still in progress is cut short by disposing its instance. The current BGS
            // becomes the fading one and BGS is cleared, so a later play_BGS does not dispose it.
            BGStoSTOP?.Dispose();
            BGStoSTOP = BGS;
            BGS = null;
            BGSfading = true;
            BGStime = 0;
            BGSfadeoff = milliseconds / 1000f;
        }

        public void bgs_pause()
        {
            BGS?.Pause();
        }

        public void bgs_unpause()
        {
            BGS?.Resume();
        }

        public void ClearLastBGS()
        {
        }

        public void ClearLastBGM()
        {
        }
        #endregion

        /// <summary>
        /// Percentage 0 through 100 participation into the game sound loudness
        /// The game sound loudness is defined by our output level for SE, BGM, BGS and ME
        /// </summary>

        public int MusicVolume_100
        {
            // The percent becomes a factor, so 50 gives 0.5, and it is applied at once through
            // musicVolume. No clamp is applied here, so 150 gives 1.5.
            set { musicVolume = value / 100f; }
        }

        /// <summary>
        /// Percentage 0 through 100 participation into the game sound loudness
        /// The game sound loudness is defined by our output level for SE, BGM, BGS and ME
        /// </summary>

        public int SoundVolume_100
        { set { soundVolume = value / 100f; } }

        public void CheckResume()
        { }

        public void OnGameDeActivated()
        {
        }

        public void OnGameActivated()
        {
        }

        BGM bgm_for_unmute;
        BGS bgs_for_unmute;

        void applyUnmuted()
        {
        }

        void applyMuted()
        {
        }
    }
}
