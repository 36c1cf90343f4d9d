/*
 * Holds a private mission list; the constructor sets nothing up.
 */
using UnityEngine;
using System.Collections.Generic;

public class DMissionManager 
{
	private List<DMission> listMission;
	public DMissionManager()
	{

	}
}
