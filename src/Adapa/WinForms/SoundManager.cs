// The program's named sounds: each one's wave file, and whether it is an effect.
using System.Collections.Generic;
using System.IO;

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
    }
}
