/*
 * Drives the main menu through the shared GameControllers state. Button methods only set GameState
 * (and for StartGame, the "LevelName" pref), and the subscribed handler reacts to each change. It
 * plays the old state's exit clip and the new state's clip, fades the background, or loads
 * "LoadScene". Animations and fades use unscaled time, so they keep running when the time scale is
 * zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace CarsBattleRoyal
{
    public class MenuController1 : MonoBehaviour
    {
        [SerializeField]
        private Image _background;
        private Animator _animator;

        private void Start()
        {
            _animator = GetComponent<Animator>();
            GameControllers.GameState = GameState.MainMenu;
        }

        /// <summary>
        /// Subscribing in Awake, before Start assigns MainMenu, means the handler is already
        /// registered when that first state is set.
        /// </summary>
        private void Awake()
        {
            GameControllers.OnGameStateChanged += OnGameStateChanged;
        }

        private void OnDestroy()
        {
            GameControllers.OnGameStateChanged -= OnGameStateChanged;
        }

        private void OnGameStateChanged(GameState lastState, GameState newState)
        {
            // The animation coroutine runs alongside the fades started below; nothing here waits
            // for it to finish.
            StartCoroutine(PlayAnim(newState, lastState, _animator));
            switch (lastState)
            {
                case GameState.None:
                    break;
                case GameState.MainMenu:
                    // Leaving the main menu fades the background from transparent to opaque.
                    StartCoroutine(FadeImage(_background, 0f, 1f));
                    break;
                case GameState.LoadGame:
                    break;
                case GameState.EndGame:
                    break;
                default:
                    break;
            }

            switch (newState)
            {
                case GameState.None:
                    break;
                case GameState.MainMenu:
                    // Entering the main menu fades the background from opaque to transparent.
                    StartCoroutine(FadeImage(_background, 1, 0));
                    break;
                case GameState.LoadGame:
                    SceneManager.LoadScene("LoadScene");
                    break;
                case GameState.EndGame:
                    break;
                default:
                    break;
            }
        }

        public static IEnumerator PlayAnim(GameState newState, GameState lastState, Animator animator)
        {
            // An exit clip is looked up as "<state> 0", for example "Settings 0". If there is no
            // such state, a fixed half-second realtime wait takes its place.
            if (!animator.HasState(0, Animator.StringToHash($"{lastState} 0")))
                yield return new WaitForSecondsRealtime(.5f);
            else
            {
                animator.Play($"{lastState} 0", 0);
                // Waiting one frame lets the Animator switch to the new state before its
                // normalized time is read.
                yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);

                // normalizedTime reaches 1 when one full pass of the clip has played.
                while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                {
                    yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
                }
            }
            // The entry clip uses the bare state name, such as "MapSelect", and has the same
            // half-second fallback.
            if (!animator.HasState(0, Animator.StringToHash($"{newState}")))
                yield return new WaitForSecondsRealtime(.5f);
            else
            {
                animator.Play(newState.ToString(), 0);
                yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);

                while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                {
                    yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
                }
            }
        }

        public static IEnumerator FadeImage(Image image, float start, float end)
        {
            // If the alpha is already within 0.01 of the target, nothing is done, so a repeated
            // fade does not flash.
            if (Mathf.Abs(image.color.a - end) < 0.01f)
                yield break;
            float time = 0;
            // The fade lasts about 0.2 s. At time 0.1, fading 0→1 gives alpha 0.5. The last step
            // can pass 0.2, but Lerp clamps t at 1, so the alpha ends exactly at the target.
            while (time <= 0.2f)
            {
                time += Time.unscaledDeltaTime;
                // The color is reset to white, so any tint set on the image is replaced.
                image.color = new Color(1, 1, 1, Mathf.Lerp(start, end, time / 0.2f));
                yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
            }
        }

        public void OpenSocNetwork(bool fb)
        {
            Application.OpenURL(fb ? GameContstants.FacebookPage : GameContstants.VKPage);
        }

        public void OpenStore()
        {
            Application.OpenURL(GameContstants.GooglePlayPage);
        }

        public void DeveloperPage()
        {
            Application.OpenURL(GameContstants.DeveloperPageGooglePlay);
        }

        public void StartGame(string levelName)
        {
            // The name is stored here so the loading scene can read it from the same "LevelName"
            // key.
            PlayerPrefs.SetString("LevelName", levelName);
            GameControllers.GameState = GameState.LoadGame;
        }

        public void Menu()
        {
            GameControllers.GameState = GameState.MainMenu;
        }

        public void Settings()
        {
            GameControllers.GameState = GameState.Settings;
        }

        public void Quit()
        {
            GameControllers.GameState = GameState.Quit;
        }

        public void MapSelect()
        {
            GameControllers.GameState = GameState.MapSelect;
        }

        public void ToBackState()
        {
            // This returns to whatever GameControllers reports as the previous state.
            GameControllers.GameState = GameControllers.LastState;
        }

        public void QuitGame()
        {
            Application.Quit();
        }
    }
}
