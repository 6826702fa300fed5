/*
 * Failure screen for a lost mission. When it starts, it finds the HUD controller and shows a
 * random score. It notifies AdsManager if one exists, fills in the kill count, and then pauses by
 * setting Time.timeScale to 0. Restart and Menu restore the time scale before loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelnoRel
{
    public class GameFailed : MonoBehaviour
    {

		public GameObject Textparent;
        public Text rankno, Killcount;

		public RFPSUIController uicontroller;



		public Text scoreText;
		public int ScoreValue ;



        [SerializeField]
        private string msg;
        [SerializeField]
        private Text msgText;

		 /// <summary>
		 /// Static, so it survives scene loads. Menu adds one on each visit.
		 /// </summary>
		 public static int rateusCount =1;

        void OnEnable()
        {
        }

        void Start()
        {
			uicontroller = FindObjectOfType<RFPSUIController>();
			// The integer Random.Range excludes its upper bound, so the score is between 200 and
			// 499.
			ScoreValue = Random.Range (200,500);
			scoreText.text = "Score "+ ScoreValue.ToString ();

			if(AdsManager.Instance != null)
			{
				AdsManager.Instance.OnGameFail();
			}

            Gameover_Killcount();
            Time.timeScale = 0;
        }

        public void Gameover_Killcount()
        {
			uicontroller.ShowKillCount(GameController.Instance.killedEnemies,GameController.Instance.maxEnemies);
            
			// Overwrites the label with the bare count, without the maximum.
			Killcount.text = GameController.Instance.killedEnemies.ToString();



        }

        public void ShowKillCount(int killed, int max)
        {
			if (Killcount)
			{
				Killcount.text = killed.ToString("00") + " / " + max.ToString("00");
			}
			else
			{
				return;
			}

        }

        public void SetText(string _msg)
        {
            msg = _msg;
            msgText.text = msg;
        }


        public void Restart() {
			Time.timeScale = 1f;
			RfpsSoundController.Instance.PlaySound(RfpsSoundController.SoundType.Click);


			if (AdsManager.Instance != null) {
				AdsManager.Instance.OnReplayButton ();
			}
			Application.LoadLevel (Application.loadedLevel);
			RfpsSoundController.Instance.PlayMusic (RfpsSoundController.SoundType.GamePlay);
		}

		public void Menu()
        {
			Time.timeScale = 1f;
			RfpsSoundController.Instance.PlaySound(RfpsSoundController.SoundType.Click);
			if (AdsManager.Instance != null) {
				AdsManager.Instance.OnReplayButton ();
			}
			rateusCount++;
            Application.LoadLevel("MainMenu");

        }
    }
}
