/*
 * Moves and turns one player from its input axes and plays surface-dependent footsteps.
 * ManualFixedUpdate does both only while the animator's IsBusy flag is off, and Move also updates
 * the walking animator parameters and footstep audio. Turning uses the mouse for player 1 when no
 * joystick reports a name, otherwise the rotation axes. Trigger zones tagged inside or snow switch
 * the footstep set and scale the movement speed.
 */
using System;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(PlayerInputDefinition))]
public class PlayerMovementController : MonoBehaviour
{
    [SerializeField, Header("Player Movement"), Tooltip("The movement speed of the player")]
    private float m_movementSpeed = 0.01f;

    private PlayerInputDefinition m_playerInputDefinition;
    private int m_floorMask;

    private Camera m_camera;
    private Rigidbody m_rigidbody;
    private Animator m_animator;

    [Header("Audio"), SerializeField, Tooltip("The audio source to play footstep sounds")]
    private AudioSource m_footStepAudioSource;
    [field: SerializeField, Tooltip("Clip for inside footsteps")]
    private AudioClip[] m_footStepInsideClips;
    [field: SerializeField, Tooltip("Clip for outside (snow) footsteps")]
    private AudioClip[] m_footStepOutSideSnowClips;

    [SerializeField]
    private FootStepSoundEffectType m_currentFootStepSoundEffectType;
    /// <summary>
    /// Surface whose clip the source last started; compared with the current surface to restart
    /// playback when the surface changes.
    /// </summary>
    private FootStepSoundEffectType m_playingFootStepSoundEffectType;
    /// <summary>
    /// The trigger zones set only INSIDE and OUTSIDE_SNOW, and those are the only values with
    /// clips; grass and gravel select no clip.
    /// </summary>
    enum FootStepSoundEffectType
    {
        INSIDE,
        OUTSIDE_GRASS,
        OUTSIDE_GRAVEL,
        OUTSIDE_SNOW,
    };

    private void Awake()
    {
        m_playerInputDefinition = GetComponent<PlayerInputDefinition>();
        m_rigidbody = GetComponent<Rigidbody>();
        m_animator = GetComponent<Animator>();
        m_floorMask = LayerMask.GetMask("Floor");

        m_camera = Camera.main;
    }

    private void ManualFixedUpdate()
    {
        if (!m_animator.GetBool("IsBusy"))
        {
            Move();
            Turn();
        }
    }

    private void Move()
    {
        DebugInputSystem.DebugControllerConnected();

        float moveHorizontal = Input.GetAxis(m_playerInputDefinition.m_inputMovementHorizontal);
        float moveVertical = Input.GetAxis(m_playerInputDefinition.m_inputMovementVertical);

        if(moveHorizontal != 0 || moveVertical != 0)
        {
            m_animator.SetBool("IsWalking", true);
        } else
        {
            m_animator.SetBool("IsWalking", false);
        }
        m_animator.SetFloat("WalkHorizontal", moveHorizontal);
        m_animator.SetFloat("WalkVertical", moveVertical);
        
        PlayFootstepSoundEffect(m_animator.GetBool("IsWalking"));

        moveHorizontal *= m_movementSpeed;
        moveVertical *= m_movementSpeed;

        // Axes map to world forward and right, not to the facing or the camera. The Lerp below
        // moves by movement times deltaTime: axis 1, speed 0.01 and deltaTime 0.02 move 0.0002
        // units.
        Vector3 movement = Vector3.forward * moveVertical + Vector3.right * moveHorizontal;

        // Performances are better when using Lerp with the rigidbody (saccading not fluid with MovePosition)
        transform.position = Vector3.Lerp(transform.position, transform.position + movement, Time.deltaTime);
    }

    private void Turn()
    {
        // Mouse aiming applies only to player 1 and only when no joystick has a non-empty name;
        // every other case reads the stick, so player 2 never aims with the mouse.
        if (GetJoystickNbReallyConnected() == 0 && m_playerInputDefinition.m_playerId == 1)
        {
            RotateWithMouse();
            return;
        }
        RotateWithJoystick();
    }

