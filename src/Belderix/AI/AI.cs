using UnityEngine;
using UnityEngine.AI;

namespace Belderix.AI
{
    /// <summary>
    /// The base of every enemy: senses (alert, detection, distance), movement through the
    /// NavMeshAgent, weapons (gun, knife, grenade) and the Animator parameters. A subclass runs its
    /// own state machine on top of these and sets player before Start.
    /// </summary>
    public abstract class AI : MonoBehaviour
    {
        public enum Behaviour
        {
            StationaryAttack,
            AggressiveAttack,
            CoverAttack
        }

        public enum State
        {
            IDLE,
            PETROL,
            ALERT,
            AIM,
            FIRE,
            RELOAD,
            CHASE,
            COVER,
            GRENADE,
            SWITCH_WEAPON,
            Death
        }

        protected Animator animator;
        protected NavMeshAgent agent;
        protected AudioSource audioSource;
        protected Transform player;

        [SerializeField]
        [Header("--------Behaviour------")]
        protected Behaviour currentBehavior = Behaviour.StationaryAttack;

        [SerializeField]
        protected State currentState = State.IDLE;

        protected bool hasknife;
        protected bool hasGrenade;
        protected bool isDamaged;

        [SerializeField]
        [Header("--------Senses------")]
        private float alertDistance = 20f;

        [SerializeField]
        private float fireRange = 25f;

        /// <summary>
        /// Layers the detection ray can meet: the player's layer (13) and the obstacles' layers.
        /// 8193 is layer 0 (Default) and layer 13.
        /// </summary>
        [SerializeField]
        private LayerMask detectMask = 8193;

        /// <summary>
        /// Height above the enemy's position the detection ray starts from.
        /// </summary>
        [SerializeField]
        private float eyeHeight = 1.5f;

        [SerializeField]
        [Header("--------Gun------")]
        private float fireInterval = 1f;

        [SerializeField]
        private int magazineSize = 10;

        [SerializeField]
        private float damage = 5f;

        [SerializeField]
        [Header("--------Knife------")]
        private float knifeRange = 4f;

        [SerializeField]
        private float knifeDamage = 20f;

        [SerializeField]
        [Header("--------Grenade------")]
        private float grenadeRadius = 5f;

        [SerializeField]
        private float grenadeDamage = 40f;

        [SerializeField]
        [Header("--------Movement------")]
        private float patrolRadius = 10f;

        [SerializeField]
        private float walkSpeed = 1.5f;

        [SerializeField]
        private float runSpeed = 4f;

        [SerializeField]
        [Header("--------Cover------")]
        protected float coverTime = 3f;

        [SerializeField]
        protected bool useGrenadeInCover = true;

        FPSPlayer playerHealth;
        Vector3 startPosition;
        Vector3 grenadeTarget;
        int currentRounds;
        float nextFireTime;
        bool isCrouch;

        /// <summary>
        /// Takes the agent and audio source, and remembers where the enemy started, which is the
        /// centre of its patrol. player must already be set.
        /// </summary>
        protected virtual void Start()
        {
            agent = GetComponent<NavMeshAgent>();
            audioSource = GetComponent<AudioSource>();
            playerHealth = player.GetComponent<FPSPlayer>();
            startPosition = transform.position;
            currentRounds = magazineSize;
        }

        protected abstract void StartAI();

        #region Senses

        /// <summary>
        /// True when the player is active and within alertDistance, or once this enemy has been
        /// hit.
        /// </summary>
        public bool IsAlert()
        {
            if (isDamaged)
            {
                return true;
            }

            return player.gameObject.activeInHierarchy && getPlayerDistance() <= alertDistance;
        }

