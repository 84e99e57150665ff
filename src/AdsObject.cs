/*
 * Component holding one scroll ad cell's store links, frequency and index.
 */
using UnityEngine;

public class AdsObject : MonoBehaviour
{
	public string iosURL;
	public string androidURL;
	public string frequency;

	/// <summary>
	/// Zero-based cell position; centering on the cell highlights that indicator.
	/// </summary>
	public int tag;
}