    private void RotateWithJoystick()
    {
        float turnHorizontal = Input.GetAxis(m_playerInputDefinition.m_inputRotationHorizontal);
        float turnVertical = Input.GetAxis(m_playerInputDefinition.m_inputRotationVertical);

        // Either axis past 0.01 turns; a stick at rest keeps the last facing.
        // Atan2(x, z) in degrees gives the yaw: stick right (1, 0) gives 90.
        if (Math.Abs(turnHorizontal) > 0.01f || Math.Abs(turnVertical) > 0.01f)
        {
            float angle = Mathf.Atan2(turnHorizontal, turnVertical) * Mathf.Rad2Deg;
            transform.localEulerAngles = new Vector3(0, angle, 0);
        }
    }

    private void RotateWithMouse()
    {
        RaycastHit hit;
        Ray ray = m_camera.ScreenPointToRay(Input.mousePosition);
        // Ray from the camera through the cursor, hitting only the Floor layer up to 1000 units; a
        // miss keeps the current facing.
        if (Physics.Raycast(ray, out hit, 1000f, m_floorMask))
        {
            // Difference between mousePosition and current player position
            Vector3 playerToMouse = hit.point - transform.position;

            // Flattening keeps the rotation to yaw only, so a floor point lower than the player
            // does not tilt it.
            playerToMouse.y = 0f;

            transform.rotation = Quaternion.LookRotation(playerToMouse);
        } 
    }

    private int GetJoystickNbReallyConnected()
    {
        string[] joystickNames = Input.GetJoystickNames();
        // Only non-empty names count, so empty entries in the list do not stop mouse aiming.
        return joystickNames.Length == 0 ? 0 : joystickNames.Count(joystickName => !string.IsNullOrEmpty(joystickName));
    }

    private void OnTriggerStay(Collider collider)
    {
        // Speed changes only on a switch between the two surfaces, so staying in a zone does not
        // compound it: 1.6 inside becomes 1.0 on snow and 1.6 again inside. Switching from any
        // other surface type sets the type without scaling.
        if (collider.CompareTag(Tags.Inside))
        {
            if (m_currentFootStepSoundEffectType == FootStepSoundEffectType.OUTSIDE_SNOW)
            {
                m_movementSpeed *= 1.6f;
            }
            m_currentFootStepSoundEffectType = FootStepSoundEffectType.INSIDE;
        } else if (collider.CompareTag(Tags.OutsideSnow))
        {
            if (m_currentFootStepSoundEffectType == FootStepSoundEffectType.INSIDE)
            {
                m_movementSpeed /= 1.6f;
            }
            m_currentFootStepSoundEffectType = FootStepSoundEffectType.OUTSIDE_SNOW;
        }
    }

    public void PlayFootstepSoundEffect(bool isWalking)
    {
        // Stopping the source when idle means the next step starts a fresh clip, since isPlaying
        // is then false.
        if (!isWalking)
        {
            m_footStepAudioSource.Stop();
            return;
        }

        AudioClip currentClip;
        switch (m_currentFootStepSoundEffectType)
        {
            case FootStepSoundEffectType.INSIDE:
                currentClip = m_footStepInsideClips.Length != 0 ? m_footStepInsideClips[UnityEngine.Random.Range(0, m_footStepInsideClips.Length)] : null;
                break;
            case FootStepSoundEffectType.OUTSIDE_SNOW:
                currentClip = m_footStepOutSideSnowClips.Length != 0 ? m_footStepOutSideSnowClips[UnityEngine.Random.Range(0, m_footStepOutSideSnowClips.Length)] : null;
                break;
            default: currentClip = null; break;
        }

        // A random clip is picked on every call, but the source only takes it when the surface
        // changes or playback has ended, so each clip plays out.
        if (m_currentFootStepSoundEffectType != m_playingFootStepSoundEffectType || !m_footStepAudioSource.isPlaying)
        {
            m_footStepAudioSource.clip = currentClip;
            m_footStepAudioSource.Play();
            m_playingFootStepSoundEffectType = m_currentFootStepSoundEffectType;
        }
    }
}
