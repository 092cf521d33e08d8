/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

public class myLineRenderer : MonoBehaviour {

void Start () {
	
}

void Update () {
	
}
}
