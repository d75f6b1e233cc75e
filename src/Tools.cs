/*
 * Holds shared random helpers that pick an integer in a range while excluding two or three given
 * values.
 */
using UnityEngine;

/*******************************************************************
 * 把全部可以重複使用的Funcs寫在這
 * 
 * *****************************************************************/


public static class Tools
{

    public static int RandomWithOutNum(int min, int max, int num1, int num2)
    {
        int randomNum = UnityEngine.Random.Range(min, max);
        // It draws again by recursion until the value misses every excluded number. The max of
        // Range is exclusive, so (0, 4, 1, 2) yields 0 or 3.
        return (randomNum != num1 && randomNum != num2) ? randomNum : RandomWithOutNum(min, max, num1, num2);
    }

    public static int RandomWithOutNum(int min, int max, int num1, int num2, int num3)
    {
        int randomNum = UnityEngine.Random.Range(min, max);
        return (randomNum != num1 && randomNum != num2 && randomNum != num3) ? randomNum : RandomWithOutNum(min, max, num1, num2, num3);
    }
}
