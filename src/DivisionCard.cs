/*
 * Represents one card of the DivisionSwipe carousel. Its touch and mouse handlers forward to the
 * shared DivisionSwipe and swap the button sprite, and a quick tap on the centred card sends
 * SelectSet to the main menu. Lock and Unlock swap the shader of the listed objects, and Init
 * chooses between them from a stored per-division flag.
 */
using UnityEngine;

public class DivisionCard : MonoBehaviour
{
	public DivisionSwipe swipe;
	public GameObject Shield;
	public GameObject[] DoubleColorObject;
	public GameObject[] Stars;
	public bool isLocked;
	public int Division;
	public int Stadion;
	public float Skill;
	float time;
	public Shader GsSh;
	public Shader ColorSh;
	public AudioSource Click;
	public AudioSource UnlockAudio;
	public SpriteRenderer button;
	public Sprite buttonDown;
	public Sprite buttonUp;
	public GameObject mainMenu;
	
	public void Init()
	{

		// The card is shown unlocked only once its animated flag is stored, not merely its
		// unlocked flag; UnlockAnimationCheck writes the animated flag.
		bool animated = PlayerPrefs.GetInt("DivisionAnimated_" + Division.ToString(), 0) == 1;
		if (animated)
		{			
			Unlock();
		}		
		else
		{
			Lock();
		}
	}

	public void Hide()
	{
				
	}
	
	public void UnlockAnimationCheck()
	{
		bool unlocked = PlayerPrefs.GetInt("DivisionUnlocked_" + Division.ToString(), 0) == 1;
		// Setting the animated flag to 1 makes this happen once per division.
		bool notAnimatedYet = PlayerPrefs.GetInt("DivisionAnimated_" + Division.ToString(), 0) == 0;
		
		if (unlocked && notAnimatedYet)
		{
			
			PlayerPrefs.SetInt("DivisionAnimated_" + Division.ToString(), 1);
		}
	}
	
	public void ChangeShader()
	{
		for (int i = 0; i < DoubleColorObject.Length; i++)
		{
			DoubleColorObject[i].renderer.material.shader = ColorSh;
		}
	}

	public void TurnOffColiders()
	{
		gameObject.collider.enabled = false;
	}

	public void TurnOnColiders()
	{
		gameObject.collider.enabled = true;
	}
	
	public void Lock()
	{
		for (int i = 0; i < DoubleColorObject.Length; i++)
		{
			DoubleColorObject[i].renderer.material.shader = GsSh;
		}
		isLocked = true;
	}
	
	public void Unlock()
	{
		for (int i = 0; i < DoubleColorObject.Length; i++)
		{
			DoubleColorObject[i].renderer.material.shader = ColorSh;
		}
		isLocked = false;
	}
	
	void OnTouchDown1()
	{
		swipe.OnTouchDown1();
		button.sprite = buttonDown;
		time = Time.time;
	}
	
	void OnTouchUp1()
	{
		swipe.OnTouchUp1();
		button.sprite = buttonUp;
		
		// A tap is a release within 0.15 s. x equals 0 only for the centred card, where
		// actualPosition is minus its index, so actualPosition -2 sends 2.
		if (Time.time - time < 0.15f)
			if (transform.localPosition.x == 0)
				mainMenu.SendMessage("SelectSet", -(int)swipe.actualPosition);
	}
	
	void OnTouchDrag1()
	{
		swipe.OnTouchDrag1();
	}
	
	void SetAtZero()
	{
		
	}
	
	/// <summary>
	/// Mouse events go through the touch handlers so both inputs share one path.
	/// </summary>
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
