/*
 * Runs the bomb-planting screen. It sends plant-button clicks to the controller singleton and
 * shows planting progress as a fill amount and a percentage. It swaps the button and bar for a
 * fade overlay, which fades in, holds, then fades out. At full opacity it calls the controller's
 * Settings(false), so that change happens while the screen is covered.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace BombPlanting
{
    public class BombPlantingUI: MonoBehaviour
    {
        [SerializeField] GameObject plantButton;
        [SerializeField] GameObject progressBar;
        Image filler;
        Text percentage;

        //fade variables
        [SerializeField] Image fadeImage;
        [SerializeField] Color fadeColor;
        [SerializeField] [Range(0f, 3f)] float fadeDelay;
        [SerializeField] [Range(10, 0)] float fadeSpeed=1;
        Coroutine fadeRoutine;

        void Awake()
        {
            if (progressBar){
                filler = progressBar.GetComponentInChildren<Image>();
                // filler ends up holding the first child's Image, so the fill graphic must be
                // child 0 of the bar.
                filler = progressBar.transform.GetChild(0).GetComponent<Image>();
                percentage = progressBar.GetComponentInChildren<Text>();
            }
            
        }
        public void OnPlantingButtonClick(bool isPlanting){
            BombPlantingController.Instance.StartBombPlanting(isPlanting);
        }
        public void ShowProgress(float current, float total){
            
            if (filler){
                filler.fillAmount =current/total;
            }
            if (percentage){
                // With current 1 and total 20 the text reads "05 %", because "00" pads to two
                // digits.
                percentage.text =((current/total)*100).ToString("00")+" %";
            }
        }
        public void ShowUI(bool isTrue){
            plantButton.SetActive(isTrue);
            progressBar.SetActive(isTrue);
            // The overlay is active only while the button and bar are hidden.
            fadeImage.gameObject.SetActive(!isTrue);
        }
        public void Fade(){
            print("i am here");
            fadeImage.gameObject.SetActive(true);
            // Stopping the running fade stops two loops from writing the overlay's alpha at the
            // same time.
            if (fadeRoutine != null) StopCoroutine(fadeRoutine);
            fadeRoutine = StartCoroutine(ScreenFade());
        }
        IEnumerator ScreenFade(){
            // Alpha rises by deltaTime/fadeSpeed each frame, so fadeSpeed is roughly seconds per
            // fade; 1 gives about one second.
            for	(float i = 0.0f; i <= 1; i+=Time.deltaTime/ fadeSpeed ){
                fadeImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, i);
                yield return null;
            }
            yield return new WaitForSeconds(fadeDelay);
            FadeObject();
            for (float i = 1.0f; i >= 0; i-=Time.deltaTime/ fadeSpeed){
                fadeImage.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, i);
                yield return null;
            }
            fadeImage.gameObject.SetActive(false);
            // Clearing the handle records that no fade is running.
            fadeRoutine = null;
        }
        void FadeObject()
        {
            BombPlantingController.Instance.Settings(false);
        }
        
    }
}
