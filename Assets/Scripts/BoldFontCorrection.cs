/*
 * Forces this object's GUIText to a normal font style on wake.
 */
using UnityEngine;

public class BoldFontCorrection : MonoBehaviour
{
	void Awake()
	{
		gameObject.GetComponent<GUIText>().fontStyle = FontStyle.Normal;
	}
}
