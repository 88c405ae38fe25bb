using System;
using UnityEngine;

/// <summary>
/// Serializable float range. Nothing checks that minimum is not above maximum.
/// </summary>
[Serializable]

public class Degree
{
	public float minimum; 			//Minimum value for our Degree class.
	public float maximum; 			//Maximum value for our Degree class.

	public Degree (float min, float max) //Assignment constructor.
	{
		minimum = min;
		maximum = max;
	}
}
