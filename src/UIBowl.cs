/*
 * Has empty Start and Update methods, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBowl : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
