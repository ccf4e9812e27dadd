/*
 * Drives a third-person character. Each frame, Update reads the movement axes into a normalized
 * input vector, then turns and moves the CharacterController relative to the camera's view,
 * applies gravity while airborne and passes the speed to the Animator. LateUpdate adds mouse
 * motion to the TPCamera angles and clamps them to its limits. Touching a trigger tagged "Collect"
 * hides that object and reports it to the GameManager found by name in Start. Nothing in this
 * class sets canAttack back to true after Attack clears it.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Player : MonoBehaviour
{
    // Public Variables

    // STATS
    [Range(3, 10)]
    [Header("STATS")]
    public float moveSpeed;

    // SOUNDS
    [Header("SOUNDS")]
    [Space(5)]
    public AudioClip attackSound;
    public AudioClip dieSound;

    // Private Variables

    private float speed;
    private Quaternion _rotation;
    private float rotationSpeed = 7f;
    private GameManager manager;

    private Animator anim;
    private CharacterController controller;
    private AudioSource sounder;

    private Vector2 input;
    private TPCamera tpCamera;

    // Hide Public
    [HideInInspector]
    public bool canAttack = true;
    [HideInInspector]
    public bool sprinting;

    void Start()
    {
        manager = GameObject.Find("Manager").GetComponent<GameManager>();
        sounder = GetComponent<AudioSource>();

        controller = GetComponent<CharacterController>();
        anim = GetComponent<Animator>();
        tpCamera = Camera.main.GetComponent<TPCamera>();
    }

    void LateUpdate()
    {
        tpCamera.mouseX += CrossPlatformInputManager.GetAxis("Mouse X") * tpCamera.MouseSensitivity;
        tpCamera.mouseY -= CrossPlatformInputManager.GetAxis("Mouse Y") * tpCamera.MouseSensitivity;

        tpCamera.mouseY = ClampAngle(tpCamera.mouseY, tpCamera.Y_MinLimit, tpCamera.Y_MaxLimit);
        tpCamera.mouseX = ClampAngle(tpCamera.mouseX, tpCamera.X_MinLimit, tpCamera.X_MaxLimit);
    }

    void Update()
    {
        ControllerInput();
        ControlLocomotion();
    }

    void ControllerInput()
    {
        input = new Vector2(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"));
        // Normalizing keeps diagonal input at length 1, e.g. (1,1) becomes about (0.71,0.71).
        input.Normalize();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Collect")
        {
            other.gameObject.SetActive(false);
            manager.CollectCoin();
        }
    }

    void ControlLocomotion()
    {
        // Summing absolute components and clamping to 1 gives full speed on diagonals:
        // 0.71+0.71=1.41 clamps to 1. Sprinting then raises it to 1.5 for both movement and the
        // Animator.
        speed = (Mathf.Abs(input.x) + Mathf.Abs(input.y));
        speed = Mathf.Clamp(speed, 0, 1);

        if (input != Vector2.zero)
        {
            if (sprinting)
            {
                speed += 0.5f;
            }

            _rotation = Quaternion.LookRotation(targetDirection, Vector3.up);
            _rotation = Quaternion.LookRotation(targetDirection.normalized);

            // The Slerp factor is 7*deltaTime, about 0.117 of the remaining angle per frame at 60
            // fps. Movement follows the current facing, so the character curves into turns.
            transform.rotation = Quaternion.Slerp(transform.rotation, _rotation, rotationSpeed * Time.deltaTime);
            controller.Move(transform.forward * (speed * moveSpeed * Time.deltaTime));
        }

        if (!controller.isGrounded)
        {
            // Gravity is a fixed displacement per frame, not an accumulating velocity.
            controller.Move(Physics.gravity * Time.deltaTime);
        }

        anim.SetFloat("Speed", speed);
    }

    public void Attack()
    {
        if (canAttack)
        {
            anim.SetTrigger("Attack");
            canAttack = false;
            sounder.PlayOneShot(attackSound);
        }
    }

    Vector3 targetDirection
    {
        get
        {
            Vector3 forward = tpCamera.transform.TransformDirection(Vector3.forward);
            // Zeroing y keeps camera pitch from tilting movement up or down.
            forward.y = 0;

            Vector3 right = tpCamera.transform.TransformDirection(Vector3.right);

            return input.x * right + input.y * forward;
        }
    }

    float ClampAngle(float angle, float min, float max)
    {
        // Wraps the angle into [-360, 360] before clamping, e.g. 725 becomes 365, then 5.
        do
        {
            if (angle < -360)
            {
                angle += 360;
            }
            if (angle > 360)
            {
                angle -= 360;
            }
        } while (angle < -360 || angle > 360);

        return Mathf.Clamp(angle, min, max);
    }

    public SphereCollider attack;
    void EnableAttack(int i)
    {
        // Argument 1 enables the attack collider; any other value disables it.
        if (i == 1)
            attack.enabled = true;
        else
            attack.enabled = false;
    }

    public void GameFinished(bool win)
    {
        if (!win)
        {
            anim.SetTrigger("Die");
            sounder.PlayOneShot(dieSound);
        }
        else
        {
            anim.SetFloat("Speed", 0);
        }

        // Disabling the controller and this component stops all further input and movement.
        controller.enabled = false;
        this.enabled = false;
    }
}
