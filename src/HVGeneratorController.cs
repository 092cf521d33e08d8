using UnityEngine;



/// <summary>
/// This class holds no behaviour; the constructor is empty.
/// </summary>
public class HVGeneratorController : MonoBehaviour
{
	public HVGeneratorController ()
	{
	}
	
}	
