/*
 * Picks a rival's name at random from a fixed list of ten, so repeats can occur.
 */
using UnityEngine;

public class NameCreater
{
    private static string[] ArrayName = { "Momo", "Kiki", "Taro", "Luna", "Bobo", "Mimi", "Coco", "Nana", "Pipi", "Sora" };

    public static string GetPlayerName()
    {
        return ArrayName[Random.Range(0, ArrayName.Length)];
    }
}
