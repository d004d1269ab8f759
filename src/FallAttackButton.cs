/*
 * Keeps a screen-space attack button over a target object and lets the player start a fall attack
 * on it. Update moves the button to the target's screen point. While hunting, it shows the small
 * marker within squared distance 2000 and the big marker and tap text within 200. Attack confirms
 * line of sight with a raycast before handing the target to PlayerController.PlayerFall. The
 * button destroys itself once the target is gone or the attack starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class FallAttackButton : MonoBehaviour
{

	public GameObject target;
	GameObject player;
	public Image smallTarget;

	public Image bigTarget;
	public Text txtTap;

	void Start()
	{
		player = PlayerController.Instance.player;
		// Sizes the button to 16% of screen height on both axes, e.g. a 1080 px tall screen gives
		// 172.8 × 172.8.
		GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.height * 0.16f, Screen.height * 0.16f);
		smallTarget.enabled = true;
		bigTarget.enabled = false;
		txtTap.enabled = false;
	}

	// Update is called once per frame
	void Update()
	{
		if (target == null)
		{
			Destroy(gameObject);
			return;
		}

		transform.position = Camera.main.WorldToScreenPoint(target.transform.position);
		// A z of zero or less means the target is behind the camera, so every marker hides.
		if (transform.position.z > 0 && PlayerController.Instance.isHunting)
		{
			if ((player.transform.position - target.transform.position).sqrMagnitude < 2000)
				smallTarget.enabled = true;
			else
				smallTarget.enabled = false;

			if ((player.transform.position - target.transform.position).sqrMagnitude < 200) {
				bigTarget.enabled = true;
				txtTap.enabled = true;
			}
			else {
				bigTarget.enabled = false;
				txtTap.enabled = false;
			}

		}
		else
		{
			smallTarget.enabled = false;
			bigTarget.enabled = false;
			txtTap.enabled = false;
		}
	}

	public void Attack()
	{
		if (!PlayerController.Instance.isHunting)
			return;
		
		bool isRayHit = false;
		if (GetComponent<Image>().enabled)
		{
			Ray ray = new Ray(player.transform.position, target.transform.position - player.transform.position);
			Debug.DrawRay(ray.origin, ray.direction);
			RaycastHit hit;
			// The inverted mask lets the ray hit every layer except 20.
			int layerMask = 1 << 20;
			layerMask = ~layerMask;
			if (Physics.Raycast(ray, out hit, 20f, layerMask))
			{
				// A hit counts when the target's name contains the collider's name, not by object
				// identity.
				isRayHit = target.name.Contains(hit.collider.name);
			}
			else
				isRayHit = false;
		}

		if (isRayHit)
		{
			PlayerController.Instance.PlayerFall(target);
				
			Destroy(gameObject);
		}
	}
}
