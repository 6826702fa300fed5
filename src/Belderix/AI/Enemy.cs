/*
 * Runs an enemy's combat AI as a coroutine state machine and handles its damage and death. Start
 * takes the player from the game controller and StartAI picks a loop by behaviour. Each pass of
 * StateMachine or AggressiveStateMachine runs the case for currentState, sets the next state,
 * waits a frame and restarts itself until the state is Death or the player is dead. ApplyDamage
 * lowers health and shows a floating damage number through HealthText and ShowText. At zero health
 * it halts the loops, swaps in a pooled ragdoll that gets random drops and matching body parts,
 * reports the kill and destroys the enemy.
 */
using SelnoRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Inventoryy;

namespace Belderix.AI
{
    public class Enemy : AI
    {
        /// <summary>
        /// Cached player component; its transform becomes player, and its isDead flag ends both
        /// loops.
        /// </summary>
        private FPSPlayer fpsPlayer;

        /// <summary>
        /// Optional floating text; HealthText does nothing when it is unassigned.
        /// </summary>
        [SerializeField]
        TextMesh healthText;
        [SerializeField]
        private AudioClip hitSound;
        [SerializeField]
        private AudioClip deathSound;

        /// <summary>
        /// Item types the ragdoll may drop; getRandomList draws distinct entries from it.
        /// </summary>
        [SerializeField]
        private List<InventoryType> onDeathDropList;

        /// <summary>
        /// This enemy's parts, matched by name against the ragdoll's parts when it dies.
        /// </summary>
        [SerializeField]
        private List<GameObject> bodyParts;

        /// <summary>
        /// Start and end of the damage text's rise, captured by HealthText on the first hit.
        /// </summary>
        Vector3 startPosition;
        Vector3 endPosition;
        GameObject dead;
        bool isValueSet = false;
        /// <summary>
        /// Player distance below which a gun-armed enemy switches to its knife, and above which a
        /// covering enemy may throw a grenade: at 3 it takes the knife, at 5 it may throw.
        /// </summary>
        float knifeDistance = 4f;

        #region Hitpoint

        [SerializeField]
        [Space]
        [Header("--------Health && Damage------")]
        float maxHealth = 100;

        [SerializeField]
        float currentHealth = 100;

        Vector3
            attackerPos2,
            attackDir2;

        LayerMask raymask = 8192;

        #endregion Hitpoint

        #region Internal methods

        /// <summary>
        /// The player and animator are set before base.Start() runs, and the AI loop starts only
        /// after it.
        /// </summary>
        protected override void Start()
        {
            animator = GetComponent<Animator>();

            fpsPlayer = RfpsGameController.Instance.fpsPlayer;

            player = fpsPlayer.gameObject.transform;

            base.Start();

            StartAI();
        }

