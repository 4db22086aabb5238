/*
 * Waits 0.3 seconds and then loads the scene named under the "LevelName" pref, or "GameScene" if
 * none is set. While the asynchronous load runs, the image fill shows its progress each frame
 * until the scene switches.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace CarsBattleRoyal
{
    public class LoadGameScene : MonoBehaviour
    {
        [SerializeField]
        private Image _loadingImage;

        private IEnumerator Start()
        {
            yield return new WaitForSeconds(0.3f);
            StartCoroutine(StartLoad());
        }

        private IEnumerator StartLoad()
        {
            AsyncOperation async = SceneManager.LoadSceneAsync(PlayerPrefs.GetString("LevelName", "GameScene"));

            while (!async.isDone)
            {
                _loadingImage.fillAmount = async.progress;
                yield return null;
            }
        }
    }
}
