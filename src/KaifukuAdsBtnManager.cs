/*
 * Declares a MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using MyLib;
using MyLib.MyDT;

public class KaifukuAdsBtnManager : MonoBehaviour {
}
