// Plays the program's named sounds from their wave files; effects only while General/UseSound is on.
using System.Collections.Generic;
using System.IO;
using System.Media;

namespace Adapa.WinForms
{
    public static class SoundManager
    {
        private static readonly Dictionary<string, KeyValuePair<string, bool>> _Sounds = new Dictionary<string, KeyValuePair<string, bool>>();

        public static void Initialize()
        {
            _Sounds.Clear();
        }

        public static void RegisterSound(string name, string fileName, bool isEffect)
        {
            _Sounds[name] = new KeyValuePair<string, bool>(fileName.Replace('\\', Path.DirectorySeparatorChar), isEffect);
        }

        public static void PlaySound(string name)
        {
            KeyValuePair<string, bool> sound;
            if (_Sounds.TryGetValue(name, out sound) && File.Exists(sound.Key) && (!sound.Value || AppUtils.UserData.asBool("General/UseSound", true)))
            {
                new SoundPlayer(sound.Key).Play();
            }
        }
    }
}
