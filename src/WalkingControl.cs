/*
 * Walks the player from joystick input through a CharacterController in FixedUpdate while active
 * is set. Joystick x yaws the body by up to 5° per step, and joystick y moves it forward or back
 * scaled by runSpeed_multiplier. A constant downward component is added, and movementSpeed scales
 * the whole step.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(AudioSource))]

public class WalkingControl : MonoBehaviour
{

	public float movementSpeed = 0.03f;

	public bool active;
	public Vector2 movement;

	private AudioSource m_AudioSource;
	public AudioClip[] birdStepSounds;

	private CharacterController controller;
	private Vector3 moveDirection = Vector3.zero;
	private Animator anim;

	private GameManager gm;

	void Start()
	{
		controller = GetComponent<CharacterController>();
		m_AudioSource = GetComponent<AudioSource>();
		gm = GameManager.Instance;
		anim = PlayerController.Instance.animator;
	}

	void FixedUpdate()
	{
		if (active)
			UpdateMove();
	}

	void UpdateMove()
	{
		movement = new Vector2(gm.JoyPos.y, -gm.JoyPos.x);
		transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);

		transform.rotation *= Quaternion.Euler(Vector3.up * -5f * movement.y);

		float jump = -9.8f * Time.deltaTime;
		anim.SetFloat("Speed", Mathf.Abs(gm.JoyPos.y));

		moveDirection = new Vector3(0, jump, movement.x*PlayerController.Instance.runSpeed_multiplier);
		moveDirection = transform.rotation * moveDirection;

		// This scaling also shrinks gravity: the default 0.03 with a 0.02 s step gives -9.8 × 0.02
		// × 0.03 ≈ -0.0059 per step.
		moveDirection *= movementSpeed;
		
		Debug.DrawLine(transform.position, transform.position + moveDirection * 10);
		controller.Move(moveDirection);
	}
}
