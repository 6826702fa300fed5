/*
 * Runs a planted bomb's countdown, beeps, blast and defusal. SetDetail arms the bomb and starts
 * BombCounter. Each frame BombCounter shows the time left and switches to a fast beep near the
 * end, then either blasts, stops after a defuse, or starts itself again. ShowButton offers
 * defusing while a defuse kit is held and hooks DefuseBomb to the UI defuse event. DefuseBomb sets
 * isDefuse, which ends the countdown and makes later ShowButton calls do nothing. Enemy bombs arm
 * themselves when enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SelnoRel;

namespace BombPlanting
{
    public class PlantedBombBehaviour : MonoBehaviour
    {
        public bool isPlanted = false;
        [SerializeField] public bool isDefuse = false;
        [SerializeField] GameObject blastEffect;
        [SerializeField] GameObject blastIndicator;
        [SerializeField] Text showDigit;
        [SerializeField] TextMesh reminderText;
        [SerializeField] AudioSource audioSource;
        [SerializeField] AudioClip beepSound;
        [SerializeField] AudioClip fastBeepSound;
        [SerializeField] LayerMask hitMask;
        [SerializeField] float hitRadius;
        /// <summary>
        /// Seconds from arming to blast; SetDetail overwrites it with its blastTime argument.
        /// </summary>
        [SerializeField] float bombExplosionTime = 15;
        [SerializeField] bool IsEnemyBomb = false;

        [SerializeField] bool hasDefuseKit = false;

        float currentTime;
        /// <summary>
        /// Time.time at arming; elapsed time is measured from it, so arming again restarts the full
        /// countdown.
        /// </summary>
        float subtractionTime;
        float reminderTime;
        float defuseTime;

        void OnEnable()
        {
            // Enemy bombs arm where they stand with their serialized time, because a zero
            // showPoint leaves the position unchanged.
            if(IsEnemyBomb)
            {
               SetDetail("2354912584", bombExplosionTime, Vector3.zero); 
                defuseTime = GameController.Instance.gameData.DefuseTime;
            }
            
        }

        public void ShowButton(bool isActive)
        {
            // Once defused, the bomb offers no further defuse button.
            if (isDefuse) return;

            hasDefuseKit = GameController.Instance.gameData.HasDefuseKit;

            if(hasDefuseKit)
            {
                if (isActive)
                {
                    RFPSUIController.OnBombDefused += DefuseBomb;
                }
                else
                {
                    RFPSUIController.OnBombDefused -= DefuseBomb;
                }

                // Shows or hides the defuse button, passing defuseTime as its duration.
                RfpsGameController.Instance.uiController.ShowDefuseBombButton(isActive, defuseTime);
            }
            else if(isActive)
            {
                PopUpSystem.Instance.ShowPopUp("Don't have Defuse Kit", "OK", "Watch Video",
                "You dont have Defuse Kit to Defuse the Bomb pick aur Watch Video to get DefuseKit");

                PopUpSystem.NoButton += WatchVideo;
            }

        }

        void WatchVideo()
        {
            print("Watch video");
            PopUpSystem.NoButton -= WatchVideo;
            RFPSUIController.OnBombDefused -= DefuseBomb;
        }

        public void SetDetail(string bombDigits, float blastTime, Vector3 showPoint)
        {
            if (showDigit)
            {
                showDigit.text = bombDigits;
            }

            // Vector3.zero means keep the current position, so a bomb cannot be placed at the
            // world origin this way.
            if (showPoint != Vector3.zero)
            {
                transform.position = showPoint;
            }

            bombExplosionTime = blastTime;
            blastIndicator.SetActive(true);
            subtractionTime = Time.time;
            isPlanted = true;
            audioSource.mute = false;
            PlayBeepSound(false);
            StopCoroutine(BombCounter());
            StartCoroutine(BombCounter());
        }

        IEnumerator BombCounter()
        {
            // Worked case: armed at Time.time 100 with blastTime 15, at Time.time 112.5
            // currentTime is 12.5 and reminderTime is 2.5, so the fast beep starts.
            currentTime = Time.time - subtractionTime;
            reminderTime = bombExplosionTime - currentTime;
            RfpsGameController.Instance.uiController.ShowTimerText(reminderTime);

            // The fast beep starts once, on the first pass of the last 3 seconds, and plays through.
            if (reminderTime <= 3 && audioSource.clip != fastBeepSound)
            {
                PlayBeepSound(true);
            }
            yield return null;

            // This check uses the elapsed time taken before the yield, one frame earlier.
            if (currentTime >= bombExplosionTime)
            {
                print("blast");
                BlastBomb();
                RfpsGameController.Instance.uiController.ShowTimerText(0);
                StopCoroutine("BombCounter");
            }
            else if (currentTime < bombExplosionTime && isDefuse)
            {
                RfpsGameController.Instance.uiController.ShowTimerText(0);
                StopCoroutine("BombCounter");
            }
            else
            {
                StopCoroutine("BombCounter");
                // Each pass starts a fresh coroutine that waits a frame, so the loop runs once per
                // frame until a blast or a defuse.
                StartCoroutine(BombCounter());
            }
        }



        void BlastBomb()
        {
            isPlanted = false;
            Instantiate(blastEffect, transform.position, Quaternion.identity);
            // Gathers colliders within hitRadius on the layers in hitMask; each one only logs a
            // message.
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, hitRadius, hitMask);

            if (hitColliders.Length > 0)
            {
                for (int item = 0; item < hitColliders.Length; item++)
                {
                   print("Apply Damage");
                }
            }

            // Deactivating the object also stops any coroutine still running on it.
            gameObject.SetActive(false);
        }

        void PlayBeepSound(bool isFastBeep)
        {
            if (isFastBeep)
            {
                audioSource.clip = fastBeepSound;
            }
            else
            {
                audioSource.clip = beepSound;
            }

            audioSource.Play();
        }

        public void DefuseBomb()
        {
            // Only a planted bomb is defused; the handler is unhooked from the UI event in either
            // case.
            if (isPlanted)
            {
                // isDefuse makes BombCounter stop on its next pass and blocks ShowButton.
                isDefuse = true;
                audioSource.mute = true;
                audioSource.Pause();
                isPlanted = false;
                blastIndicator.SetActive(false);
            }

            RFPSUIController.OnBombDefused -= DefuseBomb;

        }

    }
}
