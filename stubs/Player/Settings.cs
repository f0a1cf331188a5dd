// Stand-in of the Unity player: its settings file (the serialized scene settings and the host table).
using System.IO;
using System.Text.Json;

namespace Player
{
    public class Settings
    {
        /// <summary>Port of the server stand-in on 127.0.0.1; 0 picks a free one.</summary>
        public int Port { get; set; }
        public string Platform { get; set; } = "Android";
        public int VersionCode { get; set; } = 1;
        /// <summary>ProjectSetting.assetLoadUrl as the scene serializes it.</summary>
        public string AssetLoadUrl { get; set; }
        /// <summary>HttpHelper.UrlDomain as the scene sets it.</summary>
        public string UrlDomain { get; set; }
        /// <summary>Host names that reach the server stand-in.</summary>
        public string[] Hosts { get; set; } = new string[0];
        /// <summary>The Player's data folder (persistent data, PlayerPrefs, the server's built files).</summary>
        public string DataFolder { get; set; } = "data";
        /// <summary>The device compass's heading in degrees.</summary>
        public float CompassHeading { get; set; }

        public static Settings Load(string path)
        {
            return JsonSerializer.Deserialize<Settings>(File.ReadAllText(path));
        }
    }
}
