/*
 * Plain data holder pairing an icon type with an open flag and, optionally, a back sprite.
 */
using UnityEngine;

public class GroupedModel
{

	public GroupedModel(GroupedIconType p_model, bool p_isOpen)
	{
		isOpen = p_isOpen;
		model = p_model;
	}
	public GroupedModel(GroupedIconType p_Model, Sprite p_Back, bool p_isOpen)
	{
		model = p_Model;
		back = p_Back;
        isOpen = p_isOpen;
	}
	public Sprite back;
	public bool isOpen;
	public GroupedIconType model;
}