        /// <summary>
        /// CoverAttack and any other behaviour start no loop, so the enemy stays inactive.
        /// </summary>
        protected override void StartAI()
        {
            switch (currentBehavior)
            {
                case Behaviour.StationaryAttack:
                    StopCoroutine(nameof(StateMachine));
                    StartCoroutine(StateMachine());

                    break;

                case Behaviour.AggressiveAttack:
                    StopCoroutine(nameof(AggressiveStateMachine));
                    StartCoroutine(AggressiveStateMachine());

                    break;

                case Behaviour.CoverAttack:

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Runs one state per call: the case sets currentState, then the tail waits a frame and
        /// restarts this coroutine, so a state that leaves currentState unchanged, like FIRE,
        /// repeats on the next pass.
        /// </summary>
        IEnumerator StateMachine()
        {
            switch (currentState)
            {
                case State.IDLE:
                    print("Idle");
                    Idle();
                    yield return new WaitUntil(() => IsAlert());

                    currentState = State.ALERT;
                    break;

                case State.ALERT:
                    print("alert");
                    // Marks the chosen cover point as occupied before moving there; without a free
                    // point the enemy aims from where it stands.
                    CoverPoint cover = GetCoverPoint();
                    if (cover)
                    {
                        print("Cover available");
                        cover.inCover = true;
                        SetAgentPosition(cover.transform.position, false);

                        yield return new WaitUntil(() => IsReached());
                    }

                    currentState = State.AIM;
                    break;

                case State.AIM:
                    print("aim");
                    Aim();

                    currentState = State.FIRE;
                    break;

                case State.FIRE:
                    // Without line of sight a knife-armed enemy chases; a gun-armed one within
                    // knifeDistance takes the knife and waits a second, staying in FIRE so the
                    // next pass re-checks.
                    if (!IsAlert() && hasknife)
                    {
                        currentState = State.CHASE;
                        SetAgentPosition(player.position, false);
                    }
                    else if (!hasknife && IsAlert() && getPlayerDistance() < knifeDistance)
                    {
                        SelectKnife();
                        yield return new WaitForSeconds(1f);
                    }
                    else
                    {
                        // Only an enemy without a grenade waits for the enemy check before firing.
                        if (!hasGrenade) yield return new WaitUntil(() => IsDetectEnemy());
                        Fire();
                    }

                    break;
                case State.RELOAD:
                    print("reload");
                    // A knife needs no reload and returns to FIRE; a gun-armed enemy goes to
                    // cover.
                    if (hasknife)
                    {
                        currentState = State.FIRE;
                    }
                    else { currentState = State.COVER; }
                    break;
                case State.CHASE:
                    print("Chase");
                    if (IsAlert())
                    {
                        RunAnimation(false);
                        currentState = State.FIRE;
                    }
                    else
                    {
                        SetAgentPosition(player.position, false);
                    }

                    break;
                // Crouches and waits coverTime, then throws a grenade if allowed and the player is
                // farther than knifeDistance, or else stands and waits two frames before aiming
                // again.
                case State.COVER:
                    print("cover");
                    if (!getIsCrouch())
                    {
                        Crouch(true);
                        ArmsState(3);
                    }

                    yield return new WaitForSeconds(coverTime);

                    if (useGrenadeInCover && getPlayerDistance() > knifeDistance)
                    {
                        currentState = State.GRENADE;
                    }
                    else
                    {
                        if (getIsCrouch())
                        {
                            Crouch(false);
                        }
                        yield return new WaitForEndOfFrame();
                        yield return new WaitForEndOfFrame();

                        currentState = State.AIM;
                    }

                    break;

                case State.GRENADE:
                    print("grenade");
                    SelectGrenade();
                    Pull();

                    yield return new WaitForSeconds(2f);
                    currentState = State.FIRE;
                    break;

                case State.SWITCH_WEAPON:
                    if (!getIsCrouch())
                    {
                        Crouch(true);
                    }

                    print("Switch Weapon");

                    yield return new WaitForSeconds(1f);
                    if (getIsCrouch())
                    {
                        Crouch(false);

                        yield return new WaitForSeconds(1f);
                    }

                    currentState = State.AIM;
                    break;
            }

            yield return null;
            // Reached when the state is Death or the player is dead; the enemy then walks to a
            // random point, stops its run animation and ends every coroutine.
            if (currentState != AI.State.Death && !fpsPlayer.isDead)
            {
                StopCoroutine(nameof(StateMachine));
                StartCoroutine(StateMachine());
            }
            else
            {
                print("Death");
                SetAgentPosition(GetRandomPosition(), false);

                yield return new WaitUntil(() => IsReached());

                RunAnimation(false);
                StopAllCoroutines();
            }
        }

        /// <summary>
        /// Same one-state-per-pass restart loop as StateMachine, but patrols random points first
        /// and seeks cover after firing instead of holding a position.
        /// </summary>
        IEnumerator AggressiveStateMachine()
        {
            switch (currentState)
            {
                case State.IDLE:
                    print("Idle");
                    Idle();
                    // The agent is switched on before the first patrol target is set.
                    agent.enabled = true;
                    SetAgentPosition(GetRandomPosition(), true);

                    currentState = State.PETROL;
                    break;

                case State.PETROL:
                    // Patrol ends when the enemy notices the player; reaching a point only picks
                    // the next one.
                    yield return new WaitUntil(() => IsReached() || IsAlert());

                    if (IsAlert())
                    {
                        WalkAnimation(false);
                        currentState = State.AIM;
                    }
                    else
                    {
                        SetAgentPosition(GetRandomPosition(), true);
                    }

                    break;

                case State.AIM:
                    print("aim");
                    Aim();
                    // Waits until the enemy check passes before firing.
                    yield return new WaitUntil(() => IsDetectEnemy());

                    currentState = State.FIRE;
                    break;

                case State.FIRE:
                    if (!IsAlert())
                    {
                        SetAgentPosition(player.position, false);
                        currentState = State.CHASE;
                    }
                    else if (!hasknife && IsAlert() && getPlayerDistance() < knifeDistance)
                    {
                        SelectKnife();
                        yield return new WaitForSeconds(1f);
                    }

                    else
                    {
                        // Also wakes if line of sight is lost, so the next pass in FIRE can switch
                        // to CHASE.
                        yield return new WaitUntil(() => IsDetectEnemy() || !IsAlert());
                        Fire();
                    }

                    break;
                case State.COVER:
                    print("alert");
                    CoverPoint cover = GetCoverPoint();
                    if (cover)
                    {
                        print("Cover available");
                        cover.inCover = true;
                        SetAgentPosition(cover.transform.position, false);

                        yield return new WaitUntil(() => IsReached());

                        // Unlike StateMachine, the cover point is released once reached, so other
                        // enemies may use it.
                        cover.inCover = false;
                    }

                    if (!getIsCrouch())
                    {
                        Crouch(true);
                        ArmsState(3);

                        yield return new WaitForSeconds(2f);
                    }

                    if (getIsCrouch())
                    {
                        Crouch(false);
                        yield return new WaitForSeconds(1f);
                    }
                    currentState = State.FIRE;

                    break;
                case State.RELOAD:
                    // A knife-armed enemy moves to a random point while switching back through
                    // PrevWeapon, and aims once it arrives; a gun-armed one seeks cover.
                    if (hasknife)
                    {
                        SetAgentPosition(GetRandomPosition(), true);

                        PrevWeapon();
                        yield return new WaitForSeconds(1f);
                        yield return new WaitUntil(() => IsReached());

                        currentState = State.AIM;
                    }
                    else
                        currentState = State.COVER;
                    break;
                case State.CHASE:
                    // Each pass waits until the player is visible or the last known position is
                    // reached, then either fires or heads to the player's new position.
                    yield return new WaitUntil(() => IsAlert() || IsReached());
                    if (IsAlert())
                    {
                        RunAnimation(false);
                        currentState = State.FIRE;
                    }
                    else
                    {
                        SetAgentPosition(player.position, false);
                    }

                    break;

                case State.SWITCH_WEAPON:
                    print("Switch Weapon");

                    yield return new WaitForSeconds(1f);

                    currentState = State.AIM;
                    break;
            }

            yield return null;

            if (currentState != AI.State.Death && !fpsPlayer.isDead)
            {
                StopCoroutine(nameof(AggressiveStateMachine));
                StartCoroutine(AggressiveStateMachine());
            }
            else
            {
                print("Death");
                StopAllCoroutines();
            }
        }

        #endregion Internal methods

        #region External methods

        /// <summary>
        /// Applies damage and shows it; at zero or below it kills the enemy, otherwise it plays the
        /// hit sound and calls OnHit.
        /// </summary>
        public void ApplyDamage(float damage, Transform hitTransform, Transform attackerTransform, bool isExplosion = false)
        {
            this.currentHealth -= damage;
            isDamaged = true;
            HealthText(damage);
            if (currentHealth <= 0)
            {
                // Halts the running state machine before the state changes, so no pass runs after
                // death.
                StopAllCoroutines();

                audioSource.PlayOneShot(deathSound);
                currentState = State.Death;
                // The ragdoll is placed at this enemy's position and rotation; when the pool
                // returns nothing, no ragdoll or drops are set up.
                dead = PoolingManager.Instance.getPoolGameObject(PoolObjectType.EnemyRagdoll, this.transform.position, this.transform.rotation);

                if (dead)
                {
                    dead.SetActive(true);
                    var script = dead.GetComponent<RagdollSettings>();

                    if (script)
                    {
                        // Random.Range with ints excludes the upper bound, so four drop entries
                        // yield one to three drops.
                        script.dropItemList = getRandomList(Random.Range(1, onDeathDropList.Count));
                        // The ragdoll shows the same visible parts, then takes the hit and
                        // attacker transforms and the explosion flag.
                        CompareBodyParts(script.bodyParts);
                        script.UpdateTransform(this.transform, hitTransform, attackerTransform, isExplosion);
                    }
                }

                //Enemy Killed
                GameController.Instance.EnemyKilled();

                print("Death");
                ResetObject();
            }
            else
            {
                audioSource.PlayOneShot(hitSound);

                OnHit();
            }
        }

        /// <summary>
        /// Returns maxLength distinct entries picked at random from onDeathDropList, or every
        /// distinct entry when the list holds fewer, so the loop always ends.
        /// </summary>
        List<InventoryType> getRandomList(int maxLength)
        {
            if (maxLength >= onDeathDropList.Count)
            {
                Debug.LogError("Update Death drop list or minimize your lenght");
            }
            // Clamps to the distinct count: from [A, A, B] a request for 3 becomes 2, and the loop
            // redraws until it holds A and B.
            maxLength = Mathf.Min(maxLength, new HashSet<InventoryType>(onDeathDropList).Count);

            List<InventoryType> targetList = new List<InventoryType>();

            targetList.Clear();

            while (targetList.Count < maxLength)
            {
                InventoryType value = onDeathDropList[Random.Range(0, onDeathDropList.Count)];
                if (!targetList.Contains(value))  //<--- Check for existing value
                {
                    targetList.Add(value);
                }
            }
            return targetList;
        }

        void HealthText(float value)
        {
            if (healthText != null)
            {
                // isValueSet belongs to each enemy, so every enemy captures its own start and end
                // positions the first time it takes damage, and keeps them for later hits.
                if (!isValueSet)
                {
                    isValueSet = true;
                    startPosition = this.healthText.transform.localPosition;
                    endPosition = this.healthText.transform.localPosition + this.healthText.transform.up;
                }

                // The "00" format pads and rounds, so 7.4 shows as "-07" and 25 as "-25".
                this.healthText.text = "-" + value.ToString("00");
                StartCoroutine(ShowText());
            }
        }

        /// <summary>
        /// Shows the text and slides it from startPosition to endPosition over about one second,
        /// with i rising by each frame's deltaTime, then hides it.
        /// </summary>
        IEnumerator ShowText()
        {
            this.healthText.gameObject.SetActive(true);
            for (float i = 0; i <= 1; i += Time.deltaTime)
            {
                this.healthText.transform.localPosition = Vector3.Lerp(startPosition, endPosition, i);
                yield return new WaitForEndOfFrame();
            }
            yield return null;
            this.healthText.gameObject.SetActive(false);
            StopCoroutine(ShowText());
        }

        /// <summary>
        /// Destroys the enemy after the ragdoll has replaced it.
        /// </summary>
        void ResetObject()
        {
            Destroy(this.gameObject);
        }

        /// <summary>
        /// For each of this enemy's parts active in the hierarchy, activates every ragdoll part
        /// with the same name; inactive parts leave the ragdoll unchanged.
        /// </summary>
        void CompareBodyParts(List<GameObject> parts)
        {
            foreach (var item in this.bodyParts)
            {
                foreach (var items in parts)
                {
                    if (item.name == items.name && item.activeInHierarchy)
                    {
                        items.SetActive(true);
                    }
                }
            }
        }

        #endregion External methods
    }
}
