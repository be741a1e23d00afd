/*
 * Keeps the object carrying this component alive across scene loads by marking it in Awake.
 */
using UnityEngine;

public class DontDestroyOnLoadObject : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(this);
	}
}