        /// <summary>
        /// True when the player is within fireRange and a ray from the enemy's eyes toward the
        /// player meets the player (or one of its children) before anything else on detectMask.
        /// </summary>
        public bool IsDetectEnemy()
        {
            if (getPlayerDistance() > fireRange)
            {
                return false;
            }

            Vector3 origin = transform.position + Vector3.up * eyeHeight;
            Vector3 direction = (player.position - origin).normalized;
            RaycastHit hit;

            if (Physics.Raycast(origin, direction, out hit, fireRange, detectMask))
            {
                for (Transform t = hit.transform; t != null; t = t.parent)
                {
                    if (t == player)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public float getPlayerDistance()
        {
            return Vector3.Distance(transform.position, player.position);
        }

        /// <summary>
        /// The nearest CoverPoint no enemy has taken, or null when all are taken or none exist.
        /// </summary>
        public CoverPoint GetCoverPoint()
        {
            CoverPoint nearest = null;
            float nearestDistance = 0;

            foreach (CoverPoint point in FindObjectsOfType<CoverPoint>())
            {
                if (point.inCover)
                {
                    continue;
                }

                float distance = Vector3.Distance(transform.position, point.transform.position);
                if (nearest == null || distance < nearestDistance)
                {
                    nearest = point;
                    nearestDistance = distance;
                }
            }

            return nearest;
        }

        #endregion Senses

        #region Movement

        /// <summary>
        /// Stands still with the walk and run animations off.
        /// </summary>
        public void Idle()
        {
            agent.isStopped = true;
            WalkAnimation(false);
            RunAnimation(false);
            ArmsState(0);
        }

        /// <summary>
        /// Sends the agent there at walkSpeed (isWalk) or runSpeed, with the matching animation.
        /// </summary>
        public void SetAgentPosition(Vector3 position, bool isWalk)
        {
            agent.isStopped = false;
            agent.speed = isWalk ? walkSpeed : runSpeed;
            WalkAnimation(isWalk);
            RunAnimation(!isWalk);
            agent.SetDestination(position);
        }

        /// <summary>
        /// The agent counts as there once it is within its stopping distance.
        /// </summary>
        public bool IsReached()
        {
            return agent.remainingDistance <= agent.stoppingDistance;
        }

        /// <summary>
        /// A point on the start height within patrolRadius of where the enemy started.
        /// </summary>
        public Vector3 GetRandomPosition()
        {
            Vector3 offset = Random.insideUnitSphere * patrolRadius;
            return new Vector3(startPosition.x + offset.x, startPosition.y, startPosition.z + offset.z);
        }

        /// <summary>
        /// Stops (walk and run animations off) and turns to face the player, around the vertical
        /// axis only.
        /// </summary>
        public void Aim()
        {
            agent.isStopped = true;
            WalkAnimation(false);
            RunAnimation(false);
            Vector3 direction = player.position - transform.position;
            direction = new Vector3(direction.x, 0, direction.z);
            if (direction != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(direction);
            }
            ArmsState(hasknife ? 2 : 1);
        }

        #endregion Movement

        #region Weapons

        /// <summary>
        /// Uses the weapon in hand, facing the player. A ready grenade is thrown. The knife stabs
        /// once per fireInterval while the player is within knifeRange, and sets RELOAD once the
        /// player is out of it. The gun shoots once per fireInterval, one round a shot, taking
        /// damage off the player when it sees the player; the last round sets RELOAD and refills
        /// the magazine.
        /// </summary>
        public void Fire()
        {
            Aim();

            if (hasGrenade)
            {
                ThrowGrenade();
                return;
            }

            if (hasknife)
            {
                if (getPlayerDistance() > knifeRange)
                {
                    currentState = State.RELOAD;
                    return;
                }

                if (Time.time >= nextFireTime)
                {
                    nextFireTime = Time.time + fireInterval;
                    animator.SetTrigger("Stab");
                    playerHealth.UpdateHealth(-knifeDamage);
                }
                return;
            }

            if (Time.time < nextFireTime)
            {
                return;
            }

            nextFireTime = Time.time + fireInterval;
            currentRounds--;
            animator.SetTrigger("Fire");

            if (IsDetectEnemy())
            {
                playerHealth.UpdateHealth(-damage);
            }

            if (currentRounds <= 0)
            {
                currentState = State.RELOAD;
                currentRounds = magazineSize;
            }
        }

        /// <summary>
        /// The grenade bursts where the player stood when its pin was pulled, harming the player
        /// if still within grenadeRadius of that point; then the gun is back in hand.
        /// </summary>
        void ThrowGrenade()
        {
            animator.SetTrigger("Throw");

            if (Vector3.Distance(player.position, grenadeTarget) <= grenadeRadius)
            {
                playerHealth.UpdateHealth(-grenadeDamage);
            }

            hasGrenade = false;
            ArmsState(1);
        }

        public void SelectKnife()
        {
            hasknife = true;
            hasGrenade = false;
            ArmsState(2);
            currentState = State.SWITCH_WEAPON;
        }

        /// <summary>
        /// Puts the gun back in hand.
        /// </summary>
        public void PrevWeapon()
        {
            hasknife = false;
            hasGrenade = false;
            ArmsState(1);
        }

        public void SelectGrenade()
        {
            hasGrenade = true;
            ArmsState(4);
        }

        /// <summary>
        /// Pulls the pin: the grenade will burst where the player stands now.
        /// </summary>
        public void Pull()
        {
            hasGrenade = true;
            grenadeTarget = player.position;
            animator.SetTrigger("Pull");
        }

        #endregion Weapons

        #region Animation

        public void Crouch(bool isActive)
        {
            isCrouch = isActive;
            animator.SetBool("Crouch", isActive);
        }

        public bool getIsCrouch()
        {
            return isCrouch;
        }

        /// <summary>
        /// 0 lowered, 1 gun, 2 knife, 3 reload, 4 grenade.
        /// </summary>
        public void ArmsState(int state)
        {
            animator.SetInteger("ArmsState", state);
        }

        public void RunAnimation(bool isActive)
        {
            animator.SetBool("Run", isActive);
        }

        public void WalkAnimation(bool isActive)
        {
            animator.SetBool("Walk", isActive);
        }

        public void OnHit()
        {
            animator.SetTrigger("Hit");
        }

        #endregion Animation
    }
}
