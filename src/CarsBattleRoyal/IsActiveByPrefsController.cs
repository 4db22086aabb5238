/*
 * Lets a horizontal drag adjust an audio mixer parameter that is stored in PlayerPrefs under the
 * same name as the exposed parameter. Awake applies the saved value once, and each drag stores,
 * saves and reapplies the new value to both the mixer and the percentage label.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CarsBattleRoyal
{
    public class IsActiveByPrefsController : MonoBehaviour, IDragHandler
    {
        [SerializeField]
        private AudioMixer _masterMixer;
        [SerializeField]
        private string _prefsName;
        [SerializeField]
        private Text _text;

        private void Awake()
        {
            SetChange();
        }

        private void SetChange()
        {
            _masterMixer.SetFloat(_prefsName, PlayerPrefs.GetInt(_prefsName, 0));
            // The stored value runs from -80 to 0 and is shown as 0–100%: 0 gives 100%, -40 gives
            // 50% and -80 gives 0%.
            _text.text = (int)Mathf.Lerp(100, 0, PlayerPrefs.GetInt(_prefsName, 0) / -80f) + "%";
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Drag pixels are added to the stored value, which is clamped to -80..0; the int cast
            // drops any fraction.
            PlayerPrefs.SetInt(_prefsName, (int)Mathf.Clamp(PlayerPrefs.GetInt(_prefsName, 0) + eventData.delta.x, -80, 0));
            PlayerPrefs.Save();
            SetChange();
        }
    }
}
