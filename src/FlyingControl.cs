/*
 * Moves the player through the air with a CharacterController, either steering from the joystick
 * or diving at a target. FixedUpdate does nothing until active is set, and fall chooses between
 * UpdateFall and UpdateMove. UpdateFall homes in on fallObject and eats it on contact. While
 * enabled, Wave pulses the animator's Forward value at random intervals.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(AudioSource))]
public class FlyingControl : MonoBehaviour
{
	public float flyingSpeed = 1.0f;
	public float turnSpeed = 2f;

	public bool active;
	public bool fall;
	public Vector2 movement;

	public AudioClip[] birdFlyingSounds;
	public AudioClip eatSound;

	private AudioSource m_AudioSource;

	private CharacterController controller;
	private Vector3 moveDirection = Vector3.zero;
	private Animator anim;
	private GameManager gm;

	public GameObject fallObject;

	// Use this for initialization
	void Start()
	{
		controller = GetComponent<CharacterController>();
		m_AudioSource = GetComponent<AudioSource>();
		gm = GameManager.Instance;
		anim = PlayerController.Instance.animator;
	}

	void OnEnable()
	{
		StartCoroutine(Wave());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	IEnumerator Wave()
	{
		while (true)
		{
			// The animator is fetched again here because OnEnable can start this coroutine before
			// Start has set it.
			if (!anim) {
				anim = PlayerController.Instance.animator;
			}
			if (enabled) {
				anim.SetFloat("Forward", 0.9f);
			}
			yield return new WaitForSeconds(Random.Range(0.4f, 0.8f));
			anim.SetFloat("Forward", 0);
			yield return new WaitForSeconds(Random.Range(2f, 5f));
		}
	}

	void FixedUpdate()
	{
		if (active)
		{
			if (fall)
			{
				UpdateFall();
			}
			else
			{
				UpdateMove();
			}
		}
	}

	void UpdateFall()
	{
		transform.rotation = Quaternion.LookRotation((fallObject.transform.position - transform.position));
		anim.SetFloat("Forward", 0);
		anim.SetFloat("Turn", 0);
		anim.SetBool("Fall", true);

		// Within squared distance 1, the target takes the player's Damage, is destroyed and the
		// eat sound plays; this frame's move still runs.
		if ((fallObject.transform.position - transform.position).sqrMagnitude < 1)
		{
			fallObject.GetComponent<NewBotController>().TakeDamage(PlayerController.Instance.Damage);
			Destroy(fallObject.gameObject);
			fall = false;
			fallObject = null;
			anim.SetBool("Fall", false);
			GetComponent<AudioSource>().clip = eatSound;
			GetComponent<AudioSource>().Play();
		}
			
		// Dive speed is not scaled by deltaTime, so each physics step moves 1.5 × flyingSpeed ×
		// multiplier units.
		moveDirection = new Vector3(0, 0, flyingSpeed * 1.5f * PlayerController.Instance.runSpeed_multiplier);
		moveDirection = transform.rotation * moveDirection;
		controller.Move(moveDirection);
	}

	void UpdateMove()
	{
		// Joystick y drives pitch; negated joystick x drives yaw and roll.
		movement = new Vector2(gm.JoyPos.y, -gm.JoyPos.x);
		// Rebuilding from yaw alone each step keeps pitch and roll from piling up; full stick on
		// one axis gives a 30° tilt.
		transform.rotation = Quaternion.Euler(0,  transform.rotation.eulerAngles.y, 0);

		transform.rotation *= Quaternion.Euler(Vector3.right * -30f * movement.x);
		transform.rotation *= Quaternion.Euler(Vector3.up * -1f * movement.y * turnSpeed * 2f);
		transform.rotation *= Quaternion.Euler(Vector3.forward * 30f * movement.y);

		anim.SetFloat("Forward", gm.JoyPos.y);
		anim.SetFloat("Turn", 0);

		moveDirection = new Vector3(0, 0, flyingSpeed *PlayerController.Instance.runSpeed_multiplier);
		// With the default 0.02 s step, flyingSpeed 1 and multiplier 1, this moves 0.02 × 20 = 0.4
		// units per step.
		moveDirection = transform.rotation * moveDirection * Time.deltaTime * 20;

		controller.Move(moveDirection);
	}
}
