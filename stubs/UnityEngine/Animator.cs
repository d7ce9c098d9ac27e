// Stand-in for the Unity engine: Animator (no clips are played, so triggers and updates have nothing to drive).
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Unity's parameter hash: the CRC-32 of the UTF-8 name.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte value in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= value;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void SetTrigger(int id)
        {
        }

        public void Update(float deltaTime)
        {
        }
    }
}
