/*
 * Static helpers: an in-place random array shuffle and two sign utilities for floats.
 */
using UnityEngine;

public static class Utilities
{
	public static void ShuffleArray<T>(T[] arr) 
    {
        // Fisher–Yates shuffle: each slot from the end swaps with a random index in [0, i]. The
        // int Range max is exclusive, hence i+1.
        for (int i = arr.Length- 1; i > 0; i--) 
        {
            int r = UnityEngine.Random.Range(0, i+1);
            
            T tmp = arr[i];
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }

    public static bool NegativeNumber(float number)
    {
        bool isNegative = false;
        if (number < 0)
        {
            isNegative = true;
        }
        else
        {
            isNegative = false;
        }
        return isNegative;
    }

    public static float NumberPolarityToggle(float number)
    {
        return number * -1;
    }
}
