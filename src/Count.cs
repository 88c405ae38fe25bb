using System;

/// <summary>
/// Serializable integer range. Nothing checks that minimum is not above maximum.
/// </summary>
[Serializable]

public class Count
{
	public int minimum; 			//Minimum value for our Count class.
	public int maximum; 			//Maximum value for our Count class.

	public Count (int min, int max) //Assignment constructor.
	{
		minimum = min;
		maximum = max;
	}
}
