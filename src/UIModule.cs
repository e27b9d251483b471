using UnityEngine;

namespace common {
	/// <summary>
	/// Size of the UI canvas in UI units: 1024 wide, height from the screen's aspect.
	/// </summary>
	public class UIModule {
		private static UIModule _instance;
		public static UIModule instance {
			get {
				if (_instance == null) {
					_instance = new UIModule ();
				}
				return _instance;
			}
		}

		public float actualWidth {
			get { return 1024f; }
		}

		public float actualHeight {
			get { return 1024f * Screen.height / Screen.width; }
		}
	}
}
