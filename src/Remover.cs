/*
 * Holds a splash GameObject set in the Inspector; it has no logic.
 */
using UnityEngine;

public class Remover : MonoBehaviour 
{
	public GameObject splash;
	
}
