/*
 * Base for list-style menu buttons. Each button holds its own purchase, checked and selected
 * state, plus a Buttons list that the shared helpers walk or search by Id. Subclasses supply
 * DisplayButton to draw themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class MenuListButton
{
	[Serializable]
	public class ButtonInfo
	{
		public Rect backgroundRect;

		public Rect nameRect;
	}

	public string Id
	{
		get;
		set;
	}

	public string Name
	{
		get;
		set;
	}

	public bool IsChecked
	{
		get;
		private set;
	}

	public bool IsBought
	{
		get;
		set;
	}

	public bool IsSelected
	{
		get;
		set;
	}

	public string Description
	{
		get;
		protected set;
	}

	public Texture2D ButtonBackground
	{
		get;
		set;
	}

	public GUISkin MenuSkin
	{
		get;
		set;
	}

	public ButtonInfo Info
	{
		get;
		set;
	}

	public ButtonInfo CheckedInfo
	{
		get;
		set;
	}

	public Font ButtonNameFont
	{
		get;
		set;
	}

	public List<MenuListButton> Buttons
	{
		get;
		protected set;
	}

	public void UncheckAll()
	{
		foreach (MenuListButton button in Buttons)
		{
			button.IsChecked = false;
		}
	}

	public void UnselectAll()
	{
		foreach (MenuListButton button in Buttons)
		{
			button.IsSelected = false;
		}
	}

	/// <summary>
	/// A bought button always ends up unchecked; any other button flips its checked state.
	/// </summary>
	public void SetChecked(MenuListButton button)
	{
		bool isChecked = button.IsChecked;
		if (button.IsBought)
		{
			button.IsChecked = false;
		}
		else
		{
			button.IsChecked = !isChecked;
		}
	}

	public void SetSelected(MenuListButton button)
	{
		// Only bought buttons can become selected; for others this clears the flag.
		button.IsSelected = button.IsBought;
	}

	private MenuListButton GetButtonById(string id)
	{
		// First throws when no button has the id; with duplicate ids it returns the earliest one.
		return Buttons.Where((MenuListButton button) => button.Id == id).First();
	}

	public List<MenuListButton> GetButtonsById(List<string> ids)
	{
		// The result follows the order of ids, and an unknown id throws.
		return ids.Select((string id) => GetButtonById(id)).ToList();
	}

	public List<MenuListButton> GetNonBoughtButtonsById(List<string> ids)
	{
		return GetButtonsById(ids).Where((MenuListButton button) => !button.IsBought).ToList();
	}

	public abstract void DisplayButton(float padding, bool handleTap);
}
