using UnityEngine;
using LitJson;

namespace common {
	/// <summary>
	/// Holds the language document: every text of the game by key.
	/// </summary>
	public class DataManager {
		private static DataManager _instance;
		public static DataManager instance {
			get {
				if (_instance == null) {
					_instance = new DataManager ();
				}
				return _instance;
			}
		}

		public JsonData doc;

		public DataManager () {
			doc = JsonMapper.ToObject (Resources.Load<TextAsset> (Config.PATH_DOC).text);
		}
	}
}
