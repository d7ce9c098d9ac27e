// Stand-in for the Unity engine: Resources.Load of text assets from the "Resources" folder beside the game, and TextAsset.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>The file Resources/&lt;path&gt;.&lt;any extension&gt; as a TextAsset, or null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Only TextAsset, or a base type of it, can be loaded here, so any other requested
            // type gives null in this stub, whereas Unity loads any asset type kept in a Resources
            // folder.
            if (string.IsNullOrEmpty(path) || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string folder = Path.GetDirectoryName(full);
            string fileName = Path.GetFileName(full);
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string[] files = Directory.GetFiles(folder, fileName + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) == fileName)
                {
                    return new TextAsset(File.ReadAllBytes(file)) { name = fileName };
                }
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        [SerializeField] private byte[] m_Bytes;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        /// <summary>The content read as UTF-8 (a byte order mark is dropped).</summary>
        public string text
        {
            get
            {
                string decoded = Encoding.UTF8.GetString(m_Bytes);
                return decoded.Length > 0 && decoded[0] == '\uFEFF' ? decoded.Substring(1) : decoded;
            }
        }
    }
}
