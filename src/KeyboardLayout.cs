/*
 * Holds, for each player setup, lists of Unity input axis, button and key names for each game
 * action. Each action query is answered by summing the listed axes or by checking whether any
 * listed button or key is active. NewInstance picks the lists from a setup name, and the getters
 * only read the stored arrays, which are readonly after construction. Every name must be defined
 * in the project's input settings, or the Input call throws. An empty list gives 0 for an axis and
 * false for a button.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyboardLayout
{
	/// <summary>
	/// True for the three named player setups and false for the fallback, which merges the bindings
	/// of both players.
	/// </summary>
	private readonly bool multi;
	private readonly string[] steerAxis;
	private readonly string[] strafeAxis;
	private readonly string[] forwardAxis;
	private readonly string[] weaponsAxis;
	private readonly string[] fireButton;
	private readonly string[] drillButton;
	private readonly string[] useItemButton;
	private readonly string[] weaponForward;
	private readonly string[] weaponBackward;
	private readonly string[] weapon1Button;
	private readonly string[] weapon2Button;
	private readonly string[] weapon3Button;
	private readonly string[] weapon4Button;
	private readonly string[] weapon5Button;
	private readonly string[] zoom;
	private readonly string[] pan;

	private KeyboardLayout (
		bool multi,
		string[] steerAxis,
		string[] strafeAxis,
		string[] forwardAxis,
		string[] weaponsAxis,
		string[] fireButton,
		string[] drillButton,
		string[] useItemButton,
		string[] weaponForward,
		string[] weaponBackward,
		string[] weapon1Button,
		string[] weapon2Button,
		string[] weapon3Button,
		string[] weapon4Button,
		string[] weapon5Button,
		string[] zoom,
		string[] pan)
	{
		this.multi = multi;
		this.steerAxis = steerAxis;
		this.strafeAxis = strafeAxis;
		this.forwardAxis = forwardAxis;
		this.weaponsAxis = weaponsAxis;
		this.fireButton = fireButton;
		this.drillButton = drillButton;
		this.useItemButton = useItemButton;
		this.weaponForward = weaponForward;
		this.weaponBackward = weaponBackward;
		this.weapon1Button = weapon1Button;
		this.weapon2Button = weapon2Button;
		this.weapon3Button = weapon3Button;
		this.weapon4Button = weapon4Button;
		this.weapon5Button = weapon5Button;
		this.zoom = zoom;
		this.pan = pan;
	}

	/// <summary>
	/// Names are compared exactly, so any other string, including a misspelt one, gets the fallback
	/// layout, and a null type throws on Equals. The weaponForward and weaponBackward lists are
	/// read with Input.GetKeyDown and the weapon1 to weapon5 lists with Input.GetKey, so these
	/// lists hold key names rather than axis names.
	/// </summary>
	public static KeyboardLayout NewInstance (System.String type)
	{
		if (type.Equals("Player2")) {
			return new KeyboardLayout (
				true,
				new string[] { "Steering2" },
				new string[] { "Horizontal2" },
				new string[] { "VerticalB" },
				new string[] { "WeaponsB" },
				new string[] { "Fire1B", "Fire1BAlt" },
				new string[] { "Fire2B", "Fire2BAlt" },
				new string[] { "Fire3B" },
				new string[] { "t", "g", "n", "`" },
				new string[] { "r", "f", "b" },
				new string[] { "1" },
				new string[] { "2" },
				new string[] { "3" },
				new string[] { "4" },
				new string[] { "5" },
				new string[] { "Zoom2" },
				new string[] { "Pan2" });
		}
		if (type.Equals("Player1")) {
			return new KeyboardLayout (
				true,
				new string[] { "Steering", "SteeringAlt", "Mouse X" },
				new string[] { "Horizontal" },
				new string[] { "Vertical" },
				new string[] { },
				new string[] { "Fire1", "Fire1Alt", "Fire1Alt2" },
				new string[] { "Fire2", "Fire2Alt" },
				new string[] { "Fire3" },
				new string[] { "'", "[+]", "[2]" },
				new string[] { ";", "[-]" },
				new string[] { },
				new string[] { },
				new string[] { },
				new string[] { },
				new string[] { },
				new string[] { "Zoom1" },
				new string[] { "Pan1" });
		}
		if (type.Equals("Player1NoMouse")) {
			return new KeyboardLayout (
				true,
				new string[] { "Steering" },
				new string[] { "Horizontal" },
				new string[] { "Vertical" },
				new string[] { "Mouse ScrollWheel" },
				new string[] { "Fire1" },
				new string[] { "Fire2" },
				new string[] { "Fire3" },
				new string[] { "'", "[3]" },
				new string[] { ";", "[1]" },
				new string[] { "+" },
				new string[] { "-" },
				new string[] { "0" },
				new string[] { "9" },
				new string[] { "8" },
				new string[] { "Zoom2" },
				new string[] { "Pan2" });
		}
		// Repeated names such as the two apostrophes only repeat a check; since the first hit ends
		// each loop, they change no result.
		return new KeyboardLayout (
				false,
				new string[] { "Steering", "SteeringAlt", "SteeringB", "Mouse X" },
				new string[] { "Horizontal", "HorizontalB" },
				new string[] { "Vertical", "VerticalB" },
				new string[] { },
				new string[] { "Fire1", "Fire1Alt", "Fire1Alt2", "Fire1B", "Fire1BAlt" },
				new string[] { "Fire2", "Fire2Alt", "Fire2B" },
				new string[] { "Fire3", "Fire3B" },
				new string[] { "'", "[3]", "'", "[+]", "[2]" },
				new string[] { ";", "[1]", ";", "[-]" },
				new string[] { "1" },
				new string[] { "2" },
				new string[] { "3" },
				new string[] { "4" },
				new string[] { "5" },
				new string[] { "Zoom1" },
				new string[] { "Pan1" });
	}

	public virtual bool IsMulti () 
	{
		return multi;
	}
	
	public virtual float GetSteerAxis () 
	{
		return SumAxisRaw(steerAxis);
	}
	
	public virtual float GetSteerAxisMouseException () 
	{
		return SumAxisRawMouseException(steerAxis);
	}

	public virtual float GetStrafeAxis () 
	{
		return SumAxis(strafeAxis);
	}
	
	public virtual float GetForwardAxis () 
	{
		return SumAxis(forwardAxis);
	}
	
	public virtual float GetWeaponsAxis () 
	{
		// Each key list adds its amount at most once, on the frame a key goes down. Example: in
		// Player1NoMouse, a scroll wheel value of 0.1 plus a press of the apostrophe key gives
		// 1.1. A forward press and a backward press in the same frame cancel out, leaving the axis
		// alone.
		return SumAxis(weaponsAxis) + AmountButtonsDown(weaponForward, 1) + AmountButtonsDown(weaponBackward, -1);
	}
	
	public virtual bool GetFireButton () 
	{
		return GetButtons(fireButton);
	}
	
	public virtual bool GetFireButtonDown () 
	{
		return GetButtonsDown(fireButton);
	}
	
	public virtual bool GetFireButtonUp () 
	{
		return GetButtonsUp(fireButton);
	}
	
	public virtual bool GetDrillButton () 
	{
		return GetButtons(drillButton);
	}
	
	public virtual bool GetUseItemButton () 
	{
		return GetButtons(useItemButton);
	}
	
	public virtual bool GetWeapon1 () 
	{
		return GetKeys(weapon1Button);
	}

	public virtual bool GetWeapon2 () 
	{
		return GetKeys(weapon2Button);
	}
	
	public virtual bool GetWeapon3 () 
	{
		return GetKeys(weapon3Button);
	}

	public virtual bool GetWeapon4 () 
	{
		return GetKeys(weapon4Button);
	}
	
	public virtual bool GetWeapon5 () 
	{
		return GetKeys(weapon5Button);
	}
	
	public virtual float GetZoom () 
	{
		return SumAxis(zoom);
	}
	
	public virtual float GetPan () 
	{
		return SumAxis(pan);
	}
	
	private float SumAxis (string[] axis) 
	{
		float result = 0;
		
		for(int i = 0; i < axis.Length; i++)  {
			result += Input.GetAxis(axis[i]);
		}
		return result;
	}

	/// <summary>
	/// Mouse X counts only as a direction, +1 or -1 (the positive side read raw, the negative side
	/// read smoothed), while the other axes add their raw value unscaled. Example: Steering at 1
	/// and Mouse X at 3.2 give 2.
	/// </summary>
	private float SumAxisRawMouseException (string[] axis) 
	{
		float result = 0;

		for(int i = 0; i < axis.Length; i++)  {
			if (axis[i] == "Mouse X") {
				if (Input.GetAxisRaw(axis[i]) > 0) {
					result += 1;
				} else if (Input.GetAxis(axis[i]) < 0) {
					result += -1;
				}
			} else {
				result += Input.GetAxisRaw(axis[i]);
			}
		}
		return result;
	}

	/// <summary>
	/// Keyboard axes are weighted 5 times against Mouse X. Example: Steering at 1 and Mouse X at
	/// 3.2 give 5 + 3.2 = 8.2.
	/// </summary>
	private float SumAxisRaw (string[] axis)
	{
		float result = 0;
		
		for (int i = 0; i < axis.Length; i++) {
			if (axis [i] == "Mouse X") {
				result += Input.GetAxisRaw (axis [i]);
			} else {
				result += 5 * Input.GetAxisRaw (axis [i]);
			}
		}
		return result;
	}

	/// <summary>
	/// Stops at the first button that is held, so later names in the list are not queried that
	/// frame.
	/// </summary>
	private bool GetButtons (string[] buttons)
	{
		for(int i = 0; i < buttons.Length; i++) {
			if(Input.GetButton(buttons[i])) {
				return true;
			}
		}
		return false;
	}
	
	private bool GetButtonsDown (string[] buttons)
	{
		for(int i = 0; i < buttons.Length; i++) {
			if(Input.GetButtonDown(buttons[i])) {
				return true;
			}
		}
		return false;
	}
	
	private bool GetButtonsUp (string[] buttons)
	{
		for(int i = 0; i < buttons.Length; i++) {
			if(Input.GetButtonUp(buttons[i])) {
				return true;
			}
		}
		return false;
	}
	
	private bool GetKeys (string[] keys)
	{
		for(int i = 0; i < keys.Length; i++) {
			if(Input.GetKey(keys[i])) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the given amount rather than a count, so several keys pressed together still add it
	/// only once.
	/// </summary>
	private float AmountButtonsDown (string[] buttons, float amount)
	{
		for(int i = 0; i < buttons.Length; i++) {
			if(Input.GetKeyDown(buttons[i])) {
				return amount;
			}
		}
		return 0;
	}
}
