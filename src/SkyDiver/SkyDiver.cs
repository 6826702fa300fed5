/*
 * Runs the skydiver: a singleton that other scripts reach through Instance, covering the airplane
 * ride, the jump, free fall, the parachute glide and the landing, then handing over to the next
 * controller's objects. StartController starts the Controller coroutine, which performs one step
 * of a state machine per frame and then starts a fresh copy of itself until the state is Stop or
 * Ground. JumpButton and ParachuteButton change currentState from outside the loop. Camera work
 * goes through the scene's AutoCam, which has its speeds ramped, its follow point chosen from
 * cameraFollowTransform by index, and a shake on landing. A parachute landing fades into the next
 * controller, while any other landing reports a failed mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Cameras;
using UnityEngine.UI;
namespace SkyDiver
{
    /// <summary>
    /// These attributes make Unity add the components along with the script, so Start's
    /// GetComponent calls find the Animator and Rigidbody.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(Animator))]
    public class SkyDiver : MonoBehaviour
    {
        //References
        private Animator anim;
        private Rigidbody rb;

        /// <summary>
        /// Found once in Start; most camera code uses it without a null check, and only SetTarget
        /// checks for it.
        /// </summary>
        private AutoCam autoCam;

        /// <summary>
        /// Filled in by AirplaneController.Awake.
        /// </summary>
        [HideInInspector]
        public AirplaneController airplaneControls;
        [HideInInspector]
        public SkyDiverUI uiController;

        //SingleTon Class
        private static SkyDiver _instance;

        /// <summary>
        /// Lazy lookup: the first access searches the scene, and Unity's bool conversion also
        /// triggers a new search once the cached object has been destroyed.
        /// </summary>
        public static SkyDiver Instance
        {
            get
            {
                if (!_instance)
                {
                    _instance = FindObjectOfType<SkyDiver>();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Stop and Ground both end the Controller loop; Stop waits for JumpButton to restart it.
        /// </summary>
        public enum States
        {
            Idle,
            Jump,
            FreeFall,
            OpenParachute,
            Parachute,
            Ground,
            Stop
        }

        private int startCameraIndex;
        public States currentState;

        /// <summary>
        /// Raw axis values last read by UseInputs, in the range -1 to 1.
        /// </summary>
        [HideInInspector]
        public float xInput = 0;
        [HideInInspector]
        public float yInput = 0;

        /// <summary>
        /// The jump pushes mass*100*jumpForce forward and mass*20*jumpForce down for one step; with
        /// jumpForce 8 that is 800 and 160 newtons per kilogram.
        /// </summary>
        [Range(0f, 20)] public float jumpForce = 8;

        [Range(0, 20)] public float horizontalSpeed = 8;

        /// <summary>
        /// Downward push per kilogram during the glide, cut to a fifth near the ground; half its
        /// absolute value is also taken off the camera's move speed.
        /// </summary>
        [Range(-10, 10)] public float verticalSpeed = 1.4f;
        [Range(0, 30)] public float freeFallForce = 15;
        [Range(-10, 0)] public float verticalSpeedMin;
        [Range(0f, 20)] public float verticalSpeedMax = 6;
        /// <summary>
        /// Degrees of pitch and roll that a fully smoothed input tilts toward.
        /// </summary>
        [Range(0, 30)] public float tiltAngle = 10;
        [Range(0f, 5)] public float tiltSpeed = 1.3f;

        /// <summary>
        /// Downward ray length that counts as near the ground: descent slows, the camera switches,
        /// and ground checks begin.
        /// </summary>
        [Range(0, 15)] public float focusHitDistance = 8;
        /// <summary>
        /// Downward ray length that counts as touching the ground.
        /// </summary>
        [Range(0, 1)] public float groundHitDistance = .2f;
        /// <summary>
        /// Length of the two forward rays; a hit stops horizontal thrust.
        /// </summary>
        [Range(0, 5)] public float forwardHitDistance = 1;
        //Flayer effect
        public GameObject flayerEffect;

        //Variables

        private float horizontalValue;
        private float verticalValue;

        //strings
        const string jumpString = "Jump";
        /// <summary>
        /// Animator parameter names; they must match the parameters in the Animator controller.
        /// </summary>
        const string parachuteString = "Parachute";
        const string horizontalString = "X";
        const string verticalString = "Y";
        const string groundString = "Ground";

        //Follow Focus
        private bool isFocusOn;
        /// <summary>
        /// The follow points are read at indexes 2 to 5, so the list needs at least six entries.
        /// </summary>
        public List<Transform> cameraFollowTransform;
        private int cameraFollowIndex;

        [Range(1, 50)]
        public float cameraMoveSpeed = 15;
        [Range(1, 50)]
        public float cameraTurnSpeed = 30;
        private bool isSpeedLerp;

        //tilt Angle
        private Quaternion targetAngle;
        private float angleX;
        private float angleZ;
        private float angleY;

        private float tempSpeed;

        private float xValue;
        private float yValue;

        //Parachute
        [Header("---Parachute--")]
        public Transform parachuteTransform;
        /// <summary>
        /// Bounds of the canopy's grow-in; endScale is replaced by the parachute's own x scale when
        /// it opens.
        /// </summary>
        private float startScale = 0;
        private float endScale = 1;
        private float tempTime;

        //Camera
        [Header("---Shake Camera--")]
        [Range(0.0f, 1)]
        public float shakeAmount = .1f;
        [Range(0, 5)]
        public float shakeDuration = 2f;
        /// <summary>
        /// Rate at which the shake countdown runs; 1 counts real seconds.
        /// </summary>
        private float decreaseFactor = 1.0f;

        /// <summary>
        /// Shake time that remains, counted down by ShakeCameraControl.
        /// </summary>
        private float _shakeDuration;
        private Transform cameraTransform;
        private Vector3 originalPos;

        [Header("---Ground Hit Raycast--")]
        public LayerMask hitLayer;
        /// <summary>
        /// Written by the ground rays during free fall and the glide, and read by OnGround.
        /// </summary>
        public bool isOnGround=false;

        //Parachute camera index
        private int heliCameraIndex = 1;
        /// <summary>
        /// Indexes into cameraFollowTransform for each camera view.
        /// </summary>
        private int freeFallCameraIndex = 3;
        private int parachuteCameraIndex = 4;
        private int focusCameraIndex = 5;

        //ray
        private Ray ray;
        private RaycastHit hit;

        /// <summary>
        /// State shared with the LookAt coroutine; CameraLookAt sets it.
        /// </summary>
        bool isLookAt;
        float tempLookAtTime;
        int followIndex;

        [Header("----Next Controller Objects----")]
        [SerializeField]
        List<GameObject> ActiveOrDeactiveObjs;
        [SerializeField]
        List<Transform> PostionObjects;
        [SerializeField]
        List<Transform> RotationObjects;
        /// <summary>
        /// NextController(false) makes sure the next controller's objects start switched off.
        /// </summary>
        void Start()
        {
            anim = GetComponent<Animator>();
            rb = GetComponent<Rigidbody>();

            autoCam = FindObjectOfType<AutoCam>();
            NextController(false);

            //Minimap assignment
            if (SelnoRel.GameController.Instance.miniMap)
            {
                SelnoRel.GameController.Instance.miniMap.SetPlayer(SelnoRel.PlayerType.SkyDiver, this.gameObject);
            }
        }

        /// <summary>
        /// Acts only from Idle, so a second call after the ride has begun does nothing; PlayerLobby
        /// calls it from the fader callback.
        /// </summary>
        public void StartController()
        {
            if (currentState.Equals(States.Idle))
            {
                StopCoroutine(Controller());
                StartCoroutine(Controller());
            }
        }
        /// <summary>
        /// Records cameraFollowIndex, which the Parachute branch compares against; without an
        /// AutoCam nothing happens.
        /// </summary>
        void SetTarget(int index)
        {
            if (autoCam)
            {
                cameraFollowIndex = index;
                autoCam.SetTarget(cameraFollowTransform[index]);
            }
        }
        IEnumerator CameraSpeed(float speedMultiply)
        {
            float speed = .1f;
            isSpeedLerp = true;

            // Ramps AutoCam move and turn speed from 0.1 up to cameraMoveSpeed at speedMultiply per
            // second. With 15 and a multiplier of 3 that takes about 5 s. Afterwards both are set
            // to their configured values. While the ramp runs, isSpeedLerp keeps the Parachute
            // state from overriding move speed.
            while (speed < cameraMoveSpeed)
            {
                speed += Time.deltaTime * speedMultiply;
                autoCam.m_MoveSpeed = speed;
                autoCam.m_TurnSpeed = speed;

                // With multiplier 5, speed passes 2 after about (2-0.1)/5 = 0.38 s, and then the
                // streak effect turns on if the diver is in free fall.
                if (speed > 2 && currentState.Equals(States.FreeFall))
                {
                    FlayerEffect(true);
                }
                yield return null;
            }

            isSpeedLerp = false;
            autoCam.m_MoveSpeed = cameraMoveSpeed;
            autoCam.m_TurnSpeed = cameraTurnSpeed;
            StopCoroutine("CameraSpeed");
        }
        /// <summary>
        /// CameraSpeed is started by its string name so that the StopCoroutine("CameraSpeed") calls
        /// can stop it. This method expects airplaneControls to be set already.
        /// </summary>
        public void ChangeCamerPosition( Transform point)
        {
            StopCoroutine("CameraSpeed");
            StartCoroutine("CameraSpeed", 3f);

            autoCam.transform.position = point.position;
            autoCam.transform.LookAt(airplaneControls.transform);
            autoCam.SetTarget(point);
            autoCam.enabled = true;
        }
        IEnumerator Controller()
        {
            // The loop steps once a frame, so its continuous pushes are scaled to the frame's share
            // of a physics step, and the push per second is the same at any frame rate.
            float stepShare = Time.deltaTime / Time.fixedDeltaTime;

            switch (currentState)
            {
                case SkyDiver.States.Idle:
                    // While kinematic, the Rigidbody ignores forces and gravity for the whole
                    // ride.
                    rb.isKinematic = true;
                    autoCam.m_TurnSpeed = cameraTurnSpeed;
                    airplaneControls.Fly();
                    uiController.ChangeUI(currentState);

                    // Stop ends the loop after this step; JumpButton restarts it in Jump.
                    currentState = States.Stop;
                    break;

                case SkyDiver.States.Jump:

                    rb.isKinematic = false;
                    StopCoroutine("CameraSpeed");
                    StartCoroutine("CameraSpeed", 5f);
                    SetTarget(freeFallCameraIndex);
                    JumpAnimation(true);
                    transform.SetParent(airplaneControls.transform.parent);
                    // AddForce uses ForceMode.Force, so both pushes act over a single physics
                    // step.
                    rb.AddForce(transform.forward * (rb.mass * 100 * jumpForce));
                    rb.AddForce(-transform.up * (rb.mass * 20 * jumpForce));
                    // Frozen so collisions cannot tumble the body; only code turns it until the
                    // parachute opens.
                    rb.freezeRotation = true;

                    //Minimap mini map assignment
                    if (SelnoRel.GameController.Instance.miniMap)
                    {
                        SelnoRel.GameController.Instance.miniMap.SetPlayer(SelnoRel.PlayerType.SkyDiver, this.gameObject);
                    }

                    currentState = States.FreeFall;
                    uiController.ChangeUI(currentState);
                    break;

                case SkyDiver.States.FreeFall:
                    isOnGround = IsRaycastHitGround(groundHitDistance, hitLayer, this.transform.position, -this.transform.up);

                    if (!isOnGround)
                    {
                        // With freeFallForce 15 and a stepShare of 1, the diver gets 15 newtons
                        // per kilogram both forward and downward, and there is no steering.
                        rb.AddForce(transform.forward * (rb.mass * (freeFallForce)) * stepShare);
                        rb.AddForce(-transform.up * (rb.mass * (freeFallForce)) * stepShare);
                    }
                    else
                    {
                        OnGround();
                    }
                    break;

                case States.OpenParachute:

                    // OpenParachute lasts one step: it unfreezes rotation, starts the camera and
                    // canopy sequence, and moves on to Parachute.
                    rb.freezeRotation = false;
                    FlayerEffect(false);
                    SwitchCamera(parachuteCameraIndex, .5f);

                    currentState = States.Parachute;
                    uiController.ChangeUI(currentState);

                    break;

                case SkyDiver.States.Parachute:
                    // Ground contact is tested only once the previous frame's focus ray has hit,
                    // so isOnGround stays false while the diver is high.
                    if (isFocusOn) { isOnGround = IsRaycastHitGround(groundHitDistance, hitLayer, this.transform.position, -this.transform.up); }

                    if (!isOnGround)
                    {
                        UseInputs();

                        isFocusOn = IsRaycastHitGround(focusHitDistance, hitLayer, this.transform.position, -this.transform.up);
                        if (isFocusOn)
                        {
                            // With verticalSpeed 1.4, the push is 0.28 newtons per kilogram near
                            // the ground instead of 1.4 higher up.
                            rb.AddForce(-transform.up * (rb.mass * verticalSpeed / 5) * stepShare);
                            // SetTarget changes cameraFollowIndex to the focus index, so this
                            // switch happens only once.
                            if (cameraFollowIndex == parachuteCameraIndex)
                            {
                                StopCoroutine("CameraSpeed");
                                StartCoroutine("CameraSpeed", 5f);
                                SetTarget(focusCameraIndex);
                            }
                        }
                        else
                        {
                            rb.AddForce(-transform.up * (rb.mass * verticalSpeed) * stepShare);

                        }

                        if (!isSpeedLerp)
                        {
                            // With cameraMoveSpeed 15 and verticalSpeed 1.4, this gives 15 - 0.7 =
                            // 14.3.
                            autoCam.m_MoveSpeed = cameraMoveSpeed - Mathf.Abs(verticalSpeed) / 2;
                        }

                        // The rays start at the body origin and one unit up along the body's up
                        // axis. If either hits, thrust stops and gravity returns; otherwise
                        // gravity is off, so only the verticalSpeed push sets the descent.
                        if (!IsRaycastHitGround(forwardHitDistance, hitLayer, this.transform.position, this.transform.forward) &&
                            !IsRaycastHitGround(forwardHitDistance, hitLayer, this.transform.position + transform.up, this.transform.forward))
                        {
                            if (rb.useGravity) { rb.useGravity = false; }
                            // With the 0.25 cruise value and horizontalSpeed 8, the thrust is 0.25
                            // * 5 * 8 = 10 newtons per kilogram.
                            rb.AddForce(transform.forward * (rb.mass * horizontalValue) * 5 * horizontalSpeed * stepShare);
                        }
                        else { rb.useGravity = true; }
                    }
                    else
                    {
                        OnGround();
                    }

                    break;

                case SkyDiver.States.Stop:

                    break;
            }
            yield return null;
            StopCoroutine(Controller());
            if (!currentState.Equals(States.Stop) && !currentState.Equals(States.Ground))
            {
                StopCoroutine(Controller());
                StartCoroutine(Controller());
            }
        }
        /// <summary>
        /// Called only with isOnGround true, so gravity is on, the plane and canopy are hidden, and
        /// FreezeAll pins the body. isFocusOn is set only in the Parachute branch, so a landing in
        /// free fall takes the failure path and a parachute landing fades into the next controller.
        /// </summary>
        private void OnGround()
        {
            currentState = States.Ground;
            uiController.ChangeUI(currentState);
            ShakeCamera();
            FlayerEffect(false);
            GroundAnimation(isOnGround);
            rb.useGravity = isOnGround;
            airplaneControls.gameObject.SetActive(!isOnGround);
            parachuteTransform.gameObject.SetActive(!isOnGround);
            rb.constraints = RigidbodyConstraints.FreezeAll;

            if (isFocusOn)
            {
                SelnoRel.ScreenFader.Switch += SwitchControls;
                SelnoRel.ScreenFader.Instance.Fade(0);
                print("landed");
            }
            else
            {
                SetTarget(focusCameraIndex);
                SelnoRel.GameController.Instance.MissionFailed("You failed to open your parachute.");
            }




        }

        private void FlayerEffect(bool isEffect)
        {
            if (flayerEffect)
            {
                flayerEffect.SetActive(isEffect);
            }
        }

        /// <summary>
        /// Reached from AirplaneController near the target, and possibly from the UI. It tells the
        /// plane to hide its line and stop forcing the jump, then restarts the loop in Jump.
        /// Without a Rigidbody it only logs.
        /// </summary>
        public void JumpButton()
        {
            if (rb)
            {
                airplaneControls.Jump();
                currentState = States.Jump;
                StopCoroutine(Controller());
                StartCoroutine(Controller());
            }
            else { print("Rigidbody missing"); }
        }
        /// <summary>
        /// Does not restart the loop; the running free-fall loop picks up the new state on its next
        /// step.
        /// </summary>
        public void ParachuteButton()
        {
            if (rb)
            {
                currentState = States.OpenParachute;
                JumpAnimation(false);
            }
        }
        private void Move(float x, float y)
        {
            // Each frame closes deltaTime/3 of the gap, about 0.56% at 60 fps, so tilt and thrust
            // change over several seconds.
            xValue = Mathf.Lerp(xValue, x, Time.deltaTime / 3);
            yValue = Mathf.Lerp(yValue, y, Time.deltaTime / 3);

            // Forward stick sets thrust, pulling back removes it, and a centred stick gives a 0.25
            // cruise value. The stick itself tells centred, as the smoothed value never gets to 0.
            if (y != 0 && yValue > 0)
            {
                horizontalValue = yValue;
            }
            else if (y != 0 && yValue < 0)
            {
                horizontalValue = 0;
            }
            else
            {
                horizontalValue = .25f;
            }
            HorizontalAnimation(x);
            VerticalAnimation(y);

            angleY = transform.eulerAngles.y;
            angleZ = (xValue) * tiltAngle;
            angleX = (yValue) * tiltAngle;

            // The yaw target always lies up to 10 degrees ahead of the current heading, so a held
            // stick keeps turning the diver.
            angleY += (xValue) * 10;
            targetAngle = Quaternion.Euler(angleX, angleY, angleZ);

            // At 60 fps with tiltSpeed 1.3, each frame turns about 2% of the way to the target
            // rotation.
            tempSpeed = Time.deltaTime * tiltSpeed;
            transform.rotation = Quaternion.Slerp(transform.rotation, targetAngle, tempSpeed);
        }
        public void UseInputs()
        {
            xInput = CrossPlatformInputManager.GetAxisRaw("Horizontal");
            yInput = CrossPlatformInputManager.GetAxisRaw("Vertical");
            Move(xInput, yInput);
        }

        #region Animation
        private void JumpAnimation(bool isJump)
        {
            anim.SetBool(jumpString, isJump);
        }
        private void ParachuteAnimation(bool isParachute)
        {
            anim.SetBool(parachuteString, isParachute);
        }
        private void HorizontalAnimation(float xValue)
        {
            anim.SetFloat(horizontalString, xValue);
        }
        private void VerticalAnimation(float yValue)
        {
            anim.SetFloat(verticalString, yValue);
        }
        private void GroundAnimation(bool isGround)
        {
            anim.SetBool(groundString, isGround);
        }
        #endregion

        /// <summary>
        /// Only the x scale is read, so the canopy grows to a uniform scale of that value from
        /// zero.
        /// </summary>
        private void LerpParachuteScale()
        {
            startScale = 0;

            parachuteTransform.gameObject.SetActive(true);
            endScale = parachuteTransform.localScale.x;
            parachuteTransform.localScale = Vector3.zero;
            StopCoroutine(ScaleParachute());
            StartCoroutine(ScaleParachute());
        }
        IEnumerator ScaleParachute()
        {
            tempTime += Time.deltaTime;
            // With tempTime starting from 0, t reaches 1 after 0.5 s. Lerp clamps t, so x lands
            // exactly on endScale, which ends the loop.
            parachuteTransform.localScale = Vector3.Lerp(new Vector3(startScale, startScale, startScale), new Vector3(endScale, endScale, endScale), tempTime * 2);

            yield return null;
            if (!parachuteTransform.localScale.x.Equals(endScale))
            {
                StopCoroutine(ScaleParachute());
                StartCoroutine(ScaleParachute());
            }
            else
            {
                StopCoroutine(ScaleParachute());
            }
        }
        private void ShakeCamera()
        {
            // Follow point 2 is the one shaken; its position is saved so the shake can put it
            // back.
            cameraTransform = cameraFollowTransform[2];
            originalPos = cameraTransform.localPosition;

            _shakeDuration = shakeDuration;
            StopCoroutine(ShakeCameraControl());
            StartCoroutine(ShakeCameraControl());
        }
        /// <summary>
        /// Jitters the camera by up to shakeAmount units around originalPos for shakeDuration
        /// seconds, then puts it back there.
        /// </summary>
        IEnumerator ShakeCameraControl()
        {
            cameraTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
            _shakeDuration -= Time.deltaTime * decreaseFactor;
            yield return null;
            StopCoroutine(ShakeCameraControl());
            if (_shakeDuration > 0)
            {
                StopCoroutine(ShakeCameraControl());
                StartCoroutine(ShakeCameraControl());
            }
            else
            {
                cameraTransform.localPosition = originalPos;
            }
        }

        private bool IsRaycastHitGround(float hitDistance, LayerMask layerMask, Vector3 startPosition, Vector3 direction)
        {
            // Returns whether a ray of hitDistance along direction hits a collider on layerMask;
            // the hit is kept in the hit field.
            ray = new Ray(startPosition, direction);
            if (Physics.Raycast(ray, out hit, hitDistance, layerMask))
            {
                return true;

            }
            else { return false; }
        }
        //This function makes an object look at targeted object using its transform
        public void ObjectLookAt(Transform lookAtTransform)
        {
            autoCam.transform.LookAt(lookAtTransform.position);
        }
        #region Camera Look At
        void SwitchCamera(int camIndex, float switchTime)
        {
            cameraFollowIndex = camIndex;
            StopCoroutine("SwitchCameraWait");
            StartCoroutine(SwitchCameraWait(camIndex, switchTime));
        }
        /// <summary>
        /// The camera stops following, swings toward the free-fall point while facing the diver,
        /// and the parachute animation starts. After the wait the canopy grows, the look-at ends
        /// and speed ramps up at multiplier 1, reaching 15 after about 15 s.
        /// </summary>
        IEnumerator SwitchCameraWait(int index, float wait)
        {
            autoCam.m_MoveSpeed = 0;
            CameraLookAt(true, freeFallCameraIndex);
            ParachuteAnimation(true);
            yield return new WaitForSeconds(wait);
            LerpParachuteScale();
            CameraLookAt(false, index);
            StopCoroutine("CameraSpeed");
            StartCoroutine("CameraSpeed", 1f);
            autoCam.m_Target = cameraFollowTransform[index];
            StopCoroutine("SwitchCameraWait");
        }
        /// <summary>
        /// Passing false only clears the flag; the running LookAt sees it on its next frame and
        /// stops.
        /// </summary>
        public void CameraLookAt(bool _isLookAt, int _index)
        {
            isLookAt = _isLookAt;
            followIndex = _index;
            if (isLookAt)
            {
                tempLookAtTime = 0;
                StopCoroutine(LookAt());
                StartCoroutine(LookAt());
            }
        }
        /// <summary>
        /// tempLookAtTime keeps growing, so the rotation blend reaches the target after 1 s and the
        /// position blend after 2 s.
        /// </summary>
        IEnumerator LookAt()
        {
            yield return null;
            if (isLookAt)
            {
                Quaternion targetAngle = Quaternion.LookRotation((transform.position - autoCam.transform.position).normalized);
                tempLookAtTime += Time.deltaTime;
                autoCam.transform.localRotation = Quaternion.Lerp(autoCam.transform.localRotation, targetAngle, tempLookAtTime);
                autoCam.transform.position = Vector3.Lerp(autoCam.transform.position, cameraFollowTransform[followIndex].position, tempLookAtTime / 2);
                StopCoroutine(LookAt());
                StartCoroutine(LookAt());
            }
            else
            {
                StopCoroutine(LookAt());
            }
        }
        #endregion
        #region Next Controller
        /// <summary>
        /// Runs from ScreenFader.Switch after a successful landing. The minimap switches only when
        /// an RfpsGameController exists and a minimap is assigned.
        /// </summary>
        void SwitchControls()
        {
            SelnoRel.ScreenFader.Switch -= SwitchControls;
            //Minimap Player
            if (RfpsGameController.Instance && SelnoRel.GameController.Instance.miniMap)
            {
                SelnoRel.GameController.Instance.miniMap.SetPlayer(SelnoRel.PlayerType.Soldier, RfpsGameController.Instance.fpsPlayer.gameObject);
            }

            NextController(true);
        }

        /// <summary>
        /// With false, only the listed objects are switched off. With true, the diver UI's parent
        /// is hidden, the objects are switched on, placed at the diver's position and yaw, and
        /// AutoCam's parent is hidden.
        /// </summary>
        void NextController(bool isActive)
        {
            if (isActive)
            {
                uiController.transform.parent.gameObject.SetActive(!isActive);
            }
            for (int i = 0; i < ActiveOrDeactiveObjs.Count; i++)
            {
                ActiveOrDeactiveObjs[i].SetActive(isActive);
            }

            if (isActive)
            {
                for (int i = 0; i < PostionObjects.Count; i++)
                {
                    PostionObjects[i].transform.position = this.transform.position;
                }
                for (int i = 0; i < RotationObjects.Count; i++)
                {
                    RotationObjects[i].transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, 0);
                }

                autoCam.gameObject.transform.parent.gameObject.SetActive(!isActive);
            }

        }
        #endregion
    }
}
