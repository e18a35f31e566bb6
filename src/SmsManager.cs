/*
 * Holds three static strings, each starting empty and shared across the whole program.
 */
using UnityEngine;

public class SmsManager : MonoBehaviour
{
    public static string redCode = string.Empty;
    public static string country = string.Empty;
    public static string mobile = string.Empty;
}
