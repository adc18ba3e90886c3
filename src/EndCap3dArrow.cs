/*
 * Builds and updates a 3D arrow line with Vectrosity end caps, held in a VectrosityMesh on the
 * same GameObject. setPoints stores start, middle and end, then calls Refresh, which runs Init to
 * prepare the mesh once and then pushes the spline points. Move updates the points and refreshes
 * without calling Init. Points are passed end first, and a middle equal to start means a two-point
 * straight line.
 */
using Vectrosity;
using UnityEngine;

public class EndCap3dArrow : MonoBehaviour
{
	public Material lineMaterial;
	public Texture2D frontTex;
	public Texture2D backTex;
	public int segments = 7;
	public float offset = 1f;
	public int width;

	private Vector3[] splinePoints = null;
	public Vector3 start;
	public Vector3 middle;
	public Vector3 end;

	private string objectName;
	public VectrosityMesh vectrosityMesh = null;
	public bool createCollider;
	
	private bool alwaysRedraw = false;
	
	private string defaultMaterialPath = "Temp/Default_Vectrosity_mat";
	
	public static int totalCount = 0;

	private void Start()
	{
	}
	
	public void setPoints(Vector3 start, Vector3 end){
		// The two-point form stores middle as start, so repeating the last straight arrow returns
		// without redrawing.
		if (start == this.start && start == middle && end == this.end)
			return;
		this.start = start;
		middle = this.start;
		this.end= end;
		Refresh();
		
	}
	
	public void setPoints(Vector3 start, Vector3 middle, Vector3 end){
		if (start == this.start && middle == this.middle && end == this.end)
			return;
		this.start = start;
		this.middle = middle;
		this.end= end;
		Refresh();
	}
	
	public void Init(string _name = null, string _layerName = null)
	{
		transform.position = Vector3.zero;
		
		// Once a mesh exists, Init returns here because alwaysRedraw is false, so later calls only
		// reset the position.
		if (!alwaysRedraw && vectrosityMesh!=null)
			return;

		// Destroy(false) clears any earlier Vectrosity line and its end cap but keeps this
		// GameObject.
		Destroy(false);
		// The static counter gives each prepared arrow a distinct end-cap name, for example
		// EndCap3dArrow_0 and then EndCap3dArrow_1.
		objectName = "EndCap3dArrow_"+totalCount;
		totalCount++;
		if(middle==start){
			splinePoints = new Vector3[]{end, start};
		}else{
			splinePoints = new Vector3[]{end, middle, start};
		}
		
		
		vectrosityMesh = gameObject.GetComponent<VectrosityMesh>();
		if(vectrosityMesh==null){
			vectrosityMesh = gameObject.AddComponent<VectrosityMesh>();
		}
		
		
		if(_name!=null){
			vectrosityMesh.setName(_name);
		}
		
		// Falls back to a material loaded from Resources when none was assigned in the Inspector.
		if(lineMaterial==null){
			lineMaterial = (Resources.Load(defaultMaterialPath) as Material);
		}
		if(lineMaterial==null){
			return;
		}
		
		vectrosityMesh.setMaterial(lineMaterial);
		
		
		
		// A width of zero counts as unset and takes the shared default from PreferencesManager.
		if (width == 0){
			width = PreferencesManager.moveArrowWidth;
		}
		vectrosityMesh.setEndCap3dWidth(width);
		
		if(_layerName!=null){
			vectrosityMesh.setLayer(_layerName);
		}

		vectrosityMesh.PrepareEndCap3d(objectName, splinePoints, EndCap.Both, lineMaterial, offset, frontTex, backTex, new Vector3[segments], width, LineType.Continuous, Joins.Weld, gameObject);
	}

	public void Refresh()
	{
		Init();
		if(middle==start){
			splinePoints = new Vector3[]{end, start};
		}else{
			splinePoints = new Vector3[]{end, middle, start};
		}
		vectrosityMesh.RefreshEndCap3d(splinePoints, createCollider, width);
	}

	/// <summary>
	/// Acts only once a line exists. By default it also destroys the GameObject, while Init passes
	/// false to rebuild in place.
	/// </summary>
	public void Destroy(bool destroySelf = true)
	{
		if (vectrosityMesh != null && vectrosityMesh.line != null) {
			VectorLine.RemoveEndCap(objectName);
			VectorLine.Destroy(ref vectrosityMesh.line);
			if(destroySelf)
				GameObject.Destroy(gameObject);
		}
	}

	public void Move(Vector3 _start, Vector3 _end)
	{
		start = _start;
		end = _end;
		Vector3[] newSplinePoints = new Vector3[]{end, start};
		if (splinePoints != newSplinePoints) {
			splinePoints = newSplinePoints;
			vectrosityMesh.RefreshEndCap3d(splinePoints, createCollider, width);
		}
	}
	
	public void Move(Vector3 _start, Vector3 _middle, Vector3 _end)
	{
		start = _start;
		middle = _middle;
		end = _end;
		Vector3[] newSplinePoints = new Vector3[]{end, middle, start};
		if (splinePoints != newSplinePoints) {
			splinePoints = newSplinePoints;
			vectrosityMesh.RefreshEndCap3d(splinePoints, createCollider, width);
		}
	}

}
