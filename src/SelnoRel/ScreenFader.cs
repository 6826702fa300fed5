using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SelnoRel
{
    /// <summary>
    /// Covers the screen, raises Switch while it is covered, and uncovers it again.
    /// </summary>
    public class ScreenFader : MonoBehaviour
    {
        public static ScreenFader Instance;

        public delegate void FadeEvent();
        /// <summary>
        /// Raised once per fade, while the screen is fully covered. Static, so subscribers must
        /// unsubscribe themselves.
        /// </summary>
        public static event FadeEvent Switch;

        [SerializeField] private Image fadeImage;
        [SerializeField] private Color fadeColor = Color.black;
        [SerializeField] [Range(0.1f, 5f)] private float fadeSpeed = 1;
        private Coroutine fadeRoutine;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// A new fade stops one still running, so two routines never write the alpha at once.
        /// </summary>
        public void Fade(float delay)
        {
            fadeImage.gameObject.SetActive(true);
            if (fadeRoutine != null)
            {
                StopCoroutine(fadeRoutine);
            }
            fadeRoutine = StartCoroutine(ScreenFade(delay));
        }

        /// <summary>
        /// Each half takes about fadeSpeed seconds; the covered screen holds for delay seconds
        /// before Switch is raised.
        /// </summary>
        IEnumerator ScreenFade(float delay)
        {
            for (float i = 0.0f; i < 1; i += Time.deltaTime / fadeSpeed)
            {
                fadeImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, i);
                yield return null;
            }
            fadeImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, 1);

            yield return new WaitForSeconds(delay);
            if (Switch != null)
            {
                Switch();
            }

            for (float i = 1.0f; i > 0; i -= Time.deltaTime / fadeSpeed)
            {
                fadeImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, i);
                yield return null;
            }
            fadeImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, 0);
            fadeImage.gameObject.SetActive(false);
            fadeRoutine = null;
        }
    }
}
