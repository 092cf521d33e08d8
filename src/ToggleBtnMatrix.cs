/*
 * Holds one tile's internal wiring: four edges of contact points, each point listing links to
 * other points of the same tile. sendEnergy pushes energy from a point along its links, marks each
 * target point as used and hands it to the owning ToggleSystemBtn, which forwards it across that
 * edge to the neighbouring tile. The result tells whether this tile, or any tile reached through
 * it, counts as charged. resetValues must run before each new pass, since the used markers stop a
 * point from being fed twice. OnDrawGizmos lays out and draws the points and links in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleBtnMatrix : MonoBehaviour {

	/// <summary>
	/// Owning tile, set from ToggleSystemBtn.Awake; sendEnergy calls back into it to count charge
	/// and to cross to the next tile.
	/// </summary>
	private ToggleSystemBtn theBtn;
	public int connectionCount = 0;
	public Image imageBackground;

	//Gizmos
	public bool drawGizmosOn = true;
	public  float gizmosSize = 10;
	//Edges of remote control button
	public IntegratedCircuits[] togglePoints = new IntegratedCircuits[4]; //NESW only

	public void setTheBtn (ToggleSystemBtn theB )
	{
		theBtn = theB;
	}
	public void resetValues ()
	{
		for (int i = 0; i < togglePoints.Length; i++) 
		{
			for (int k = 0; k < togglePoints[i].edgePoint.Length; k++) 
			{

				togglePoints [i].edgePoint [k].setDeffaultValues ();	
			}
		}
	}
	public bool sendEnergy (int edge, int point)
	{
		// Only an active point on a functional tile passes energy on; otherwise the call reports
		// no charge.
		if (togglePoints [edge].edgePoint [point].isActive && theBtn.isCircuitFunctional) 
		{
			// Counts this arrival toward the tile's charge; true means the tile already counts as
			// charged.
			bool energy = theBtn.setObjectCharged ();
			//send energy to connections
			for (int i = 0; i < togglePoints [edge].edgePoint [point].tPConnection.Length; i ++)
			{
				//connectedWith
				int index_One = (togglePoints [edge].edgePoint [point].tPConnection[i]).connectedWith/ (togglePoints [0].edgePoint.Length); 
				// connectedWith is a flat index over all points, split by the first edge's point
				// count: with 5 points per edge, 7 means edge 1, point 2.
				int index_Two = (togglePoints [edge].edgePoint [point].tPConnection[i]).connectedWith% (togglePoints [0].edgePoint.Length); 

				// The target is marked before forwarding, so a loop in the wiring that leads back
				// to this point is skipped instead of recursing again.
				if (!(togglePoints [index_One].edgePoint [index_Two].energyOutFull))
				{
					togglePoints [index_One].edgePoint [index_Two].energyOutFull = true;

					bool energyGain = theBtn.sendEnergyToNext (index_One, index_Two);

					// A link lights when charge is already known from this tile or earlier links,
					// or when the next tile reports it; once one link gains charge, later links
					// light too.
					if (energy ||(energyGain)) togglePoints [edge].edgePoint [point].tPConnection[i].isEnergy = true;
					if (energyGain) energy = true;
				}
			}
			return energy;

		}

		return false;
	}
	void OnDrawGizmos ()
	{
		if (drawGizmosOn) 
		{
			float spaceBetweenEdges = 25;

			Gizmos.matrix = transform.localToWorldMatrix;
			for (int i = 0; i < togglePoints.Length; i++) 
			{
				for (int k = 0; k < togglePoints[i].edgePoint.Length; k++) 
				{
					if (( togglePoints[i].edgePoint[k].energyInFull )||( togglePoints[i].edgePoint[k].energyOutFull ))Gizmos.color = new Color(0f, 1f, 1f, 1f);
					else if (togglePoints[i].edgePoint[k].isActive)  Gizmos.color = Color.green;
					else  Gizmos.color = Color.red;

					float xDir = 1; if (i==1)xDir = -1;
					float yDir = 1; if (i==2)yDir = -1;

					// Edge i sits 45 units out along angle i times 90 degrees, with its points
					// 16.5 apart: with 5 points, edge 0 is at x = 45 with point k at y = -33.3 +
					// 16.5k, while edge 2 runs the other way, y = 33.3 - 16.5k.
					float x = Mathf.Cos(i*Mathf.PI/2)  * spaceBetweenEdges*1.8f *xDir -(togglePoints[i].edgePoint.Length-1)/3f *spaceBetweenEdges   * Mathf.Abs(Mathf.Sin(i*Mathf.PI/2)) * xDir + k * spaceBetweenEdges * Mathf.Abs(Mathf.Sin(i*Mathf.PI/2)) * 0.66f * xDir;
					float y = Mathf.Sin(i*Mathf.PI/2)  * spaceBetweenEdges*1.8f *yDir -(togglePoints[i].edgePoint.Length-1)/3f *spaceBetweenEdges   * Mathf.Abs(Mathf.Cos(i*Mathf.PI/2)) * yDir + k * spaceBetweenEdges * Mathf.Abs(Mathf.Cos(i*Mathf.PI/2)) * 0.66f * yDir;

					// Stored so the connection pass below can draw lines between points; positions
					// only refresh while these gizmos are drawn.
					togglePoints[i].edgePoint[k].pointPosition = new Vector3(x, y, 0);
					Vector3 drawPoint = new Vector3(x, y, 0);
					Gizmos.DrawCube ( drawPoint, new Vector3(gizmosSize,gizmosSize,gizmosSize));


				}
			}

			//draw connections



			for (int i = 0; i < togglePoints.Length; i++) 
			{
				for (int k = 0; k < togglePoints[i].edgePoint.Length; k++) 
				{
					for (int m = 0; m <  togglePoints[i].edgePoint[k].tPConnection.Length; m++) 
					{
						int otherIndex = togglePoints[i].edgePoint[k].tPConnection[m].connectedWith;

						// Same flat-index split as sendEnergy, but using this edge's point count.
						Gizmos.DrawLine(togglePoints[i].edgePoint[k].pointPosition, togglePoints[otherIndex / (togglePoints[i].edgePoint.Length)].edgePoint[otherIndex % (togglePoints[i].edgePoint.Length)].pointPosition);

					}
				}
			}
		}
	}

}
[System.Serializable]
public class IntegratedCircuits
{
	public PointProperties[] edgePoint = new PointProperties[5];
}
[System.Serializable]
public class PointProperties
{
	public bool isActive;
	public bool isEnergySource;
	
	public Vector3 pointPosition = Vector3.zero;
	public bool energyInFull = false;
	public bool energyOutFull = false;
	public TwoPointConnection[] tPConnection = new TwoPointConnection[0];

	public void setDeffaultValues (){
		
		energyInFull = false;
		energyOutFull = false;
		for (int i = 0; i < tPConnection.Length; i++) {
			tPConnection[i].isEnergy = false;
			tPConnection[i].imageEnergy.enabled = false;
		}
	}
}
[System.Serializable]
public class TwoPointConnection
{
	public Texture connectionTexture;
	public UnityEngine.UI.Image imageEnergy;
	public bool isEnergy = false;
	public int connectedWith = -1;
}
