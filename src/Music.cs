/*
 * Drives the XNA MediaPlayer for background music. The constructor loads four songs into static
 * fields, turns repeat on, sets music volume level Two and leaves the player stopped. SetSong
 * picks a track and repeat mode for a game phase but does not start it; Play starts it. Pause,
 * Resume and Stop only record a wanted state, which Update applies against MediaPlayer.State on
 * each call. With repeat off, Update spots the end of a level track and plays the next one in a
 * three-track rotation that it shares with SetSong through previousSongNumber.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
#endregion

namespace SyviVan
{
    public class Music
    {
        #region Members
        /// <summary>
        /// The wanted player state. Update compares it with MediaPlayer.State and acts on any
        /// difference.
        /// </summary>
        public enum PlayState
        {
            Playing = 1, Paused = 2, Stopped = 3, Resume = 4
        }

        /// <summary>
        /// These levels are mapped to fixed volumes by SetMusicVolume and SetSoundEffectVolume.
        /// </summary>
        public enum VolumeLevel
        {
            Off = 0, One = 1, Two = 2, Three = 3, Four = 4, Five = 5
        }
        #endregion
        //---------------------------------

        #region Properties
        public VolumeLevel CurrentMusicVolumeLevel;

        /// <summary>
        /// Setting this has no effect until SetSoundEffectVolume is called with a category.
        /// </summary>
        public VolumeLevel CurrentSoundEffectVolumeLevel;

        /// <summary>
        /// Pause, Resume and Stop write this, and Update carries it out on its next call.
        /// </summary>
        public PlayState CurrentPlayState;
        #endregion
        //---------------------------------

        #region Fields
        private static Song levelMusic1;

        private static Song levelMusic2;
        
        private static Song levelMusic3;
        
        private static Song introMusic;

        private PlayState currentPlayState;

        /// <summary>
        /// Update stores MediaPlayer.State here at the end of each call. This lets it see a
        /// Playing-to-Stopped change, which marks the end of a non-repeating song.
        /// </summary>
        private MediaState previousMediaState;

        private Song currentPlayingSong;

        /// <summary>
        /// Each branch that picks a track writes this, always as the number of the track after it.
        /// </summary>
        private int songNumber;

        private int previousSongNumber;
        #endregion
        //---------------------------------

        #region Methods
        public Music(ContentManager content)
        {
            MediaPlayer.IsRepeating = true;
            MediaPlayer.IsShuffled = false;

            CurrentMusicVolumeLevel = VolumeLevel.Two;
            CurrentSoundEffectVolumeLevel = VolumeLevel.Three;

            // This applies level Two, which is 0.25, before any song loads.
            SetMusicVolume();

            //Background Music
            levelMusic1 = content.Load<Song>(@"Audio\VolcanoLevel1");
            levelMusic2 = content.Load<Song>(@"Audio\Hypership2");
            levelMusic3 = content.Load<Song>(@"Audio\VolchaosLevel2");
            introMusic = content.Load<Song>(@"Audio\VolchaosLevel2");

            CurrentPlayState = PlayState.Stopped;
            previousMediaState = MediaState.Stopped;
            previousSongNumber = 0;

            // SetSong(0) only turns repeat on. No track is chosen here, so SetSong(1) or
            // SetSong(2) must run before Play.
            SetSong(0);
            // Stop sets CurrentPlayState to Stopped, so Update keeps the player halted until Play
            // or Resume is called.
            Stop();
        }

        /// <summary>
        /// The argument is a game phase: 0 menu, 1 level, 2 intro, 3 credits. Any other value, and
        /// case 3, changes nothing. No case starts playback.
        /// </summary>
        public void SetSong(int levelNumber)
        {
            switch (levelNumber)
            {
                case 0:   //Menu
                    MediaPlayer.IsRepeating = true;
                break;

                case 1:   //Play
                    // Turning repeat off lets the player stop when a track ends. Update uses that
                    // stop to move to the next track.
                    MediaPlayer.IsRepeating = false;
                    // previousSongNumber holds the last level track chosen, 0 meaning none yet or
                    // the third; each call moves one step through the sequence.
                    if (previousSongNumber == 0)
                    {
                        currentPlayingSong = levelMusic1;
                        songNumber = 2;
                        previousSongNumber = 1;
                    }
                    else if (previousSongNumber == 1)
                    {
                        currentPlayingSong = levelMusic2;
                        songNumber = 3;
                        previousSongNumber = 2;
                    }
                    else
                    {
                        // As in Update, previousSongNumber goes back to 0, so the next level
                        // start picks levelMusic1 again.
                        currentPlayingSong = levelMusic3;
                        songNumber = 1;
                        previousSongNumber = 0;
                    }

                    // Without this reset, a player left stopped after an earlier track, with
                    // Playing recorded last update, would be taken by the next Update as a song
                    // end. It would then advance the rotation a second time before Play.
                    previousMediaState = MediaState.Stopped;
                break;

                case 2:   //Intro
                    MediaPlayer.IsRepeating = true;
                    currentPlayingSong = introMusic;
                break;

                case 3:   //Credits
                break;
            }
        }

        /// <summary>
        /// This must be called again after CurrentMusicVolumeLevel changes. The scale runs from 0
        /// to 1: for example, Three gives 0.5 and Five gives 1.0. A value outside the enum leaves
        /// the volume as it was.
        /// </summary>
        public void SetMusicVolume()
        {
            switch (CurrentMusicVolumeLevel)
            {
                case VolumeLevel.Off:
                    MediaPlayer.Volume = 0.0f;
                break;

                case VolumeLevel.One:
                    MediaPlayer.Volume = 0.1f;
                break;

                case VolumeLevel.Two:
                    MediaPlayer.Volume = 0.25f;
                break;
            
                case VolumeLevel.Three:
                    MediaPlayer.Volume = 0.5f;
                break;

                case VolumeLevel.Four:
                    MediaPlayer.Volume = 0.75f;
                break;
                
                case VolumeLevel.Five:
                    MediaPlayer.Volume = 1.0f;
                break;
            }
        }

        /// <summary>
        /// An XACT AudioCategory takes a volume factor where 1.0 is the authored level. So Three
        /// keeps sounds unchanged, Five doubles them and Off silences them.
        /// </summary>
        public void SetSoundEffectVolume(AudioCategory soundEffectCategory)
        {
            switch (CurrentSoundEffectVolumeLevel)
            {
                case VolumeLevel.Off:
                    soundEffectCategory.SetVolume(0.0f);
                    break;

                case VolumeLevel.One:
                    soundEffectCategory.SetVolume(0.1f);
                    break;

                case VolumeLevel.Two:
                    soundEffectCategory.SetVolume(0.5f);
                    break;

                case VolumeLevel.Three:
                    soundEffectCategory.SetVolume(1.0f);
                    break;

                case VolumeLevel.Four:
                    soundEffectCategory.SetVolume(1.5f);
                    break;

                case VolumeLevel.Five:
                    soundEffectCategory.SetVolume(2.0f);
                    break;
            }
        }

        public void Update()
        {
            switch (CurrentPlayState)
            {
                case PlayState.Playing:     //Music is playing
                    if (!MediaPlayer.IsRepeating)   //if repeating is off update MediaPlayer to next song in sequence
                    {
                        // A song is treated as ended only when the player is Stopped now but was
                        // Playing on the last call. Stop() moves CurrentPlayState to Stopped, so a
                        // deliberate stop never reaches this branch.
                        if (MediaPlayer.State == MediaState.Stopped && previousMediaState == MediaState.Playing)  //Check for media player state stopped, and playing in last update
                        {
                            // This uses the same rotation as SetSong case 1. Starting from 0, song
                            // ends play levelMusic1, then levelMusic2, then levelMusic3, and then
                            // levelMusic1 again.
                            if (previousSongNumber == 0)
	                        {
                                currentPlayingSong = levelMusic1;
                                songNumber = 2;
                                previousSongNumber = 1;
	                        }
                            else if (previousSongNumber == 1)
                            {
                                currentPlayingSong = levelMusic2;
                                songNumber = 3;
                                previousSongNumber = 2;
                            }
                            else
                            {
                                currentPlayingSong = levelMusic3;
                                songNumber = 1;
                                previousSongNumber = 0;
                            }

                            Play();
                        }
                    }
                break;

                case PlayState.Paused:    //Music is paused
                    // Pause is requested on every call until the player reports Paused.
                    if (MediaPlayer.State != MediaState.Paused)
                    {
                        MediaPlayer.Pause();
                    }
                break;

                case PlayState.Stopped:    //Music is stopped
                    if (MediaPlayer.State != MediaState.Stopped)
                    {
                        MediaPlayer.Stop();
                    }
                break;

                // Resume is a one-shot request: it becomes Playing, resuming the player first if
                // needed, so the end-of-song check runs from the next update.
                case PlayState.Resume:    //Music is set to resume
                    if (MediaPlayer.State != MediaState.Playing)
                    {
                        MediaPlayer.Resume();
                    }
                    CurrentPlayState = PlayState.Playing;
                break;
            }

            // This is recorded after any Play or Resume above, so the next call compares against
            // the state reached in this one.
            previousMediaState = MediaPlayer.State;
        }

        public void Play()
        {
            // This restarts currentPlayingSong from the beginning and sets the state at once,
            // without waiting for Update.
            MediaPlayer.Play(currentPlayingSong);
            CurrentPlayState = PlayState.Playing;
        }

        public void Stop()
        {
            MediaPlayer.Stop();
            CurrentPlayState = PlayState.Stopped;
        }

        public void Pause()
        {
            CurrentPlayState = PlayState.Paused;
        }

        public void Resume()
        {
            CurrentPlayState = PlayState.Resume;
        }

        public void Loop(bool doLoop)
        {
            // Passing false during a level track turns on Update's move to the next track when the
            // song ends.
            MediaPlayer.IsRepeating = doLoop;
        }
        #endregion        
    }
}
