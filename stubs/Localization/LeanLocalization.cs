// Stand-in of the localization package (Lean Localization): the scene's localization object and its
// current language; no phrases are translated.
using UnityEngine;

namespace Lean
{
	public class LeanLocalization : MonoBehaviour
	{
		public static LeanLocalization Instance;
		public string CurrentLanguage;

		void Awake() { Instance = this; }

		public void SetLanguage(string newLanguage) { CurrentLanguage = newLanguage; }
	}
}
