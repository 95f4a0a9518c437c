/*
 * Moves a CharacterController-based first-person player. Update applies mouse look, latches the
 * jump press and detects landing. FixedUpdate turns the input axes into a velocity along the
 * ground surface, adds jump, gravity or a fixed climb speed, moves the controller, then advances
 * the footstep cycle and camera bob. m_Jump and m_PreviouslyGrounded carry state from Update into
 * FixedUpdate, and m_Climbing is public so other components can set it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using Random = System.Random;

[RequireComponent(typeof (CharacterController))]
[RequireComponent(typeof (AudioSource))]
public class FirstPersonController : MonoBehaviour
{
    public bool canRun = true;

    private bool m_IsWalking = true;
    [SerializeField] private float m_WalkSpeed;
    [SerializeField] private float m_RunSpeed;
    /// <summary>
    /// Scales the target speed's share of the step cycle and head bob while running; walking uses
    /// 1.
    /// </summary>
    [SerializeField] [Range(0f, 1f)] private float m_RunstepLenghten;
    [SerializeField] private float m_JumpSpeed;
    [SerializeField] private float m_StickToGroundForce;
    [SerializeField] private float m_GravityMultiplier;
    [SerializeField] private MouseLook m_MouseLook;
    [SerializeField] private bool m_UseFovKick;
    [SerializeField] private FOVKick m_FovKick = new FOVKick();
    [SerializeField] private bool m_UseHeadBob;
    [SerializeField] private CurveControlledBob m_HeadBob = new CurveControlledBob();
    [SerializeField] private LerpControlledBob m_JumpBob = new LerpControlledBob();
    [SerializeField] private float m_StepInterval;
    [SerializeField] private AudioClip[] m_FootstepSounds;
    [SerializeField] private AudioClip m_JumpSound;
    [SerializeField] private AudioClip m_LandSound;

    private Camera m_Camera;
    private bool m_Jump;
    private float m_YRotation;
    private Vector2 m_Input;
    private Vector3 m_MoveDir = Vector3.zero;
    /// <summary>
    /// Awake copies this into m_Camera and reads its transform, so it must be assigned before Awake
    /// runs.
    /// </summary>
    public Camera PlayerCamera;
    private CharacterController m_CharacterController;
    private CollisionFlags m_CollisionFlags;
    private bool m_PreviouslyGrounded;
    private Vector3 m_OriginalCameraPosition;
    private float m_StepCycle;
    private float m_NextStep;
    private bool m_Jumping;
    public bool m_Climbing;
    private Vector3 prev_m_Direction;
    private AudioSource m_AudioSource;
    public GameObject objectiveMenu;
    public bool tobiiMode;
    float curHoriz;
    float curVert;
    // Use this for initialization
    private void Awake()
    {
        m_Camera = PlayerCamera;
        m_CharacterController = GetComponent<CharacterController>();
        m_OriginalCameraPosition = m_Camera.transform.localPosition;
        m_FovKick.Setup(m_Camera);
        m_HeadBob.Setup(m_Camera, m_StepInterval);
        m_StepCycle = 0f;
        // Starts at zero, so the first footstep sounds as soon as the step cycle grows past zero.
        m_NextStep = m_StepCycle/2f;
        m_Jumping = false;
        m_AudioSource = GetComponent<AudioSource>();
        initMouseLook();
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    public void initMouseLook()
    {
        m_MouseLook.Init(transform , m_Camera.transform);
    }

    // Update is called once per frame
    private void Update()
    {
        RotateView();
        // the jump state needs to read here to make sure it is not missed
        if (!m_Jump)
        {
            // GetButtonDown is true for one frame only and FixedUpdate may not run on that frame,
            // so the press is held until FixedUpdate consumes it.
            m_Jump = CrossPlatformInputManager.GetButtonDown("Jump");
        }

        // Landing edge: airborne last frame and grounded now, so vertical speed is cleared and the
        // jump ends.
        if (!m_PreviouslyGrounded && m_CharacterController.isGrounded)
        {
            StartCoroutine(m_JumpBob.DoBobCycle());
            PlayLandingSound();
            m_MoveDir.y = 0f;
            m_Jumping = false;
        }
        // Walking off a ledge without jumping drops the stick-to-ground push, so the fall starts
        // from zero vertical speed.
        if (!m_CharacterController.isGrounded && !m_Jumping && m_PreviouslyGrounded)
        {
            m_MoveDir.y = 0f;
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            tobiiMode = !tobiiMode;
        }

        m_PreviouslyGrounded = m_CharacterController.isGrounded;

    }

    private void PlayLandingSound()
    {
        m_AudioSource.clip = m_LandSound;
        m_AudioSource.Play();
        // Pushes the next footstep half a unit of step cycle ahead so it does not play right on
        // top of the landing sound.
        m_NextStep = m_StepCycle + .5f;
    }

    private void FixedUpdate()
    {
        float speed;
        GetInput(out speed);
        // always move along the camera forward as it is the direction that it being aimed at
        Vector3 desiredMove = transform.forward*m_Input.y + transform.right*m_Input.x;

        // get a normal for the surface that is being touched to move along it
        RaycastHit hitInfo;
        Physics.SphereCast(transform.position, m_CharacterController.radius, Vector3.down, out hitInfo,
                           m_CharacterController.height/2f);
        // Projecting onto the ground normal makes movement follow slopes; normalizing drops the
        // analog magnitude, so any nonzero input moves at full walk or run speed.
        desiredMove = Vector3.ProjectOnPlane(desiredMove, hitInfo.normal).normalized;

        m_MoveDir.x = desiredMove.x*speed;
        m_MoveDir.z = desiredMove.z*speed;


        if (m_CharacterController.isGrounded)
        {
            // A constant downward push keeps the controller touching the ground while moving down
            // slopes.
            m_MoveDir.y = -m_StickToGroundForce;

            if (m_Jump)
            {
                m_MoveDir.y = m_JumpSpeed;
                PlayJumpSound();
                m_Jump = false;
                m_Jumping = true;
            }
        }
        else if (!m_Climbing)
        {
            // With gravity -9.81, a multiplier of 2 and a 0.02 s step, vertical speed drops by
            // about 0.39 per step.
            m_MoveDir += Physics.gravity*m_GravityMultiplier*Time.fixedDeltaTime;
        }

        if (m_Climbing)
        {
            // Set after jump and gravity, so climbing overrides both with a steady 3 units per
            // second upward.
            m_MoveDir.y = 3f;
        }
        prev_m_Direction = m_MoveDir;

        // Move takes a displacement, hence velocity times the fixed time step.
        m_CollisionFlags = m_CharacterController.Move(m_MoveDir*Time.fixedDeltaTime);

        ProgressStepCycle(speed);
        UpdateCameraPosition(speed);
    }

    private void PlayJumpSound()
    {
        m_AudioSource.clip = m_JumpSound;
        m_AudioSource.Play();
    }


    private void ProgressStepCycle(float speed)
    {
        if (m_CharacterController.velocity.sqrMagnitude > 0 && (m_Input.x != 0 || m_Input.y != 0))
        {
            // Moving at 5 with walk speed 5 adds (5 + 5) × 0.02 = 0.2 per step, so a step interval
            // of 5 gives a footstep every 25 steps.
            m_StepCycle += (m_CharacterController.velocity.magnitude + (speed*(m_IsWalking ? 1f : m_RunstepLenghten)))*
                         Time.fixedDeltaTime;
        }

        if (!(m_StepCycle > m_NextStep))
        {
            return;
        }

        m_NextStep = m_StepCycle + m_StepInterval;

        PlayFootStepAudio();
    }

    private void PlayFootStepAudio()
    {
        if (!m_CharacterController.isGrounded)
        {
            return;
        }
        // pick & play a random footstep sound from the array,
        // excluding sound at index 0
        int n = UnityEngine.Random.Range(1, m_FootstepSounds.Length);
        // Integer Range excludes its upper bound, so n runs from 1 to Length - 1; the swap below
        // moves the clip just played into slot 0 so the next pick cannot repeat it.
        m_AudioSource.clip = m_FootstepSounds[n];
        m_AudioSource.PlayOneShot(m_AudioSource.clip);
        // move picked sound to index 0 so it's not picked next time
        m_FootstepSounds[n] = m_FootstepSounds[0];
        m_FootstepSounds[0] = m_AudioSource.clip;
    }


    private void UpdateCameraPosition(float speed)
    {
        if (!m_UseHeadBob)
        {
            return;
        }
        Vector3 newCameraPosition;
        // While moving on the ground the camera follows the bob curve; otherwise its height
        // returns to the original, and both cases subtract the jump bob offset.
        if (m_CharacterController.velocity.magnitude > 0 && m_CharacterController.isGrounded)
        {
            m_Camera.transform.localPosition =
                m_HeadBob.DoHeadBob(m_CharacterController.velocity.magnitude +
                                  (speed*(m_IsWalking ? 1f : m_RunstepLenghten)));
            newCameraPosition = m_Camera.transform.localPosition;
            newCameraPosition.y = m_Camera.transform.localPosition.y - m_JumpBob.Offset();
        }
        else
        {
            newCameraPosition = m_Camera.transform.localPosition;
            newCameraPosition.y = m_OriginalCameraPosition.y - m_JumpBob.Offset();
        }
        m_Camera.transform.localPosition = newCameraPosition;
    }


    private void GetInput(out float speed)
    {
        // Read input
        float horizontal = CrossPlatformInputManager.GetAxis("Horizontal");
        float vertical = CrossPlatformInputManager.GetAxis("Vertical");

        bool waswalking = m_IsWalking;

        if (canRun)
        {
            // With canRun false, m_IsWalking keeps its last value.
            m_IsWalking = !Input.GetKey(KeyCode.LeftShift);
        }
        // On standalone builds, walk/run speed is modified by a key press.
        // keep track of whether or not the character is walking or running

        // set the desired speed to be walking or running
        speed = m_IsWalking ? m_WalkSpeed : m_RunSpeed;
        m_Input = new Vector2(horizontal, vertical);

        // normalize input if it exceeds 1 in combined length:
        if (m_Input.sqrMagnitude > 1)
        {
            // Input (1, 1) has length about 1.41 and becomes about (0.71, 0.71), so diagonals are
            // not faster.
            m_Input.Normalize();
        }

        // handle speed change to give an fov kick
        // only if the player is going to a run, is running and the fovkick is to be used
        if (m_IsWalking != waswalking && m_UseFovKick && m_CharacterController.velocity.sqrMagnitude > 0)
        {
            // This stops every coroutine on this component, a running jump bob included, before
            // the FOV change starts.
            StopAllCoroutines();
            StartCoroutine(!m_IsWalking ? m_FovKick.FOVKickUp() : m_FovKick.FOVKickDown());
        }
    }


    private void RotateView()
    {
        m_MouseLook.LookRotation (transform, m_Camera.transform);
    }


    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;
        //dont move the rigidbody if the character is on top of it
        if (m_CollisionFlags == CollisionFlags.Below)
        {
            return;
        }

        if (body == null || body.isKinematic)
        {
            return;
        }
        // Pushes the body with an impulse of one tenth of the controller's velocity at the contact
        // point.
        body.AddForceAtPosition(m_CharacterController.velocity*0.1f, hit.point, ForceMode.Impulse);
    }
}
