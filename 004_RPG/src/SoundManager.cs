using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.Timers;

namespace RPG
{
    public sealed class SoundManager
    {
        // Only one song can be played at a time through the Media Player, even with multiple
        // Song instances, so we keep different songs for each type
        Song ME, BGM;

        /// <summary>
        /// Sound effects and ambience go through SoundEffectInstance, so they can overlap the
        /// MediaPlayer track.
        /// </summary>
        SoundEffectInstance SE, BGS;

        // Track the last media player song, so that we can resume when the app is sidelined
        Song MediaPlayer_Now_Playing;

        /// <summary>
        /// Last requested ambience and music, kept so they can be restarted after a pause, resume
        /// or unmute.
        /// </summary>
        public BGS LastBGS;

        public BGM LastBGM;

        #region Volume Control
        public bool BGSfading;
        public bool BGMfading;
        public bool MEfading;

        float BGSvolume, BGMvolume, MEvolume, SEvolume;
        /// <summary>
        /// Elapsed time and length of each fade; while the matching fading flag is set, the fade
        /// factor scales the volume.
        /// </summary>
        float BGStime, BGMtime, MEtime;
        float BGSfadeoff, BGMfadeoff, MEfadeoff;
        float bgm_fade_factor, me_fade_factor, bgs_fade_factor;
        float _musicVolume, _soundVolume;

        /// <summary>
        /// Private music and sound levels; each change must reach the matching
        /// apply_*_volume_change so playing channels pick it up.
        /// </summary>
        float musicVolume
        {
            set
            {
            }
        }

        float soundVolume
        {
            set
            {
            }
        }

        void apply_bgm_volume_change()
        {

        }

        void apply_me_volume_change()
        {
        }

        void apply_se_volume_change()
        {
        }

        void apply_bgs_volume_change()
        {
        }
        #endregion

        #region Mute Control
        bool last_muted;
        #endregion

        /// <summary>
        /// Recently played sounds by name, used to throttle repeats of one effect.
        /// </summary>
        Dictionary<string, int> recently_played_sounds;
        bool meStoppingBGM;
        Dictionary<string, SoundEffect> system_sounds;
        /// <summary>
        /// Weak references, so finished effect instances can be collected without being removed by
        /// hand.
        /// </summary>
        List<WeakReference> instance_list;

        public SoundManager()
        {
        }

        void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Advances fades by timestep and must be called every frame, or fades never finish.
        /// </summary>
        public void update(float timestep)
        {
        }

        #region System Sounds
        private void play_system_sound(string filename)
        {
        }

        public void play_cursor()
        {
        }

        public void play_decision()
        {
        }

        public void play_buzzer()
        {
        }

        public void play_cancel()
        {
        }

        public void play_save()
        {
        }

        public void play_load()
        {
        }

        public void play_actor_collapse()
        {
        }

        public void play_enemy_collapse()
        {
        }

        public void play_escape()
        {
        }

        public void play_evasion()
        {
        }

        public void play_actor_damage()
        {
        }

        public void play_enemy_damage()
        {
        }

        public void play_recovery()
        {
        }

        public void play_battle_start()
        {
        }

        public void play_use_skill()
        {
        }

        public void play_shop()
        {
        }
        #endregion

        #region Sound Effects
        /// <summary>
        /// volume and pitch arrive as integers and are scaled before reaching the audio API.
        /// </summary>
        public void play_SE(string filename, int volume, int pitch)
        {
        }

        public void play_BGM(string filename, int volume, int pitch)
        {
        }

        public void play_BGS(string filename, int volume, int pitch)
        {
        }

        /// <summary>
        /// An ME can stop the BGM for its duration; meStoppingBGM records this so the music can
        /// resume afterwards.
        /// </summary>
        public void play_ME(string filename, int volume, int pitch)
        {
        }

        public void stop_ME()
        {
        }

        public void stop_SE()
        {
        }

        public void stop_BGM()
        {
        }

        public void stop_BGS()
        {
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

        /// <summary>
        /// Fades the BGM out over the given milliseconds instead of stopping it at once.
        /// </summary>
        public void bgm_fade(int milliseconds)
        {
        }

        public void bgm_pause()
        {
        }

        public void bgm_unpause()
        {
        }

        /// <summary>
        /// Old ambience instance held while it fades, so a new BGS can begin right away.
        /// </summary>
        SoundEffectInstance BGStoSTOP;

        public void bgs_fade(int milliseconds)
        {
        }

        public void bgs_pause()
        {
        }

        public void bgs_unpause()
        {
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
            set { }
        }

        /// <summary>
        /// Percentage 0 through 100 participation into the game sound loudness
        /// The game sound loudness is defined by our output level for SE, BGM, BGS and ME
        /// </summary>

        public int SoundVolume_100
        { set { } }

        public void CheckResume()
        { }

        /// <summary>
        /// Pause and resume audio across app backgrounding; CheckResume restarts the remembered
        /// MediaPlayer song.
        /// </summary>
        public void OnGameDeActivated()
        {
        }

        public void OnGameActivated()
        {
        }

        /// <summary>
        /// The music and ambience to restart when sound is unmuted.
        /// </summary>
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
