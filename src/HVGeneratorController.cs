using UnityEngine;



/// <summary>
/// This class holds no behaviour.
/// </summary>
public class HVGeneratorController : MonoBehaviour
{
	
}	
