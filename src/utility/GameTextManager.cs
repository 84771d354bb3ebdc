using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace utility {
    /// <summary>
    /// Game texts by key, from the JSON table shipped in the assembly (Resources/GameText.json),
    /// loaded once on first use.
    /// </summary>
    public class GameTextManager : Singleton<GameTextManager> {
        private Dictionary<string, string> _texts;

        /// <summary>
        /// The text for key; a key the table lacks comes back as it is.
        /// </summary>
        public string get(string key) {
            if (_texts == null) {
                _texts = _load();
            }
            string text;
            return key != null && _texts.TryGetValue(key, out text) ? text : key;
        }

        private static Dictionary<string, string> _load() {
            using (var stream = typeof(GameTextManager).Assembly.GetManifestResourceStream("Resources.GameText.json"))
            using (var reader = new StreamReader(stream)) {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
            }
        }
    }
}
