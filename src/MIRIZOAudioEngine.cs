#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
#endregion
namespace Guppy_Collects
{
    // Singleton that plays the sound effects and the looping music track
    public class MIRIZOAudioEngine
    {
        private const string SOUND_FOLDER = "Sounds/";

        private static MIRIZOAudioEngine instance;

        public static MIRIZOAudioEngine GetInstance()
        {
            if (instance == null)
                instance = new MIRIZOAudioEngine();
            return instance;
        }
        private string currentMusic = "";
        private SoundEffectInstance music;
        private MIRIZOAudioEngine() { }

        public string CurrentMusic { get { return currentMusic; } }

        // Plays a sound effect once at the sound effect volume
        public void PlaySound(string name)
        {
            load(name).Play(Game1.SFXVolume / 10f, 0f, 0f);
        }

        // Loops the named track; the same track already playing is left alone
        public void PlayMusic(string name)
        {
            if (name == currentMusic && music != null)
                return;
            if (music != null)
                music.Stop();
            currentMusic = name;
            music = load(name).CreateInstance();
            music.IsLooped = true;
            music.Volume = Game1.MusicVolume / 10f;
            music.Play();
        }

        // Keeps the playing track at the music volume
        public void customUpdate(GameTime gameTime)
        {
            if (music != null)
                music.Volume = Game1.MusicVolume / 10f;
        }

        private SoundEffect load(string name)
        {
            return Game1.INSTANCE.Content.Load<SoundEffect>(SOUND_FOLDER + name);
        }
    }
}
