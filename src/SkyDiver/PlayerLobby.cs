/*
 * Runs the lobby before the ride. Lobby players are switched on at random, one every two seconds,
 * while a coroutine counts down gameStartTime on the SkyDiver UI. When the countdown ends,
 * CreateLobby activates every player, sends their NavMeshAgents to destination with the Run
 * trigger, waits controlsDelay seconds and fades the screen. The fader's Switch callback starts
 * SkyDiver's controller and deactivates the lobby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using SelnoRel;
namespace SkyDiver
{
    public class PlayerLobby : MonoBehaviour
    {
        private NavMeshAgent agent;
        private Animator anim;
        [SerializeField]
        private Transform destination;

        [System.Serializable]
        public class Player
        {
            [SerializeField] private string name;
            public GameObject player;
            public Transform agentTarget;
        }

        [SerializeField]
        private List<Player> players;

        /// <summary>
        /// Seconds elapsed since Start, measured against delayTime, which is Time.time at Start.
        /// </summary>
        private float currentTime;
        private float delayTime;

        /// <summary>
        /// Seconds between sending the players running and starting the fade.
        /// </summary>
        [SerializeField]
        private float controlsDelay = 2;
        /// <summary>
        /// Length of the countdown in seconds.
        /// </summary>
        [SerializeField]
        private float gameStartTime = 20;

        /// <summary>
        /// Counts the players that ActivePlayer has actually switched on; the repeat stops when it
        /// reaches the list size.
        /// </summary>
        private int index = 0;

        /// <summary>
        /// Each run handles one frame and then starts a fresh copy of itself, so the timer text
        /// updates every frame; with gameStartTime 20 and 5 s elapsed it shows 15. When the elapsed
        /// time reaches gameStartTime, it starts CreateLobby instead of another copy, which ends
        /// the countdown.
        /// </summary>
        IEnumerator TimeCounter()
        {
            currentTime = Time.time - delayTime;
            SkyDiver.Instance.uiController.ShowTimerText(gameStartTime - currentTime);
            yield return null;

            if (currentTime >= gameStartTime)
            {
                StopCoroutine(CreateLobby());
                StartCoroutine(CreateLobby());
                StopCoroutine(TimeCounter());
            }
            else
            {
                StopCoroutine(TimeCounter());
                StartCoroutine(TimeCounter());

            }
        }

        // Start is called before the first frame update
        void Start()
        {
            print("robin is called");
            delayTime = Time.time;
            // The method is named by string, so the name has to match; the first call comes after
            // 1 s, then one every 2 s.
            InvokeRepeating("ActivePlayer", 1, 2);
            StopCoroutine(TimeCounter());
            StartCoroutine(TimeCounter());
        }

        /// <summary>
        /// An empty list cancels the repeat on the first call. Picking a slot that is empty or
        /// already active just uses up that call.
        /// </summary>
        private void ActivePlayer()
        {
            if (index >= players.Count)
            {
                CancelInvoke();
                return;
            }

            // The int overload excludes its upper bound, so playerIndex lies between 0 and
            // Count-1.
            int playerIndex = UnityEngine.Random.Range(0, players.Count);

            if (playerIndex < players.Count)
            {
                if (players[playerIndex].player && !players[playerIndex].player.activeInHierarchy)
                {
                    players[playerIndex].player.SetActive(true);
                    index++;
                }
            }
        }

        /// <summary>
        /// The agent and anim fields are reused for each player and afterwards hold the last one's
        /// components.
        /// </summary>
        IEnumerator CreateLobby()
        {
            foreach (Player item in players)
            {
                if (item.player)
                {
                    item.player.SetActive(true);
                    anim = item.player.GetComponent<Animator>();
                    agent = item.player.GetComponent<NavMeshAgent>();
                    if (agent)
                    {
                        agent.SetDestination(destination.position);
                    }
                    if (anim)
                    {
                        anim.SetTrigger("Run");
                    }
                }
            }

            yield return new WaitForSeconds(controlsDelay);
            // Subscribing before calling Fade puts StartController in place before the fader can
            // raise Switch.
            ScreenFader.Switch += StartController;
            ScreenFader.Instance.Fade(0);

            yield return null;
            StopCoroutine(CreateLobby());
        }
        /// <summary>
        /// Unsubscribes so a later fade does not start the controller again, then hides the lobby.
        /// </summary>
        void StartController()
        {
            SkyDiver.Instance.StartController();
            ScreenFader.Switch -= StartController;
            this.gameObject.SetActive(false);
        }
    }
}
