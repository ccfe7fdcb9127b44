using UnityEngine;

/// <summary>
/// Walks horizontally toward the selected point and faces the animator in the direction it moves.
/// </summary>
public class BobSpriteController : MonoBehaviour
{
	public enum States
	{
		Stand,
		GoSwitch,
		Switch,
		// CakeOven's names: Work is at the oven switch, Idle is standing.
		Work = Switch,
		Idle = Stand
	}

	[SerializeField]
	private Transform[] points;

	[SerializeField]
	private float speed;

	public int Point = -1;

	public States State;

	private void Update()
	{
		// A point of -1 means there is no target.
		if (!Point.Equals(-1))
		{
			// Counts as arrived within 10 units; a GoSwitch move then switches to Work and clears
			// the target.
			if (Vector2.Distance(transform.position, points[Point].transform.position) > 10)
			{
				if (transform.position.x > points[Point].transform.position.x)
				{
					SetStateAnimator(-1);
					transform.position -= Vector3.right * speed * Time.deltaTime;
				}
				else
				{
					SetStateAnimator(1);
					transform.position += Vector3.right * speed * Time.deltaTime;
				}
			}
			else
			{
				if (State == States.GoSwitch)
				{
					State = States.Work;
					Point = -1;
				}
			}
		}
	}

	public void SetStateAnimator(int state)
	{
		transform.GetChild(0).GetComponent<Animator>().SetInteger("State", state);
	}

	public void SetStateAnimator(States state)
	{
		SetStateAnimator((int)state);
	}
}
