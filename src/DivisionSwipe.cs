/*
 * Drives a horizontal carousel of division cards from one float, actualPosition, which runs from 0
 * for the first card to -(count - 1) for the last. Card i sits at x = 220 × (actualPosition + i),
 * set further back and 10% smaller per unit of distance from the centre. A drag moves the position
 * directly, and release leaves a decaying kick that Update applies each frame. SetAtNearest then
 * eases the position onto a whole card, and a click plays whenever the whole-number part changes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class DivisionSwipe : MonoBehaviour
{
	public Camera uiCamera;
	public DivisionCard[] Cards;
	public float actualPosition;
	float startPosition;
	float kick;

	public AudioClip SwipeShow;
	public AudioClip SwipeHide;
	public AudioClip SwipeClick;
	float time = 0;
	
	public int OldActualPosition;

	bool onTouch;

	public float ActualPosition
	{
		get { return actualPosition; }
		
		set { actualPosition = value; }
	}

	AudioSource audioSource;
	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		// Snaps to a whole card and lays out the cards once at start.
		StartCoroutine(SetAtNearest());
	}

	void Update()
	{
		// Momentum below 0.025 per frame counts as stopped.
		if (Mathf.Abs(kick) > 0.025f)
		{
			OldActualPosition = (int)ActualPosition;
			
			actualPosition = actualPosition + kick;
			for (int i = 0; i < Cards.Length; i++)
			{
				Cards[i].gameObject.transform.localPosition = new Vector3(220 * (actualPosition + i), -60, Mathf.Abs((actualPosition + i) * 20));
				Cards[i].gameObject.transform.localScale = new Vector3(1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f));
			}
			
			
			// Hitting either end clamps the position and kills momentum.
			if (actualPosition > 0)
			{
				kick = 0;
				actualPosition = 0;
			}
			
			if (actualPosition < -(Cards.Length - 1))
			{
				kick = 0;
				actualPosition = -(Cards.Length - 1);
			}

			// Momentum loses a thirtieth each frame, so 0.3 becomes 0.29.
			kick = kick - kick / 30;
		}
		else if (kick != 0 && !onTouch)
		{
			// Once momentum dies and the finger is up, the position is eased to the nearest card.
			kick = 0;
			StartCoroutine(SetAtNearest());
		}

		// The int cast truncates toward zero, so -0.9 gives 0 and -1.1 gives -1; the click marks
		// the crossing of a whole card.
		if (OldActualPosition != (int)ActualPosition)
		{
			OldActualPosition = (int)ActualPosition; 
			audioSource.PlayOneShot(SwipeClick);
		}
	}

	public void TurnOffColiders()
	{
		// Disables this object's 2D collider and every card's collider, so neither the strip nor
		// any card takes input.
		collider2D.enabled = false;
		for (int i = 0; i < Cards.Length; i++)
		{
			Cards[i].TurnOffColiders();
		}
	}

	public void TurnOnColiders()
	{
		collider2D.enabled = true;
		for (int i = 0; i < Cards.Length; i++)
		{
			Cards[i].TurnOnColiders();
		}
	}

	public void OnTouchDown1()
	{
		// Stops a running snap so it cannot fight the finger.
		StopAllCoroutines();
		kick = 0;
		time = Time.time;
		onTouch = true;
		// Stored negated so that adding the current viewport x times 5 gives the movement since
		// the last event; a fifth of the screen width equals one card.
		startPosition = -uiCamera.ScreenToViewportPoint(Input.mousePosition).x * 5;
	}
	
	public void OnTouchDrag1()
	{
		OldActualPosition = (int)ActualPosition;
		actualPosition = actualPosition + (startPosition + uiCamera.ScreenToViewportPoint(Input.mousePosition).x * 5);
		if (actualPosition > 0)
		{
			actualPosition = 0;
		}
		else if (actualPosition < -(Cards.Length - 1))
		{
			actualPosition = -(Cards.Length - 1);
		}
		kick = kick/2;
		// The kick becomes a third of this event's movement and serves as momentum on release.
		kick = ((startPosition + uiCamera.ScreenToViewportPoint(Input.mousePosition).x * 5)) / 3.0f;
		startPosition = -uiCamera.ScreenToViewportPoint(Input.mousePosition).x * 5;
		for (int i = 0; i < Cards.Length; i++)
		{
			Cards[i].gameObject.transform.localPosition = new Vector3(220 * (actualPosition + i), -60, Mathf.Abs((actualPosition + i) * 20));
			Cards[i].gameObject.transform.localScale = new Vector3(1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f));
		}
	}

	public void OnTouchUp1()
	{
		kick = kick/2;
		// Release adds a third of the last movement to half the existing kick; a near-zero result
		// snaps at once instead of coasting.
		kick = kick + ((startPosition + uiCamera.ScreenToViewportPoint(Input.mousePosition).x * 5)) / 3.0f;
		if (Mathf.Abs(kick) < 0.01f)
		{
			kick = 0;
			StartCoroutine(SetAtNearest());
		}

		onTouch = false;
	}
	
	public IEnumerator SetAtNearest()
	{
        // Each step moves 0.03 toward the nearest integer and restarts itself on the next frame
        // until the position is within 0.05, where it is set exactly. For example, -1.3 takes nine
        // steps to reach -1.03 and then snaps to -1.
        if (actualPosition - Mathf.RoundToInt(actualPosition) > 0.05)
        {
            actualPosition -= 0.03f;
            yield return null;
            StartCoroutine(SetAtNearest());
        }
        else
            if (actualPosition - Mathf.RoundToInt(actualPosition) < -0.05)
            {
                actualPosition += 0.03f;
                yield return null;
                StartCoroutine(SetAtNearest());
            }
            else
            {
                kick = 0;
                audioSource.PlayOneShot(SwipeClick);
                actualPosition = Mathf.RoundToInt(actualPosition);
            }
        // Lays the cards out after every step so the easing is visible.
        for (int i = 0; i < Cards.Length; i++)
        {
            Cards[i].gameObject.transform.localPosition = new Vector3(220 * (actualPosition + i), -60, Mathf.Abs((actualPosition + i) * 20));
            Cards[i].gameObject.transform.localScale = new Vector3(1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f), 1 - Mathf.Abs((actualPosition + i) * 0.1f));
        }
	}

	void OnMouseDown()
	{
		OnTouchDown1();
	}
	
	void OnMouseDrag()
	{
		OnTouchDrag1();
	}
	
	void OnMouseUp()
	{
		OnTouchUp1();
	}
}
