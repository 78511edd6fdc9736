/*
 * Holds the selected room index in a static field, which is 0 until set.
 */
using UnityEngine;

public class Interfejs : MonoBehaviour
{
    public static int SelectedRoom = 0;
}
