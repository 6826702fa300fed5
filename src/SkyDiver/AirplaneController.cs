/*
 * Moves the airplane from a start point toward a target point on each physics step once Fly() has
 * been called, spinning its wing transforms and drawing a line on the ground between start and
 * target. FixedUpdate runs a state machine. Idle snaps the plane to startPoint, turns it toward
 * targetPoint, hands cameraPoint to SkyDiver and goes straight to Target. Target eases the plane
 * toward targetPoint, forces SkyDiver's jump within 10 units unless Jump() has already been
 * called, and deactivates the plane within 1 unit. Awake registers the plane with
 * SkyDiver.Instance, which later calls Fly and Jump.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SkyDiver
{
    public class AirplaneController : MonoBehaviour
    {
        /// <summary>
        /// Phases of the FixedUpdate switch; Jump is the end phase, and no branch acts on it.
        /// </summary>
        public enum States
        {
            Idle,
            RunWay,
            Up,
            Fly,
            Target,
            Jump
        }

        /// <summary>
        /// Scales the per-step interpolation fraction; the Target branch shows how this becomes a
        /// speed in units per second.
        /// </summary>
        [Range(1, 100)]
        [SerializeField] private float speed = 6;
        /// <summary>
        /// Gate for all of FixedUpdate: Fly() sets it, and reaching the target clears it.
        /// </summary>
        [SerializeField] private bool isStart;
        /// <summary>
        /// Set by Jump(); while true, the Target branch stops asking SkyDiver to jump.
        /// </summary>
        [SerializeField] private bool isJumped;
        [Range(1, 100)]
        [SerializeField] private float runWayLenght = 10;
        /// <summary>
        /// Distance from upPosition at which the Up branch starts the screen fade.
        /// </summary>
        [Range(1, 80)]
        [SerializeField] private float flyingHeight = 10;

        /// <summary>
        /// Serialized, so the starting phase comes from the inspector; the enum's default value is
        /// Idle.
        /// </summary>
        [SerializeField] private States currentState;

        /// <summary>
        /// The Idle branch passes this point to SkyDiver.ChangeCamerPosition, which places the
        /// camera there.
        /// </summary>
        [SerializeField] private Transform cameraPoint;
        [SerializeField] private Transform targetPoint;
        [SerializeField] private Transform startPoint;

        /// <summary>
        /// Each entry is spun by WingsRotation on every active physics step.
        /// </summary>
        [SerializeField] private List<Wings> wings;

        //Positions
        private Vector3 upPosition;
        private Vector3 flyPosition;
        private Vector3 forward;
        private Quaternion lookRotation;
        private float currentSpeed;
        private Vector3 startPos;
        private Vector3 endPos;
        private Vector3 targetDir;
        private Vector3 newDir;
        /// <summary>
        /// Interpolation fraction for the current step, derived from speed and the remaining
        /// distance.
        /// </summary>
        private float tempTime;

        private float distance;

        /// <summary>
        /// Makes the Up branch subscribe to the fader only once, although its distance test stays
        /// true on later steps.
        /// </summary>
        private bool isDone ;

        /// <summary>
        /// A wing transform with its spin, given as Euler degrees per second for Transform.Rotate;
        /// entries without a transform are skipped.
        /// </summary>
        [System.Serializable]
        public class Wings
        {
            public Transform wingTransform;
            public Vector3 rotation;
            public string name = "wing";
        }

        [SerializeField]
        private LineRenderer lineRenderer;
        /// <summary>
        /// Registering in Awake puts the reference in place before any Start runs, so SkyDiver can
        /// reach this plane.
        /// </summary>
        private void Awake()
        {
            SkyDiver.Instance.airplaneControls = this;
        }
        #region Unity Functions
        private void FixedUpdate()
        {
            // Until Fly() sets isStart, nothing moves, not even the wings.
            if(!isStart)
            {
                return;
            }
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so wing rotation is
            // scaled per second.
            WingsRotation();

            switch (currentState)
            {
                case States.Idle:
                    ShowLine(true);

                    isJumped = false;

                    // Position comes from startPoint; the heading is then replaced by a rotation
                    // that faces targetPoint.
                    transform.position = startPoint.position;
                    transform.localRotation = startPoint.localRotation;

                    SkyDiver.Instance.ChangeCamerPosition(cameraPoint);
                    lookRotation = Quaternion.LookRotation((targetPoint.position - this.transform.position).normalized);
                    transform.rotation = lookRotation;

                    //Plane mini map
                    if (SelnoRel.GameController.Instance.miniMap)
                    {
                        SelnoRel.GameController.Instance.miniMap.SetPlayer(SelnoRel.PlayerType.AirPlane, this.gameObject);
                    }

                    // Idle lasts a single step and moves straight to the approach.
                    currentState = States.Target;
                    break;

                case States.RunWay:

                    distance = Vector3.Distance(transform.localPosition, forward);
                    tempTime = Time.deltaTime * speed / distance;

                    transform.localPosition = Vector3.Lerp(transform.localPosition, endPos, tempTime);

                    // Within 1 unit of the runway end, the plane aims at upPosition and starts to
                    // climb.
                    if (distance <= 1)
                    {
                        endPos = upPosition;
                        lookRotation = Quaternion.LookRotation((upPosition - this.transform.localPosition).normalized);
                        currentState = States.Up;
                    }
                    break;

                case States.Up:
                    distance = Vector3.Distance(transform.localPosition, upPosition);
                    tempTime = Time.deltaTime * speed / distance;

                    transform.localPosition = Vector3.Lerp(transform.localPosition, endPos, tempTime);
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, lookRotation, tempTime);
                    // Once the plane is within flyingHeight of upPosition, SwitchControl is hooked
                    // to the fader's Switch event and a fade starts.
                    if (distance <= flyingHeight && isDone == false)
                    {
                        isDone = true;
                        // Subscribing before calling Fade puts the handler in place before the
                        // fader can raise Switch.
                        SelnoRel.ScreenFader.Switch += SwitchControl;
                        SelnoRel.ScreenFader.Instance.Fade(.1f);
                    }
                    break;
                case States.Fly:
                    distance = Vector3.Distance(transform.localPosition, flyPosition);
                    tempTime = Time.deltaTime * speed / distance;

                    transform.localPosition = Vector3.Lerp(transform.localPosition, endPos, tempTime);
                    transform.localRotation = Quaternion.Lerp(transform.localRotation, lookRotation, tempTime);

                    // Within 1 unit of flyPosition, the plane retargets the target point, clears
                    // the fade and switches to Target.
                    if (distance <= 1)
                    {
                        endPos = targetPoint.localPosition;
                        SelnoRel.ScreenFader.Instance.Fade(0);
                        lookRotation = Quaternion.LookRotation((targetPoint.localPosition - this.transform.localPosition).normalized);
                        currentState = States.Target;
                    }
                    break;
                case States.Target:
                    distance = Vector3.Distance(transform.localPosition, targetPoint.localPosition);
                    // Lerp by speed*dt/distance moves about speed*dt units per step, which gives a
                    // constant speed: with speed 6 and a 0.02 s step, a plane 12 units away gets t
                    // = 0.01 and moves 0.12 units.
                    tempTime = Time.deltaTime * speed / distance;

                    transform.localPosition = Vector3.Lerp(transform.localPosition, targetPoint.localPosition, tempTime);

                    // On arrival the plane stops updating, hides the line, parks in Jump and
                    // deactivates itself.
                    if (distance <= 1)
                    {
                        isStart = false;
                        ShowLine(false);
                        currentState = States.Jump;
                        this.gameObject.SetActive(false);
                    }
                    else if(isJumped==false && distance<10)
                    {
                        SkyDiver.Instance.JumpButton();
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Fader callback set up by the Up branch. It unsubscribes itself so later fades skip it,
        /// lifts the plane to the target's height while keeping x and z, faces the target and
        /// resumes in Target.
        /// </summary>
        private void SwitchControl()
        {
            SelnoRel.ScreenFader.Switch -= SwitchControl;
            endPos = targetPoint.localPosition;
            transform.localPosition=new Vector3( transform.localPosition.x, endPos.y,transform.localPosition.z);
            lookRotation = Quaternion.LookRotation((targetPoint.localPosition - this.transform.localPosition).normalized);
            transform.localRotation = lookRotation;
            currentState = States.Target;
        }
        #region Start And Events 
        /// <summary>
        /// Called by SkyDiver's Idle controller step; the next FixedUpdate then runs the Idle
        /// branch.
        /// </summary>
        public void Fly()
        {
            isStart = true;
        }
        /// <summary>
        /// Called from SkyDiver.JumpButton; the route line hides because isJumped is now true.
        /// </summary>
        public void Jump()
        {
            isJumped = true;
            ShowLine(!isJumped);
        }
        #endregion

        #region Private Function
        private void WingsRotation()
        {
            for (int i = 0; i < wings.Count; i++)
            {
                // Unassigned wing transforms are skipped instead of throwing.
                if (wings[i].wingTransform != null)
                {
                    wings[i].wingTransform.Rotate(wings[i].rotation * Time.deltaTime);
                }
            }
        }
        /// <summary>
        /// When showing, the renderer must have at least two children. Each marker keeps its own
        /// height and takes x and z from startPoint or targetPoint, so the line is drawn between
        /// the markers. Hiding only deactivates the renderer's object.
        /// </summary>
        private void ShowLine(bool show)
        {
            if (lineRenderer)
            {
                if (show)
                {
                    GameObject startP = lineRenderer.transform.GetChild(0).gameObject;
                    GameObject endP = lineRenderer.transform.GetChild(1).gameObject;
                    if (startP)
                    {
                        startP.transform.position = new Vector3(startPoint.position.x, startP.transform.position.y, startPoint.position.z);
                        lineRenderer.SetPosition(0, startP.transform.position);
                    }
                    if (endP)
                    {
                        endP.transform.position = new Vector3(targetPoint.position.x, endP.transform.position.y, targetPoint.position.z);
                        lineRenderer.SetPosition(1, endP.transform.position);
                    }
                }

                lineRenderer.gameObject.SetActive(show);
            }
        }
        #endregion
    }
}
